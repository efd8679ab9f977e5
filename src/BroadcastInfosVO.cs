/*
 * Holds one broadcast message: its text and an integer Sort value, read from one XML element.
 */
using UnityEngine;
using Mellalia.Xml;

public class BroadcastInfosVO : TableVO
{
    public string Text;

    public int Sort;
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref this.ID);
        xml.ParseStr("Text", ref this.Text);
        xml.ParseInt("Sort", ref this.Sort);
    }
}
