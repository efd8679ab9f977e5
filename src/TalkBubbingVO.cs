/*
 * Maps one XML element onto a talk-bubble row by attribute name: an integer ID and time, plus text
 * and an image path string.
 */
using AldaRix.GameFramework.Logic;

public class TalkBubbingVO : TableVO
{
    /// <summary>
    /// 文本
    /// </summary>
    public string Text;

    /// <summary>
    /// 长时间
    /// </summary>
    public int Time;

    /// <summary>
    /// 图片地址
    /// </summary>
    public string Image;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Text", ref Text);
        xml.ParseInt("Time", ref Time);
        xml.ParseStr("Image", ref Image);
    }
}
