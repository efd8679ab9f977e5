/// <summary>
/// How a refining is paid: gold, diamonds, or ten at once with diamonds (the server's refiningType).
/// </summary>
public enum JingLianCostType
{
    Gold = 0,
    Diamond = 1,
    TenDiamond = 2,
}
