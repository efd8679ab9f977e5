/*
 * Holds one combat-power reward row for an occupation and a required power, and parses its goods
 * string into goods data on each GetGiftGoodDataArray call.
 */
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.Common;
using Mellalia.Xml;



public class FuLiZhanLiVO : TableVO
{
    public int occupation;
    public int needZhanli;
    public string goodIDs;

    public FuLiZhanLiVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("Occupation", ref occupation);
        xml.ParseInt("NeedZhanLi", ref needZhanli);
        xml.ParseStr("GoodsIDs", ref goodIDs);
    }
    public DictionaryView<int, Server.Data.GoodsData> GetGiftGoodDataArray()
    {
        return GoodsManager.ParseArray(this.goodIDs);
    }
}
