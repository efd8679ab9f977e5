/// <summary>
/// 曲线端点模式
/// </summary>
public enum eEndPointsMode
{
    /// <summary>
    /// AUTO is 0 and is the default.
    /// </summary>
    AUTO = 0,
    AUTOCLOSED = 1,
    EXPLICIT = 2,
}

/// <summary>
/// 曲线朝向模式
/// </summary>
public enum eOrientationMode
{
    /// <summary>
    /// NODE is 0 and is the default.
    /// </summary>
    NODE = 0,
    TANGENT = 1,
}

/// <summary>
/// 曲线循环模式
/// </summary>
public enum eWrapMode
{
    /// <summary>
    /// ONCE is 0 and is the default.
    /// </summary>
    ONCE = 0,
    LOOP = 1,
}
