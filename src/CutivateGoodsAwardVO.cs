/*
 * Goods award row read from XML, with ID lookup and enumeration through the shared ConfigVO cache.
 */
using Mellalia.Xml;
using AldaRix.Common;


public class CutivateGoodsAwardVO : TableVO
{
	         public int GoodsID;
	         public float Probability;
	         public string ProbabilityGoods;
	         public string FixedGoods;
	         public string name;
	         
    public override void CopyFrom(XElement xml)
    {
         base.CopyFrom(xml);
		 xml.ParseInt("GoodsID",ref GoodsID);
		 xml.ParseFloat("Probability",ref Probability);
		 xml.ParseStr("ProbabilityGoods",ref ProbabilityGoods);
		 xml.ParseStr("FixedGoods",ref FixedGoods);
		 
		 // The GoodsName column fills the name field.
		 xml.ParseStr("GoodsName",ref name);
   }


    public static CutivateGoodsAwardVO GetDataByID(int id)
    {
        return ConfigVO<CutivateGoodsAwardVO>.Instance.GetData(id);
    }



	public static DictionaryView<int, CutivateGoodsAwardVO>.Enumerator GetEnumrator()
	{
		return ConfigVO<CutivateGoodsAwardVO>.Instance.GetData().GetEnumerator();
	}

}
