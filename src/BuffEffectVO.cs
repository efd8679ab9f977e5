/*
 * Maps a BuffEffect id to a buff type name and a display id, passing -1 as the fallback for both
 * integer attributes.
 */
using UnityEngine;
using Mellalia.Xml;

public class BuffEffectVO : TableVO
{

    public string BuffTypeName;

    public int DisplayID;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        this.ID = xml.GetAttributeInt("BuffEffect", -1);
        this.BuffTypeName = xml.GetAttributeStr("BuffTypeName");
        this.DisplayID = xml.GetAttributeInt("DisplayID", -1);
    }
}
