/// <summary>
/// Two task states: Complete is 1 and Finish is 2.
/// </summary>
public enum TaskState
{
    Complete = 1,
    Finish = 2,
}
