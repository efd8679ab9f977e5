/*
 * Loads rows of level, quality and exp string from XML. Three lookups read the loaded table: one
 * by ID, one by level, and one that returns all rows. Each lookup is one linear pass over
 * ConfigVO's dictionary.
 */
using System.Collections.Generic;
using Mellalia.Xml;
using Server.Data;
using AldaRix.Common;

/// <summary>
/// 元素之心
/// </summary>
class ElementHeartVO : TableVO
{
    public int Level;
    public int Quality;
    public string Exp;

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("Level", ref Level);
        xml.ParseInt("Quality", ref Quality);
        xml.ParseStr("Exp", ref Exp);
    }

    /// <summary>
    /// 根据ID获取元素之心
    /// </summary>
    public static ElementHeartVO GetElementHeartVO(int id)
    {
        ElementHeartVO ret = null;
        var enumerator = ConfigVO<ElementHeartVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, ElementHeartVO> kvp = enumerator.Current;
            // Compares the row's own ID field, not the dictionary key. The first match wins; the
            // result is null if nothing matches.
            if (kvp.Value.ID == id)
            {
                ret = enumerator.Current.Value;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// 根据Lv获取元素之心
    /// </summary>
    public static ElementHeartVO GetElementHeartVOFromLv(int level)
    {
        ElementHeartVO ret = null;
        var enumerator = ConfigVO<ElementHeartVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, ElementHeartVO> kvp = enumerator.Current;
            // If several rows share a level, the first in dictionary enumeration order is
            // returned. The result is null when no row has that level.
            if (kvp.Value.Level == level)
            {
                ret = enumerator.Current.Value;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// 获取所有数据
    /// </summary>
    public static ListView<ElementHeartVO> GetAllData()
    {
        // A new list is built on each call, so callers can change it without touching the table.
        // The row objects inside are shared references.
        ListView<ElementHeartVO> elementHeartVOList = new ListView<ElementHeartVO>();
        DictionaryView<int, ElementHeartVO> dic = ConfigVO<ElementHeartVO>.Instance.GetData();
        var enumerator = dic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, ElementHeartVO> kvp = enumerator.Current;
            elementHeartVOList.Add(kvp.Value);
        }
        return elementHeartVOList;
    }
}
