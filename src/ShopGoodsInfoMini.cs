/// <summary>
/// A shop offer of one goods: its sale row, its mall row, and what it costs in which money
/// (MoneyTypes).
/// </summary>
public class ShopGoodsInfoMini
{
    public int SalesID;
    public int NewMallID;
    public int MoneyType;
    public int Price;
}
