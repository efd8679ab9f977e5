using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

/// <summary>
/// An advancement stage (JieShu) of an ornament advancement line (JinJieID): its growth, cost and properties.
/// </summary>
public class ShiPinJinJieVO : TableVO
{
    public int JinJieID;
    public int JieShu;
    public float Grow;
    public int MoneyCost;
    public string JinJieProperty;
    public int JinJieZhanLi;
    public Dictionary<string, float> JinJiePropertyDic;
    /// <summary>
    /// Goods ID to count, from "goodsID,count|goodsID,count".
    /// </summary>
    public Dictionary<int, int> CostGoods = new Dictionary<int, int>();

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("JinJieID", ref JinJieID);
        xml.ParseInt("JieShu", ref JieShu);
        xml.ParseFloat("Grow", ref Grow);
        xml.ParseInt("MoneyCost", ref MoneyCost);
        xml.ParseStr("JinJieProperty", ref JinJieProperty);
        xml.ParseInt("JinJieZhanLi", ref JinJieZhanLi);
        JinJiePropertyDic = ShiPinManager.ParseProperty(JinJieProperty);
        string costGoods = xml.GetAttributeStr("CostGoods").Trim();
        if (costGoods.Length > 0)
        {
            foreach (string pair in costGoods.Split('|'))
            {
                string[] parts = pair.Split(',');
                CostGoods[Global.SafeConvertToInt32(parts[0])] = parts.Length > 1 ? Global.SafeConvertToInt32(parts[1]) : 0;
            }
        }
    }

    /// <summary>
    /// The stage jieShu of the advancement line, null when the line has no such stage.
    /// </summary>
    public static ShiPinJinJieVO GetDataByID(int jinJieID, int jieShu)
    {
        foreach (KeyValuePair<int, ShiPinJinJieVO> item in ConfigVO<ShiPinJinJieVO>.Instance.GetData())
        {
            if (item.Value.JinJieID == jinJieID && item.Value.JieShu == jieShu)
            {
                return item.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// The stages of the advancement line, lowest first.
    /// </summary>
    public static ListView<ShiPinJinJieVO> GetDataListByJinJieID(int jinJieID)
    {
        ListView<ShiPinJinJieVO> list = new ListView<ShiPinJinJieVO>();
        foreach (KeyValuePair<int, ShiPinJinJieVO> item in ConfigVO<ShiPinJinJieVO>.Instance.GetData())
        {
            if (item.Value.JinJieID == jinJieID)
            {
                list.Add(item.Value);
            }
        }
        list.Sort((a, b) => a.JieShu.CompareTo(b.JieShu));
        return list;
    }
}
