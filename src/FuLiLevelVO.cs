/*
 * Holds one level reward row and turns its goods string into goods data when asked.
 */
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.Common;
using Mellalia.Xml;



public class FuLiLevelVO : TableVO
{
    public int occupation;
    public int shenge;
    public int level;
    public int money;
    public int mojing;
    public string goodIDs;

    public FuLiLevelVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        // Attribute and field names differ here: ToZhuanSheng fills shenge, ToLevel fills level
        // and BindMoney fills money.
        xml.ParseInt("Occupation", ref occupation);
        xml.ParseInt("ToZhuanSheng" , ref shenge);
        xml.ParseInt("ToLevel" , ref level);
        xml.ParseInt("BindMoney" , ref money);
        xml.ParseInt("MoJing", ref mojing);
        xml.ParseStr("GoodsIDs" , ref goodIDs);
    }
    public DictionaryView<int, Server.Data.GoodsData> GetGiftGoodDataArray() {
        // goodIDs is parsed on every call; the row keeps only the raw string.
        return GoodsManager.ParseArray(this.goodIDs);
    }
}
