/*
 * Loads element-heart level rows, each with a level, quality and exp string, from XML. Lookups
 * over the loaded table return the row for a level, the highest level present, or a copy of all
 * rows. Each lookup is one full linear pass over ConfigVO's dictionary.
 */
using System.Collections.Generic;
using Mellalia.Xml;
using Server.Data;
using AldaRix.Common;

/// <summary>
/// 元素之心
/// </summary>
public class ElementsHeartVO : TableVO
{
    public int    Level;
    public int    Quality;
    public string Exp;

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("Level", ref Level);
        xml.ParseInt("Quality", ref Quality);
        xml.ParseStr("Exp", ref Exp);
    }

    /// <summary>
    /// 根据Lv获取元素之心
    /// </summary>
    public static ElementsHeartVO GetElementsHeartVOFromLv(int level)
    {
        ElementsHeartVO ret = null;
        var enumerator = ConfigVO<ElementsHeartVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, ElementsHeartVO> kvp = enumerator.Current;
            // Returns the first row with the given level in enumeration order, or null if none has
            // it.
            if (kvp.Value.Level == level)
            {
                ret = enumerator.Current.Value;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// 获取元素之心最大等级
    /// </summary>
    public static int GetElementsHeartMaxLv()
    {
        // Starts at 0, so an empty table, or one with only non-positive levels, yields 0. Levels
        // [1,5,3] yield 5.
        int maxLv = 0;
        var enumerator = ConfigVO<ElementsHeartVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, ElementsHeartVO> kvp = enumerator.Current;
            if (kvp.Value.Level > maxLv)
            {
                maxLv = enumerator.Current.Value.Level;
            }
        }
        return maxLv;
    }

    /// <summary>
    /// 获取所有数据
    /// </summary>
    public static ListView<ElementsHeartVO> GetAllData()
    {
        // A new list on each call; the rows inside are shared references.
        ListView<ElementsHeartVO> elementsHeartVOList = new ListView<ElementsHeartVO>();
        DictionaryView<int, ElementsHeartVO> dic = ConfigVO<ElementsHeartVO>.Instance.GetData();
        var enumerator = dic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, ElementsHeartVO> kvp = enumerator.Current;
            elementsHeartVOList.Add(kvp.Value);
        }
        return elementsHeartVOList;
    }
}
