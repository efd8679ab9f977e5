using System;
using System.Collections.Generic;

/// <summary>
/// The daily reward of the castle war for a guild post (Status).
/// </summary>
public class SiegeWarfareEveryDayAwardVO : TableVO
{
    public int Status;
    public int DayExp;
    public int DayZhanGong;
    public string DayGoods;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("Status", ref Status);
        xml.ParseInt("DayExp", ref DayExp);
        xml.ParseInt("DayZhanGong", ref DayZhanGong);
        xml.ParseStr("DayGoods", ref DayGoods);
    }
}
