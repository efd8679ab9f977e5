/// <summary>
/// Loads the item table (GoodVO) from its binary file in the GameRes_VO bundle.
/// </summary>
public class ConfigGoods : ConfigBinTable<GoodVO>
{
    public static GoodVO GetGoodsXmlNodeByID(int goodsID)
    {
        return ConfigVO<GoodVO>.Instance.GetData(goodsID);
    }
}
