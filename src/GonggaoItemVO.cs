/// <summary>
/// 公告条目VO
/// </summary>
public class GonggaoItemVO : TableVO
{
    /// <summary>
    /// GonggaoVO.CopyFrom builds these entries from RecruitOld child nodes and groups them under
    /// the parent's Name attribute.
    /// </summary>
    public int TabID;
    public int Bold;
    public int Size;
    public int IncIndent;
    public int LineInterval;
    public string Pic;
    public string Align;
    public string Color;
    public string Text;
    /// <summary>
    /// Url is parsed as an integer, not as a string.
    /// </summary>
    public int Url;

    public GonggaoItemVO()
    {
    }

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("TabID", ref TabID);
        xml.ParseInt("Bold", ref Bold);
        xml.ParseInt("Size", ref Size);
        xml.ParseInt("IncIndent", ref IncIndent);
        xml.ParseInt("LineInterval", ref LineInterval);
        xml.ParseStr("Pic", ref Pic);
        xml.ParseStr("Align", ref Align);
        xml.ParseStr("Color", ref Color);
        xml.ParseStr("Text", ref Text);
        xml.ParseInt("Url", ref Url);
    }
}
