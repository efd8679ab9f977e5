/*
 * Reads one script row: an ID, a minimum and maximum ZhuanSheng, a minimum and maximum level, and
 * a title, all taken from XML attributes.
 */
using Mellalia.Xml;

public class NPCScriptsVO: TableVO
{
    public int MinZhuanSheng;
    public int MaxZhuanSheng;
    public int MinLevel;
    public int MaxLevel;

    public string Title;

    public override void CopyFrom(XElement xml)
    {
        // ID is parsed here directly, and base.CopyFrom is not called.
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("MinZhuanSheng", ref MinZhuanSheng);
        xml.ParseInt("MaxZhuanSheng", ref MaxZhuanSheng);
        xml.ParseInt("MinLevel", ref MinLevel);
        xml.ParseInt("MaxLevel", ref MaxLevel);
        xml.ParseStr("Title", ref Title);
    }
}
