/*
 * Fills one table row from an XML element's attributes; a missing ID or Occupation becomes -1, and
 * the two strings are read as given.
 */
using Mellalia.Xml;
using UnityEngine;

public class WeaponAdornVO : TableVO
{
    public int Occupation;
    public string Type;             

    //互斥属性
    public string CoexistType;

    public override void CopyFrom(XElement xml)
    {
        ID = xml.GetAttributeInt("ID", -1);
        Occupation = xml.GetAttributeInt("Occupation", -1);
        Type = xml.GetAttributeStr("Type");

        CoexistType = xml.GetAttributeStr("CoexistType");
    }
}
