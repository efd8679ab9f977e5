/// <summary>
/// The loader of the task table (TaskVO) from its binary file in the GameRes_VO bundle.
/// </summary>
public class ConfigTasks : ConfigBinTable<TaskVO>
{
}
