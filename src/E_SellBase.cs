/// <summary>
/// How SpriteOneKeyQuickSaleOut sells: E_JUSHOU puts on the market, E_CHUSHOU sells to the shop.
/// </summary>
public enum E_SellBase
{
    E_CHUSHOU = 0,
    E_JUSHOU = 1,
}
