using System;
using System.Collections.Generic;

/// <summary>
/// The numbers a skill's description shows: Origin + Rate * (level - 1) for each of its two values.
/// </summary>
public class SkillDescVO : TableVO
{
    public string Desc1;
    public double Origin1;
    public double Rate1;
    public double Origin2;
    public double Rate2;
    public string AoyiDesc;
    public string Desc2;
    public bool IsPercent1;
    public bool IsPercent2;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("Desc1", ref Desc1);
        xml.ParseDouble("Origin1", ref Origin1);
        xml.ParseDouble("Rate1", ref Rate1);
        xml.ParseDouble("Origin2", ref Origin2);
        xml.ParseDouble("Rate2", ref Rate2);
        xml.ParseStr("AoyiDesc", ref AoyiDesc);
        xml.ParseStr("Desc2", ref Desc2);
        xml.ParseBool("IsPercent1", ref IsPercent1);
        xml.ParseBool("IsPercent2", ref IsPercent2);
    }
}
