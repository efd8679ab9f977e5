using System;
using System.Collections.Generic;

/// <summary>
/// An effect (decoration) row: its resource, where it hangs, its sound and timing.
/// </summary>
public class DecorationVO : TableVO
{
    public string ResName;
    public int HangPos;
    public string Sound;
    public bool Limit;
    public float StartTime;
    public float Duration;
    public bool isLoop;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("ResName", ref ResName);
        xml.ParseInt("HangPos", ref HangPos);
        xml.ParseStr("Sound", ref Sound);
        xml.ParseBool("Limit", ref Limit);
        xml.ParseFloat("StartTime", ref StartTime);
        xml.ParseFloat("Duration", ref Duration);
        xml.ParseBool("isLoop", ref isLoop);
    }
}
