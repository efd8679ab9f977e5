using System;
using System.Collections.Generic;
using AldaRix.Common;

/// <summary>
/// An ornament shown in the ornament album.
/// </summary>
public class ShiPinTuJianVO : TableVO
{
    public int ShiPinID;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("ShiPinID", ref ShiPinID);
    }

    /// <summary>
    /// The album's ornaments by the quality of their goods, lowest quality first.
    /// </summary>
    public static SortedDictionary<int, ListView<ShiPinTuJianVO>> GetShiPinDictList()
    {
        SortedDictionary<int, ListView<ShiPinTuJianVO>> dict = new SortedDictionary<int, ListView<ShiPinTuJianVO>>();
        foreach (KeyValuePair<int, ShiPinTuJianVO> item in ConfigVO<ShiPinTuJianVO>.Instance.GetData())
        {
            GoodVO good = ConfigVO<GoodVO>.Instance.GetData(item.Value.ShiPinID);
            if (good == null)
            {
                continue;
            }
            ListView<ShiPinTuJianVO> list;
            if (!dict.TryGetValue(good.GoodsQuality, out list))
            {
                list = new ListView<ShiPinTuJianVO>();
                dict.Add(good.GoodsQuality, list);
            }
            list.Add(item.Value);
        }
        return dict;
    }
}
