/*
 * Holds one story event row; the StoryID attribute fills StorySortID and the StoryText attribute
 * fills StoryCgCode.
 */
using UnityEngine;
using Mellalia.Xml;
public class CGEventsVO : TableVO
{
    public int StoryType;

    public int StorySortID;

    public string StoryCgCode;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref this.ID);
        xml.ParseInt("StoryType", ref this.StoryType);
        xml.ParseInt("StoryID", ref this.StorySortID);
        xml.ParseStr("StoryText", ref this.StoryCgCode);
    }
}
