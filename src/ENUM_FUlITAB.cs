/// <summary>
/// Rows of the welfare tab table.
/// </summary>
public enum ENUM_FUlITAB
{
    ENUM_FUlITAB_DIRECTVIPPAGE = 1,
}
