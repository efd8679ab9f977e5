using System.Collections.Generic;
using Server.Data;

/// <summary>
/// The colourful event's gift: the goods it gives once the role's points reach LimitValue.
/// </summary>
public class ColorfulGiftTable
{
    public List<GoodsData> AwardGoods;
    public int LimitValue;
}
