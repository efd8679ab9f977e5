using System;
using System.Collections.Generic;
using AldaRix.Common;

/// <summary>
/// Holy-spirit grade-up row, keyed by the grade reached: its conditions, cost, properties and model.
/// </summary>
public class ShengLingShengJieVO : TableVO
{
    public int JieShuXianZhi;
    public int LevelXianZhi;
    public int JiChuLingXianZhi;
    public string CaiLiaoCost;
    public int JinBiCost;
    public string ShengLingShuXing;
    public int ZhanLi;
    public string ModelID;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("JieShuXianZhi", ref JieShuXianZhi);
        xml.ParseInt("LevelXianZhi", ref LevelXianZhi);
        xml.ParseInt("JiChuLingXianZhi", ref JiChuLingXianZhi);
        xml.ParseStr("CaiLiaoCost", ref CaiLiaoCost);
        xml.ParseInt("JinBiCost", ref JinBiCost);
        xml.ParseStr("ShengLingShuXing", ref ShengLingShuXing);
        xml.ParseInt("ZhanLi", ref ZhanLi);
        xml.ParseStr("ModelID", ref ModelID);
    }

    public static ShengLingShengJieVO GetDataByID(int id)
    {
        return ConfigVO<ShengLingShengJieVO>.Instance.GetData(id);
    }

    /// <summary>
    /// The highest grade: the largest key of the table, 0 for an empty one.
    /// </summary>
    public static int MaxGrade
    {
        get
        {
            int maxGrade = 0;
            foreach (int id in ConfigVO<ShengLingShengJieVO>.Instance.GetData().Keys)
            {
                maxGrade = Math.Max(maxGrade, id);
            }
            return maxGrade;
        }
    }
}
