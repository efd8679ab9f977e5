using System;
using System.Collections.Generic;

/// <summary>
/// A star of a shield level: its name, the reputation it needs and its properties, Property being
/// "name,value|name,value".
/// </summary>
public class ShengWangItemVO : TableVO
{
    public string Name;
    public int NeedShengWang;
    public string Property;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("NeedShengWang", ref NeedShengWang);
        xml.ParseStr("Property", ref Property);
    }

    /// <summary>
    /// The parts of Property: each part's name (index 0) or value (index 1), in order.
    /// </summary>
    public List<string> GetPropertyParts(int index)
    {
        List<string> parts = new List<string>();
        if (string.IsNullOrEmpty(Property))
        {
            return parts;
        }
        foreach (string pair in Property.Split('|'))
        {
            string[] nameValue = pair.Split(',');
            parts.Add(nameValue.Length > index ? nameValue[index] : string.Empty);
        }
        return parts;
    }
}
