using System.Collections.Generic;
using Server.Data;

/// <summary>
/// A row of the colorful activity shop: its price (now and before), how often it may be bought
/// and the goods it gives.
/// </summary>
public class ColorfulShopTable
{
    public int useMoneyType;
    public int useMoneyNum;
    public int oldMoneyType;
    public int oldMoneyNum;
    public int goumaicishu;
    public List<GoodsData> jiangli;
}
