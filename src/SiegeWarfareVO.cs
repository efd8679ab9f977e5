using System;
using System.Collections.Generic;

/// <summary>
/// The castle war schedule: the week days and the times of day it opens and ends.
/// </summary>
public class SiegeWarfareVO : TableVO
{
    public string WeekPoints;
    public string TimePoints;
    public string TimeEnd;
    /// <summary>
    /// Seconds before the opening time that enrolment begins.
    /// </summary>
    public int EnrollTime;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("WeekPoints", ref WeekPoints);
        xml.ParseStr("TimePoints", ref TimePoints);
        xml.ParseStr("TimeEnd", ref TimeEnd);
        xml.ParseInt("EnrollTime", ref EnrollTime);
    }
}
