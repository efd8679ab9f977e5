/*
 * Loads one inscription definition row from XML. It holds the inscription's type, base and random
 * property columns, set ids, the goods id it maps to, recovery returns, enhancement exp and
 * advancement target. Rows can be found by row ID or by GoodsID, which maps a goods id back to its
 * inscription row. GetAllData copies every row into a new list. The multi-value columns stay as
 * raw strings for callers to parse.
 */
using System.Collections.Generic;
using Mellalia.Xml;
using Server.Data;
using AldaRix.Common;

/// <summary>
/// 铭文类数值
/// </summary>
public class EpigraphVO : TableVO
{
    /// <summary>
    /// 铭文类别名称
    /// </summary>
    public string MWName;
    /// <summary>
    /// 类型 1 防御 2 法系 3 物理
    /// </summary>  
    public int MWType;
    /// <summary>
    /// 固定属性数量
    /// </summary>
    public string BasePropertyNum;
    /// <summary>
    /// 固定属性类型
    /// </summary>
    public string BasePropertyType;
    /// <summary>
    /// 附加属性数值
    /// </summary>
    public string RandomPropertyNum;
    /// <summary>
    /// 附加属性类型
    /// </summary>
    public string RandomPropertyType;
    /// <summary>
    /// 套装ID
    /// </summary>
    public string SuitID;
    /// <summary>
    /// 对应的物品ID
    /// </summary>
    public int GoodsID;
    /// <summary>
    /// 回收返回金币
    /// </summary>
    public string RecoveryForMoney;
    /// <summary>
    /// 回收返回物品
    /// </summary>
    public float RecoveryForGoods;
    /// <summary>
    /// 铭文名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 铭文提供强化经验
    /// </summary>
    public int QHExp;
    /// <summary>
    /// 铭文可进阶到的目标ID
    /// </summary>
    public int JinJieID;
    /// <summary>
    /// 进阶属性数值
    /// </summary>
    public string JinJiePropertyNum;
    /// <summary>
    /// 进阶属性类型
    /// </summary>
    public string JinJiePropertyType;
    /// <summary>
    /// 进阶消耗
    /// </summary>
    public string JinJieCost;

    public override void CopyFrom(XElement xml)
    {
        // TableVO's base parsing runs first. Unlike most sibling tables, this one does not parse
        // ID itself.
        base.CopyFrom(xml);
        
        xml.ParseStr("MWName", ref MWName);
        xml.ParseInt("MWType", ref MWType);
        xml.ParseStr("BasePropertyNum", ref BasePropertyNum);
        xml.ParseStr("BasePropertyType", ref BasePropertyType);
        xml.ParseStr("RandomPropertyNum", ref RandomPropertyNum);
        xml.ParseStr("RandomPropertyType", ref RandomPropertyType);
        xml.ParseStr("SuitID", ref SuitID);
        xml.ParseInt("GoodsID", ref GoodsID);
        xml.ParseStr("RecoveryForMoney", ref RecoveryForMoney);
        // RecoveryForGoods is the only float column here; the money return is kept as a string.
        xml.ParseFloat("RecoveryForGoods", ref RecoveryForGoods);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("QHExp", ref QHExp);
        xml.ParseInt("JinJieID", ref JinJieID);
        xml.ParseStr("JinJiePropertyNum", ref JinJiePropertyNum);
        xml.ParseStr("JinJiePropertyType", ref JinJiePropertyType);
        xml.ParseStr("JinJieCost", ref JinJieCost);
    }

    /// <summary>
    /// 根据ID获取铭文类数值
    /// </summary>
    public static EpigraphVO GetEpigraphVO(int id)
    {
        EpigraphVO data = null;
        // Linear scan on the row's ID field; the first match is returned, or null.
        var enumerator = ConfigVO<EpigraphVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, EpigraphVO> kvp = enumerator.Current;
            if (kvp.Value.ID == id)
            {
                data = enumerator.Current.Value;
                break;
            }
        }
        return data;
    }

    /// <summary>
    /// 根据物品ID获取铭文类数值
    /// </summary>
    public static EpigraphVO GetEpigraphVOWithGoodsID(int GoodsID)
    {
        EpigraphVO data = null;
        // If several rows share a GoodsID, only the first in enumeration order is found. The
        // result is null when no row uses that goods id.
        var enumerator = ConfigVO<EpigraphVO>.Instance.GetData().GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, EpigraphVO> kvp = enumerator.Current;
            if (kvp.Value.GoodsID == GoodsID)
            {
                data = enumerator.Current.Value;
                break;
            }
        }
        return data;
    }

    /// <summary>
    /// 获取所有铭文类数据
    /// </summary>
    public static ListView<EpigraphVO> GetAllData()
    {
        // A new list on each call; the row objects are shared with the table.
        ListView<EpigraphVO> ret = new ListView<EpigraphVO>();
        DictionaryView<int, EpigraphVO> dic = ConfigVO<EpigraphVO>.Instance.GetData();
        var enumerator = dic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            KeyValuePair<int, EpigraphVO> kvp = enumerator.Current;
            ret.Add(kvp.Value);
        }
        return ret;
    }
}
