using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Common;

/// <summary>
/// A shield level (Config/DunPai.xml, keyed by level): its goods and its stars, by star.
/// </summary>
public class ShengWangVO : TableVO
{
    public int GoodsID;
    public DictionaryView<int, ShengWangItemVO> AllItemVO = new DictionaryView<int, ShengWangItemVO>();

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("GoodsID", ref GoodsID);
        foreach (Mellalia.Xml.XElement child in xml.Elements())
        {
            ShengWangItemVO item = new ShengWangItemVO();
            item.CopyFrom(child);
            AllItemVO[item.ID] = item;
        }
    }

    /// <summary>
    /// The highest shield level: the largest key of the table, 0 for an empty one.
    /// </summary>
    public static int GetMaxLevel()
    {
        int maxLevel = 0;
        foreach (int level in ConfigVO<ShengWangVO>.Instance.GetData().Keys)
        {
            maxLevel = Math.Max(maxLevel, level);
        }
        return maxLevel;
    }

    /// <summary>
    /// The number of stars of the level, 0 for an unknown level.
    /// </summary>
    public static int GetMaxStar(int level)
    {
        ShengWangVO vo = ConfigVO<ShengWangVO>.Instance.GetData(level);
        return vo != null ? vo.AllItemVO.Count : 0;
    }

    public static ShengWangItemVO GetDunPaiVOByIdAndLv(int level, int star)
    {
        ShengWangVO vo = ConfigVO<ShengWangVO>.Instance.GetData(level);
        ShengWangItemVO item;
        if (vo != null && vo.AllItemVO.TryGetValue(star, out item))
        {
            return item;
        }
        return null;
    }

    public static List<string> GetDunPaiPropsNameList(int level, int star)
    {
        ShengWangItemVO item = GetDunPaiVOByIdAndLv(level, star);
        return item != null ? item.GetPropertyParts(0) : null;
    }

    public static List<string> GetDunPaiPropsStrList(int level, int star)
    {
        ShengWangItemVO item = GetDunPaiVOByIdAndLv(level, star);
        return item != null ? item.GetPropertyParts(1) : null;
    }

    /// <summary>
    /// What each property gains at the next step: the next star of the level, or the first star
    /// of the next level after the last one. Null at the top.
    /// </summary>
    public static List<string> GetDunPaiPropsAddStrList(int level, int star)
    {
        List<string> current = GetDunPaiPropsStrList(level, star);
        List<string> next = star + 1 < GetMaxStar(level) ? GetDunPaiPropsStrList(level, star + 1) : GetDunPaiPropsStrList(level + 1, 0);
        if (current == null || next == null)
        {
            return null;
        }
        List<string> added = new List<string>();
        for (int i = 0; i < current.Count; i++)
        {
            double gain = (i < next.Count ? next[i].SafeConvertToDouble() : 0) - current[i].SafeConvertToDouble();
            added.Add(gain.ToString());
        }
        return added;
    }
}
