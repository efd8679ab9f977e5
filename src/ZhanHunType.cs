/// <summary>
/// All is 0 and means no element filter.
/// </summary>
public enum ZhanHunType
{
    /// <summary>
    /// 全部
    /// </summary>
    All = 0,

    /// <summary>
    /// 土
    /// </summary>
    Land = 1,
    /// <summary>
    /// 水
    /// </summary>
    Water = 2,
    /// <summary>
    /// 火
    /// </summary>
    Fire = 3,
}
