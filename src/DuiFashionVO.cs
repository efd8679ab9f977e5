/*
 * Copies one XML row into plain fields, reading ID itself rather than calling base.CopyFrom; it
 * has no lookups or derived values.
 */
using System;
using Mellalia.Xml;
using UnityEngine;

public class DuiFashionVO : TableVO
{
    public string Name;
    public int Type;
    public int OutFitID;
    public int ActiveLevel;
    public string NeedGoods;
    public string ModelID;
    public string ProPerty;
    public string Desc;
    public int GoodsId;
    public int Show;
    public int Time;
    public string WalkVoice;
    public string RunVoice;

    public override void CopyFrom(XElement xml)
    {
        // Each attribute name matches its field, including the mixed-case ProPerty and GoodsId, so
        // renaming a field here must keep the attribute string unchanged.
        xml.ParseInt("ID", ref this.ID);
        xml.ParseStr("Name", ref this.Name);
        xml.ParseInt("Type", ref this.Type);
        xml.ParseInt("OutFitID", ref this.OutFitID);
        xml.ParseInt("ActiveLevel", ref this.ActiveLevel);
        xml.ParseStr("NeedGoods", ref this.NeedGoods);
        xml.ParseStr("ModelID", ref this.ModelID);
        xml.ParseStr("ProPerty", ref this.ProPerty);
        xml.ParseStr("Desc", ref this.Desc);
        xml.ParseInt("GoodsId", ref this.GoodsId);
        xml.ParseInt("Show", ref this.Show);
        xml.ParseInt("Time", ref this.Time);
        xml.ParseStr("WalkVoice", ref this.WalkVoice);
        xml.ParseStr("RunVoice", ref this.RunVoice);
    }
}
