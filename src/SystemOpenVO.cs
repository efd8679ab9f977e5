using System;
using System.Collections.Generic;

/// <summary>
/// A system that opens during play: its name, text, pictures, sound and place among the menu icons.
/// </summary>
public class SystemOpenVO : TableVO
{
    public string Name;
    public string Description;
    public string ImageOne;
    public string ImageTwo;
    public string Music;
    public int Order;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("Description", ref Description);
        xml.ParseStr("ImageOne", ref ImageOne);
        xml.ParseStr("ImageTwo", ref ImageTwo);
        xml.ParseStr("Music", ref Music);
        xml.ParseInt("Order", ref Order);
    }
}
