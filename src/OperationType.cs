/// <summary>
/// TakeOff is 0, so it is the default operation.
/// </summary>
public enum OperationType
{
    /// <summary>
    /// 脱下
    /// </summary>
    TakeOff = 0,
    /// <summary>
    /// 穿上
    /// </summary>
    TakeOn = 1,

}
