/*
 * Holds one row whose Name, Iconid and Des attributes are read from XML after the base fields.
 */
using Mellalia.Xml;
using UnityEngine;
using AldaRix.GameEngine.Logic;

/// <summary>
/// 魔灵技能
/// </summary>
public class ZMSkillVO : TableVO
{
    public string Name;
    public string Iconid;
    public string Des;

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("Iconid", ref Iconid);
        xml.ParseStr("Des", ref Des);
    }

}
