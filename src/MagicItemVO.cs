using System;
using System.Collections.Generic;

/// <summary>
/// A level (JiNeng) of a skill in MagicVO.
/// </summary>
public class MagicItemVO : TableVO
{
    public int Level;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("Level", ref Level);
    }
}
