/*
 * Loads one inscription attribute row from XML. It holds the attribute id and field name,
 * per-quality lower bounds kept as raw strings, and the combat-power and per-quality enhancement
 * ratios as doubles. Two static helpers read ConfigVO's loaded table: one looks a row up by its ID
 * and one copies all rows.
 */
using System.Collections.Generic;
using Mellalia.Xml;
using Server.Data;
using AldaRix.Common;

/// <summary>
/// 铭文属性
/// </summary>
public class EpigraphPropertyVO : TableVO
{
    /// <summary>
    /// 属性ID
    /// </summary>
    public int ShuXingID;
    /// <summary>
    /// 字段名称
    /// </summary>
    public string ZiDuan;
    /// <summary>
    /// 属性名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 黄色下限值
    /// </summary>        
    public string Lv;
    /// <summary>
    /// 蓝色下限值
    /// </summary>  
    public string Lan;
    /// <summary>
    /// 紫色下限值
    /// </summary>  
    public string Zi;
    /// <summary>
    /// 橙色下限值
    /// </summary>  
    public string Cheng;
    /// <summary>
    /// 红色下限值
    /// </summary>  
    public string Hong;
    /// <summary>
    /// 属性的战力比例
    /// </summary>  
    public double ZhanLi;
    /// <summary>
    /// 强化的黄色加成比例
    /// </summary>  
    public double QHLv;
    /// <summary>
    /// 强化的蓝色加成比例
    /// </summary>  
    public double QHLan;
    /// <summary>
    /// 强化的紫色加成比例
    /// </summary>  
    public double QHZi;
    /// <summary>
    /// 强化的橙色加成比例
    /// </summary>  
    public double QHCheng;
    /// <summary>
    /// 强化的红色加成比例
    /// </summary>  
    public double QHHong;
    /// <summary>
    /// 铭文最大品级
    /// </summary>  
    public int Max;

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("ShuXingID", ref ShuXingID);
        xml.ParseStr("ZiDuan", ref ZiDuan);
        xml.ParseStr("Name", ref Name);
        // The five bound columns are stored as unparsed strings, so their format is left to the
        // code that reads them.
        xml.ParseStr("Lv", ref Lv);
        xml.ParseStr("Lan", ref Lan);
        xml.ParseStr("Zi", ref Zi);
        xml.ParseStr("Cheng", ref Cheng);
        xml.ParseStr("Hong", ref Hong);
        // The ratio columns use ParseDouble, so fractional values are kept.
        xml.ParseDouble("ZhanLi", ref ZhanLi);
        xml.ParseDouble("QHLv", ref QHLv);
        xml.ParseDouble("QHLan", ref QHLan);
        xml.ParseDouble("QHZi", ref QHZi);
        xml.ParseDouble("QHCheng", ref QHCheng);
        xml.ParseDouble("QHHong", ref QHHong);
        xml.ParseInt("Max", ref Max);
    }

    /// <summary>
    /// 根据ID获取铭文属性
    /// </summary>
    public static EpigraphPropertyVO GetKaiFuhuoDongChongJiVo(int id)
    {
        // Linear scan on the row's ID field. The first match is returned, and null when none
        // matches.
        EpigraphPropertyVO data = null;
        var enumerator = ConfigVO<EpigraphPropertyVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, EpigraphPropertyVO> kvp = enumerator.Current;
            if (kvp.Value.ID == id)
            {
                data = enumerator.Current.Value;
                break;
            }
        }
        return data;
    }

    /// <summary>
    /// 获取所有铭文属性数据
    /// </summary>
    public static ListView<EpigraphPropertyVO> GetAllData()
    {
        // A new list on each call, filled in dictionary enumeration order. The row objects are
        // shared with the table.
        ListView<EpigraphPropertyVO> ret = new ListView<EpigraphPropertyVO>();
        DictionaryView<int, EpigraphPropertyVO> dic = ConfigVO<EpigraphPropertyVO>.Instance.GetData();
        var enumerator = dic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, EpigraphPropertyVO> kvp = enumerator.Current;
            ret.Add(kvp.Value);
        }
        return ret;
    }
}
