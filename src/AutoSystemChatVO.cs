/*
 * Holds one automatic system chat row: MinZhuanSheng/MaxZhuanSheng and MinLevel/MaxLevel bounds
 * plus the Content text. CopyFrom fills these from same-named attributes, with ID read directly.
 */
using UnityEngine;
using Mellalia.Xml;

public class AutoSystemChatVO : TableVO {
    public int MinZhuanSheng;
    public int MaxZhuanSheng;
    public int MinLevel;
    public int MaxLevel;
    public string Content;
    public AutoSystemChatVO()
    {
    }

    public override void CopyFrom(XElement xml)
    {

        xml.ParseInt("ID", ref ID);
        xml.ParseInt("MinZhuanSheng", ref MinZhuanSheng);
        xml.ParseInt("MaxZhuanSheng", ref MaxZhuanSheng);
        xml.ParseInt("MinLevel", ref MinLevel);
        xml.ParseInt("MaxLevel", ref MaxLevel);
        xml.ParseStr("Content", ref Content);
    }
}
