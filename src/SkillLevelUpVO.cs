using System;
using System.Collections.Generic;

/// <summary>
/// A skill's upgrade row: its top level and the gold an upgrade costs, NeedJinBi + MoneyMulti * (level - 1) ^ MoneyRate.
/// </summary>
public class SkillLevelUpVO : TableVO
{
    public int MaxLevel;
    public double NeedJinBi;
    public double MoneyMulti;
    public double MoneyRate;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("MaxLevel", ref MaxLevel);
        xml.ParseDouble("NeedJinBi", ref NeedJinBi);
        xml.ParseDouble("MoneyMulti", ref MoneyMulti);
        xml.ParseDouble("MoneyRate", ref MoneyRate);
    }
}
