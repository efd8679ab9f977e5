/*
 * Holds one Bliss option: name, ZuanShi cost, countdown, award type and award string. Its key
 * comes from the "Type" attribute, not from "ID".
 */
using UnityEngine;
using Mellalia.Xml;
public class BlissVO : TableVO
{
    public string Name;

    public int CostZuanShi;

    public int CountDown;

    public int AwardType;

    public string Award;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("Type", ref this.ID);
        xml.ParseStr("Name", ref this.Name);
        xml.ParseInt("CostZuanShi", ref this.CostZuanShi);
        xml.ParseInt("CountDown", ref this.CountDown);
        xml.ParseInt("AwardType", ref this.AwardType);
        xml.ParseStr("Award", ref this.Award);
    }
}
