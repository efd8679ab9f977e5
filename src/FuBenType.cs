/// <summary>
/// Three named codes with explicit values 2, 3 and 9; no member has value 0.
/// </summary>
public enum FuBenType
{
    ExpFb = 2,
    GoldFb = 3,
    TeamTaofa = 9,
}
