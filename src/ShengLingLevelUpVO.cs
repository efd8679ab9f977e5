using System;
using System.Collections.Generic;
using AldaRix.Common;

/// <summary>
/// Holy-spirit level row, keyed by total level. JieShuXianZhi is the grade the level belongs to.
/// </summary>
public class ShengLingLevelUpVO : TableVO
{
    public int Level;
    public int JieShuXianZhi;
    public string CaiLiaoCost;
    public int JinBiCost;
    public string ShengLingShuXing;
    public int ZhanLi;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("Level", ref Level);
        xml.ParseInt("JieShuXianZhi", ref JieShuXianZhi);
        xml.ParseStr("CaiLiaoCost", ref CaiLiaoCost);
        xml.ParseInt("JinBiCost", ref JinBiCost);
        xml.ParseStr("ShengLingShuXing", ref ShengLingShuXing);
        xml.ParseInt("ZhanLi", ref ZhanLi);
    }

    public static ShengLingLevelUpVO GetDataByID(int id)
    {
        return ConfigVO<ShengLingLevelUpVO>.Instance.GetData(id);
    }

    /// <summary>
    /// The largest total level of the grade's rows, -1 when the grade has none.
    /// </summary>
    public static int GetMaxLvByGrade(int grade)
    {
        int maxLevel = -1;
        foreach (KeyValuePair<int, ShengLingLevelUpVO> item in ConfigVO<ShengLingLevelUpVO>.Instance.GetData())
        {
            if (item.Value.JieShuXianZhi == grade)
            {
                maxLevel = Math.Max(maxLevel, item.Key);
            }
        }
        return maxLevel;
    }
}
