/*
 * Maps one XML row to a monster, a condition, a type, an effect id and two object names.
 */
using UnityEngine;
using Mellalia.Xml;

public class BlastLoadingVO : TableVO
{
    public int MonsterID;

    public string ShowObjectName;

    public int Condition;

    public int Type = 1;

    public string HideObjectName;

    public int FxID;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("Monster", ref this.MonsterID);
        xml.ParseInt("Type", ref this.Type);
        xml.ParseInt("Condition", ref this.Condition);
        xml.ParseInt("ID", ref this.ID);
        xml.ParseInt("Fx", ref this.FxID);
        // The HideBroken attribute fills ShowObjectName and the HideIntact attribute fills
        // HideObjectName, so the field names do not match the attribute names.
        xml.ParseStr("HideBroken", ref this.ShowObjectName);
        xml.ParseStr("HideIntact", ref this.HideObjectName);
    }
}
