/*
 * Loads enhancement-level rows from XML, each with an exp string and a PickOne flag. Rows can be
 * looked up by ID or listed in full through ConfigVO's loaded table.
 */
using System.Collections.Generic;
using Mellalia.Xml;
using Server.Data;
using AldaRix.Common;

/// <summary>
/// 铭文强化等级提升
/// </summary>
public class EpigraphQHLevelUpVO : TableVO
{
    /// <summary>
    /// 经验值
    /// </summary>
    public string Exp;
    /// <summary>
    /// 是否要必须随机选择一个属性进行强化（默认为0）
    /// </summary>  
    public int    PickOne;

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Exp", ref Exp);
        xml.ParseInt("PickOne", ref PickOne);
    }

    /// <summary>
    /// 根据ID获取铭文强化等级
    /// </summary>
    public static EpigraphQHLevelUpVO GetEpigraphQHLevelUpVO(int id)
    {
        EpigraphQHLevelUpVO ret = null;
        // Linear scan on the row's ID field; null when no row matches.
        var enumerator = ConfigVO<EpigraphQHLevelUpVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, EpigraphQHLevelUpVO> kvp = enumerator.Current;
            if (kvp.Value.ID == id)
            {
                ret = enumerator.Current.Value;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// 获取所有铭文强化
    /// </summary>
    public static ListView<EpigraphQHLevelUpVO> GetAllData()
    {
        // A new list on each call, so callers can reorder or filter it without affecting the
        // table.
        ListView<EpigraphQHLevelUpVO> ret = new ListView<EpigraphQHLevelUpVO>();
        DictionaryView<int, EpigraphQHLevelUpVO> dic = ConfigVO<EpigraphQHLevelUpVO>.Instance.GetData();
        var enumerator = dic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, EpigraphQHLevelUpVO> kvp = enumerator.Current;
            ret.Add(kvp.Value);
        }
        return ret;
    }
}
