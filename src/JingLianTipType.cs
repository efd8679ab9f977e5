/// <summary>
/// How a refine tip row shows its value: ZHENGSHU as a whole number.
/// </summary>
public enum JingLianTipType
{
    ZHENGSHU = 1,
}
