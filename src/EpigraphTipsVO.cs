/*
 * Loads attribute tip rows from XML: field name, display name, description and panel placement
 * flags. They can be looked up by ID or listed in full, both from ConfigVO's loaded table.
 */
using System;
using System.Collections.Generic;
using Mellalia.Xml;
using Server.Data;
using AldaRix.Common;

/// <summary>
/// 铭文属性点Info提示
/// </summary>
public class EpigraphTipsVO : TableVO
{
    /// <summary>
    /// 字段名称
    /// </summary>
    public string ZiDuan;
    /// <summary>
    /// 属性名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 描述
    /// </summary>
    public string Namedes;
    /// <summary>
    /// 是否显示在琥珀城属性面板 0 显示 1 不显示
    /// </summary>
    public int Show;
    /// <summary>
    /// 属性类型 1左边矮的 2左边高的  3右边低的  4右边高的   以属性面板的属性位置为依据
    /// </summary>
    public int Type;
    /// <summary>
    /// gm要求增加的字段
    /// </summary>
    public int isShowTips;

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("ZiDuan", ref ZiDuan);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("Namedes", ref Namedes);
        xml.ParseInt("Show", ref Show);
        xml.ParseInt("Type", ref Type);
        xml.ParseInt("isShowTips", ref isShowTips);
    }

    /// <summary>
    /// 根据ID铭文属性铭文获取
    /// </summary>
    public static EpigraphTipsVO GetEpigraphTipsVO(int id)
    {
        EpigraphTipsVO ret = null;
        // Linear scan comparing each row's ID; the first match is returned, or null.
        var enumerator = ConfigVO<EpigraphTipsVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, EpigraphTipsVO> kvp = enumerator.Current;
            if (kvp.Value.ID == id)
            {
                ret = enumerator.Current.Value;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// 获取所有铭文属性铭文数据
    /// </summary>
    public static ListView<EpigraphTipsVO> GetAllData()
    {
        // A new list on each call, filled in enumeration order. The rows are shared references, so
        // changes made to them show up in the table.
        ListView<EpigraphTipsVO> ret = new ListView<EpigraphTipsVO>();
        DictionaryView<int, EpigraphTipsVO> dic = ConfigVO<EpigraphTipsVO>.Instance.GetData();
        var enumerator = dic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, EpigraphTipsVO> kvp = enumerator.Current;
            ret.Add(kvp.Value);
        }
        return ret;
    }
}
