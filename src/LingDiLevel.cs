/// <summary>
/// LEVEL_NULL is 0, so an unset value means no level. A lower number means a higher tier.
/// </summary>
public enum LingDiLevel
{
    /// <summary>
    /// 无等级
    /// </summary>
	LEVEL_NULL = 0,
    /// <summary>
    /// 上层
    /// </summary>
	LEVEL_A = 1,
    /// <summary>
    /// 中层
    /// </summary>
	LEVEL_B = 2,
    /// <summary>
    /// 下层
    /// </summary>
	LEVEL_C = 3
}
