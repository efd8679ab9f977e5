/*
 * Loads inscription set rows from XML. Several rows can share one SuitID, each with its own
 * NeedNum, type and bonus. GetEpigraphSuitVOWithSuitID collects every row of one set, while
 * GetEpigraphSuitVO returns a single row by its ID. The refinement columns stay as raw strings.
 */
using System.Collections.Generic;
using Mellalia.Xml;
using Server.Data;
using AldaRix.Common;

/// <summary>
/// 铭文套装表
/// </summary>
public class EpigraphSuitVO : TableVO
{
    /// <summary>
    /// 套装名称
    /// </summary>
    public string SuitName;
    /// <summary>
    /// 套装ID
    /// </summary>
    public int SuitID;
    /// <summary>
    /// 数量
    /// </summary>
    public int NeedNum;
    /// <summary>
    /// 类型 1 有属性的套装 2 没属性的套装
    /// </summary>  
    public int SuitType;
    /// <summary>
    /// 属性ID
    /// </summary>
    public int SuitPropertyType;
    /// <summary>
    /// 套装属性数值
    /// </summary>
    public double SuitProperty;
    /// <summary>
    /// 洗练属性
    /// </summary>
    public string XiLianProperty;
    /// <summary>
    /// 消耗金钱
    /// </summary>
    public string XiLianNeedMoney;
    /// <summary>
    /// 消耗物品
    /// </summary>
    public string XiLianNeedGoods;

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("SuitName", ref SuitName);
        xml.ParseInt("SuitID", ref SuitID);
        xml.ParseInt("NeedNum", ref NeedNum);
        xml.ParseInt("SuitType", ref SuitType);
        xml.ParseInt("SuitPropertyType", ref SuitPropertyType);
        // SuitProperty is parsed as a double, so fractional bonus values are kept.
        xml.ParseDouble("SuitProperty", ref SuitProperty);
        xml.ParseStr("XiLianProperty", ref XiLianProperty);
        xml.ParseStr("XiLianNeedMoney", ref XiLianNeedMoney);
        xml.ParseStr("XiLianNeedGoods", ref XiLianNeedGoods);
    }

    /// <summary>
    /// 根据ID获取铭文套装
    /// </summary>
    public static EpigraphSuitVO GetEpigraphSuitVO(int id)
    {
        EpigraphSuitVO data = null;
        // Linear scan on the row's ID field; null when no row has that ID.
        var enumerator = ConfigVO<EpigraphSuitVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, EpigraphSuitVO> kvp = enumerator.Current;
            if (kvp.Value.ID == id)
            {
                data = enumerator.Current.Value;
                break;
            }
        }
        return data;
    }

    /// <summary>
    /// 根据套装ID获取铭文套装列表
    /// </summary>
    public static ListView<EpigraphSuitVO> GetEpigraphSuitVOWithSuitID(int suitID)
    {
        // Never returns null: an unknown suit id gives an empty list. Rows come in dictionary
        // enumeration order and are not sorted by NeedNum here.
        ListView<EpigraphSuitVO> data = new ListView<EpigraphSuitVO>();
        var enumerator = ConfigVO<EpigraphSuitVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, EpigraphSuitVO> kvp = enumerator.Current;
            if (kvp.Value.SuitID == suitID)
            {
                data.Add(enumerator.Current.Value);
            }
        }
        return data;
    }

    /// <summary>
    /// 获取所有铭文套装数据
    /// </summary>
    public static ListView<EpigraphSuitVO> GetAllData()
    {
        // A new list on each call; the row objects are shared with the table.
        ListView<EpigraphSuitVO> ret = new ListView<EpigraphSuitVO>();
        DictionaryView<int, EpigraphSuitVO> dic = ConfigVO<EpigraphSuitVO>.Instance.GetData();
        var enumerator = dic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, EpigraphSuitVO> kvp = enumerator.Current;
            ret.Add(kvp.Value);
        }
        return ret;
    }
}
