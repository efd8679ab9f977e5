/*
 * Holds one chat emoticon row read from XML and renders it as an img tag for rich chat text,
 * animated or static depending on isAnimation.
 */
using Mellalia.Xml;

public class ChatBiaoQingVO : TableVO
{
    public string Name;
    public string IconQianZhui;
    public int ZhenLv;
    public float CountTime;
    public bool isAnimation;
    public float staytime = 0.5f;
    public ChatBiaoQingVO()
    {
    }

    public override void CopyFrom(XElement xml)
    {
        ID = xml.GetAttributeInt("ID", -1);
        IconQianZhui = xml.GetAttributeStr("IconQianZhui");
        Name = xml.GetAttributeStr("Name");
        ZhenLv = xml.GetAttributeInt("ZhenLv", -1);
        CountTime = xml.GetAttributeFloat("CountTime", -1);
        // A missing attribute reads as -1, so only a positive value turns animation on.
        isAnimation = xml.GetAttributeInt("isAnimation", -1) <= 0 ? false : true;
    }

    public string GetHtmlStr()
    {
        string _rtv = string.Empty;
        if (isAnimation)
        {
            // The animated tag takes its frame rate from ZhenLv and uses staytime, which stays at
            // 0.5 because CopyFrom never sets it.
            _rtv = string.Format("<img src='{0}' fps={1} id='anim' staytime={2}>", IconQianZhui, ZhenLv, staytime);
        }
        else
        {
            _rtv = string.Format("<img src='{0}'>", IconQianZhui);
        }
        return _rtv;
    }
}
