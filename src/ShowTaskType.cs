/// <summary>
/// Task classes the activity items look up (TaskVO.TaskClass): 1 the daily tasks.
/// </summary>
public static class ShowTaskType
{
    public const int RiChangRenWu = 1;
}
