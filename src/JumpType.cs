/// <summary>
/// 跳跃类型
/// </summary>
internal enum JumpType
{
    /// <summary>
    /// ShortDistance is 0, so it is the default for an uninitialised field.
    /// </summary>
    ShortDistance = 0,
    LongDistance = 1,
}
