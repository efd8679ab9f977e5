using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Mellalia.Xml;

/// <summary>
/// The element a battle-soul skill belongs to and the linked skills it needs: SkillNeed is
/// "skillID,count|skillID,count".
/// </summary>
public class SkillRelateVO : TableVO
{
    public ZhanHunType Partial;
    public List<KeyValuePair<int, int>> skillNeed = new List<KeyValuePair<int, int>>();

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        int partial = 0;
        xml.ParseInt("Partial", ref partial);
        Partial = (ZhanHunType)partial;
        string need = xml.GetAttributeStr("SkillNeed").Trim();
        if (need.Length == 0)
        {
            return;
        }
        foreach (string pair in need.Split('|'))
        {
            string[] parts = pair.Split(',');
            skillNeed.Add(new KeyValuePair<int, int>(Global.SafeConvertToInt32(parts[0]), parts.Length > 1 ? Global.SafeConvertToInt32(parts[1]) : 0));
        }
    }
}
