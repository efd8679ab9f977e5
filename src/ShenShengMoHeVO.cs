using System;
using System.Collections.Generic;

/// <summary>
/// A holy magic box: how it is opened (OpenType, OpenCost) and the goods it gives.
/// </summary>
public class ShenShengMoHeVO : TableVO
{
    public int OpenType;
    public int OpenCost;
    public int RewardType;
    public string Goods1;
    public string Goods2;
    public string Goods3;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("OpenType", ref OpenType);
        xml.ParseInt("OpenCost", ref OpenCost);
        xml.ParseInt("RewardType", ref RewardType);
        xml.ParseStr("Goods1", ref Goods1);
        xml.ParseStr("Goods2", ref Goods2);
        xml.ParseStr("Goods3", ref Goods3);
    }
}
