/// <summary>
/// Goods use types; GENERAL is 0 and therefore also the default.
/// </summary>
public enum E_GoodsUseType
{
    GENERAL = 0,
}
