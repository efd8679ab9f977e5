using System;
using System.Collections.Generic;

/// <summary>
/// An ornament slot, by index: the level that opens it and its gold price.
/// </summary>
public class ShiPinLanWeiVO : TableVO
{
    public int OpenLv;
    public int JinBinCost;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("OpenLv", ref OpenLv);
        xml.ParseInt("JinBinCost", ref JinBinCost);
    }

    /// <summary>
    /// The slot of the index, null for an unknown one.
    /// </summary>
    public static ShiPinLanWeiVO GetDataByID(int index)
    {
        return ConfigVO<ShiPinLanWeiVO>.Instance.GetData(index);
    }
}
