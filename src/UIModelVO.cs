/*
 * Holds a UI model row with name, resource name and effect strings read from XML attributes.
 */
using AldaRix.GameEngine.Data;
using Mellalia.Xml;

using AldaRix.GameEngine.Logic;
using UnityEngine;

public class UIModelVO : TableVO
{
    public string Name;
    public string ResName;
    public string Effect;

    public override void CopyFrom(XElement xml)
    {
        // -1 is the ID used when the attribute is absent.
        ID = xml.GetAttributeInt("ID", -1);
        Name = xml.GetAttributeStr("Name");
        ResName = xml.GetAttributeStr("ResName");
        Effect = xml.GetAttributeStr("Effect");
    }
}
