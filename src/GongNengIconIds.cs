/// <summary>
/// Icon identifiers. These are a separate number space from GongNengIDs, so do not cast between
/// them.
/// </summary>
public enum GongNengIconIds
{
    /// <summary>
    /// 挂机--自动战斗图标
    /// </summary>                 
    GuaJi = 40,
}
