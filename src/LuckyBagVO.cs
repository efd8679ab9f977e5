using System;
using System.Collections.Generic;

/// <summary>
/// A lucky bag: the share link (a format of token and owner) and its activity.
/// </summary>
public class LuckyBagVO : TableVO
{
    public string Link;
    public int ActivityID;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("Link", ref Link);
        xml.ParseInt("ActivityID", ref ActivityID);
    }

    public static LuckyBagVO GetDataByID(int id)
    {
        return ConfigVO<LuckyBagVO>.Instance.GetData(id);
    }
}
