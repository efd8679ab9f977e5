using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

/// <summary>
/// An ornament set: the ornaments it needs and the properties it gives.
/// </summary>
public class ShiPinZuHeVO : TableVO
{
    public string GroupName;
    public string Property;
    /// <summary>
    /// The goods IDs of the ornaments of the set, from "goodsID,goodsID".
    /// </summary>
    public int[] NeedShiPinID = new int[0];

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("GroupName", ref GroupName);
        xml.ParseStr("Property", ref Property);
        string need = xml.GetAttributeStr("NeedShiPinID").Trim();
        if (need.Length > 0)
        {
            string[] parts = need.Split(',');
            NeedShiPinID = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                NeedShiPinID[i] = Global.SafeConvertToInt32(parts[i]);
            }
        }
    }

    /// <summary>
    /// The sets that the ornament belongs to, in ID order of the table.
    /// </summary>
    public static ListView<ShiPinZuHeVO> GetZuHeList(int goodsID)
    {
        ListView<ShiPinZuHeVO> list = new ListView<ShiPinZuHeVO>();
        foreach (KeyValuePair<int, ShiPinZuHeVO> item in ConfigVO<ShiPinZuHeVO>.Instance.GetData())
        {
            if (Array.IndexOf(item.Value.NeedShiPinID, goodsID) >= 0)
            {
                list.Add(item.Value);
            }
        }
        return list;
    }
}
