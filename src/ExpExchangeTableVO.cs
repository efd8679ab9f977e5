/*
 * Holds rows of the experience exchange table, each pairing a goods id with the experience one
 * such item gives. GetSoulExpGoods walks the whole table and joins every row into a single
 * "goodsID,1,exp" list separated by "|". It builds the string in a shared static StringBuilder
 * that it creates and releases within the call.
 */
using System.Text;
using AldaRix.Common;

/// <summary>
/// 经验兑换表
/// </summary>
public class ExpExchangeTableVO : TableVO
{
    /// <summary>
    /// Shared by every call of GetSoulExpGoods, which sets it to null at the start and end of each
    /// call.
    /// </summary>
    private static StringBuilder builder;

    /// <summary>
    /// 物品ID
    /// </summary>
    public int GoodsID;
    /// <summary>
    /// 每个兑换物品的经验值
    /// </summary>
    public int AwakeningExp;

    public ExpExchangeTableVO() { }
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);//编号
        xml.ParseInt("GoodsID", ref GoodsID);//物品ID
        xml.ParseInt("AwakeningExp", ref AwakeningExp);//每个兑换物品的经验值
    }

    /// <summary>
    /// 对一个接口
    /// </summary>
    public static ExpExchangeTableVO GetExpByGoodsID(int id)
    {
        // The id goes straight to GetData; no GoodsID column is searched.
        return ConfigVO<ExpExchangeTableVO>.Instance.GetData(id);
    }

    /// <summary>
    /// 灵魂碎片经验物
    /// </summary>
    public static string GetSoulExpGoods()
    {
        string result = null;
        DictionaryView<int, ExpExchangeTableVO> vo = ConfigVO<ExpExchangeTableVO>.Instance.GetData();

        if (vo != null)
        {
            builder = null;
            var enumertor = vo.GetEnumerator();
            while (enumertor.MoveNext())
            {
                ExpExchangeTableVO itemVO = enumertor.Current.Value;
                string goodID = itemVO.GoodsID.ToString();

                // The first row starts the builder without a leading "|", and each later row adds
                // one. Rows (3001, 50) and (3002, 200) give "3001,1,50|3002,1,200", and the middle
                // field is always 1.
                if (builder == null)
                {
                    builder = new StringBuilder();
                    builder.AppendFormat("{0},{1},{2}", goodID, 1, itemVO.AwakeningExp);
                }
                else
                {
                    builder.AppendFormat("|{0},{1},{2}", goodID, 1, itemVO.AwakeningExp);
                }
            }
            // An empty table leaves builder null, so the result stays null rather than "".
            if (builder != null)
            {
                result = builder.ToString();
            }
            enumertor.Dispose();
            builder = null;
        }
        return result;
    }


}
