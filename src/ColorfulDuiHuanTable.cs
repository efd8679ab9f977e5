using System.Collections.Generic;
using Server.Data;

/// <summary>
/// One exchange row of the colourful event: the goods and currency it takes, the goods it gives,
/// and how many exchanges the server allows in total.
/// </summary>
public class ColorfulDuiHuanTable
{
    public int benfuxianci;
    public List<GoodsData> xuqiudaoju;
    public int xuqiuhuobiType;
    public int xuqiuhuobiNumber;
    public List<GoodsData> jianglidaoju;
}
