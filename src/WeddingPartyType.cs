/// <summary>
/// None is 0. Higher numbers are higher tiers.
/// </summary>
public enum WeddingPartyType
{
    /// <summary>
    /// 默认值0
    /// </summary>
    None = 0,
    /// <summary>
    /// 普通婚宴
    /// </summary>
    NORMAL = 1,

    /// <summary>
    /// 豪华婚宴
    /// </summary>
    RICH = 2,

    /// <summary>
    /// 至尊婚宴
    /// </summary>
    LUXURY = 3,
}
