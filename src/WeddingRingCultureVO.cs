/*
 * Loads one row with a level, a heart count, costs, experience values and model data from XML, and
 * offers lookups over the rows loaded in the ConfigVO singleton. GetDataByGrade filters rows by
 * level into one static dictionary, and GetDataByHertAndGrade builds on it to pick a single row by
 * level and heart.
 */
using Mellalia.Xml;
using AldaRix.Common;
public class WeddingRingCultureVO : TableVO
{
    public int Level;		//阶数

    public int Heart;    //心数

    public string Name;    //名字 

    public string Model3D;   //模型Id

    public string Property;   //属性(生命 物攻 魔攻 物防 魔防)

    public int ZhanLi;           //战力加成

    public int Exp;         //升级所需总经验

    public int GoodsToExp;   //升级消耗道具所获得的经验值

    public int ZuanShiToExp;  //钻石兑经验的换算比例

    public string GoodsCost;   //升级消耗道具id和数量

    public int ZuanShiCost;  //升级消耗钻石数量

    public int CostMoney;  //升级消耗金币

    public int Size; //模型缩放

    public string Coordinate;//坐标

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("Level", ref Level);
        xml.ParseInt("Heart", ref Heart);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("Model3D", ref Model3D);
        xml.ParseStr("Property", ref Property);
        xml.ParseInt("ZhanLi",ref ZhanLi);
        xml.ParseInt("Exp", ref Exp);
        xml.ParseInt("GoodsToExp", ref GoodsToExp);
        xml.ParseInt("ZuanShiToExp", ref  ZuanShiToExp);
        xml.ParseStr("GoodsCost", ref GoodsCost);
        xml.ParseInt("ZuanShiCost", ref ZuanShiCost);
        xml .ParseInt("CostMoney", ref CostMoney);
        xml.ParseInt("Size",ref Size);
        xml.ParseStr("Coordinate",ref Coordinate);
    }

    //根据ID来获取数据 
    public static WeddingRingCultureVO GetDataByID(int id)
    {
        return ConfigVO<WeddingRingCultureVO>.Instance.GetData(id);
    }

    //获取所有数据
    public static DictionaryView<int, WeddingRingCultureVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<WeddingRingCultureVO>.Instance.GetData().GetEnumerator();
    }

    /// <summary>
    /// Shared result buffer: every GetDataByGrade call, including those made by
    /// GetDataByHertAndGrade, clears and refills it, so a dictionary returned earlier changes under
    /// whoever still holds it.
    /// </summary>
    static DictionaryView<int, WeddingRingCultureVO> RingDatas = new DictionaryView<int,WeddingRingCultureVO>();

    //获取符合条件的婚戒培养数据
    public static DictionaryView<int, WeddingRingCultureVO> GetDataByGrade(int grade)
    {

        if(RingDatas.Count > 0)
        {
            RingDatas.Clear();
        }

        DictionaryView<int,WeddingRingCultureVO>.Enumerator enumerator =  ConfigVO<WeddingRingCultureVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            // Matches on Level, not on the row key; with no matching level the returned dictionary
            // is empty rather than null.
            if(enumerator.Current.Value.Level == grade)
            {
                RingDatas.Add(enumerator.Current.Key,enumerator.Current.Value);
            }
        }

        enumerator.Dispose();
        return RingDatas;
    }

    public static WeddingRingCultureVO GetDataByHertAndGrade(int grade,int hert)
    {
        DictionaryView<int, WeddingRingCultureVO> data = WeddingRingCultureVO.GetDataByGrade(grade);
        if (data != null && data.Count > 0)
        {
            DictionaryView<int, WeddingRingCultureVO>.Enumerator iter = data.GetEnumerator();
            while (iter.MoveNext())
            {
                // Returns the first row in the level's subset whose Heart equals hert; for grade 2
                // and hert 3 that is the row with Level 2 and Heart 3, and null when none exists.
                if (iter.Current.Value.Heart == hert)
                {
                    return iter.Current.Value;
                }
            }
            iter.Dispose();
        }

        return null;
    }
}
