
/// <summary>
/// Holds one suit row read from XML attributes; CopyFrom passes -1 as the fallback for the integer
/// ID and Multi, and reads the three strings directly.
/// </summary>
public class TaoZhuangPropsVO:TableVO
{
    //套装名
    public string Name;
    
    public string GoodsID;

    public int Multi;

    public string TaoZhuangProps;

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        ID = xml.GetAttributeInt("ID", -1);
        Name = xml.GetAttributeStr("Name");
        GoodsID = xml.GetAttributeStr("GoodsID");
        Multi = xml.GetAttributeInt("Multi", -1);
        TaoZhuangProps = xml.GetAttributeStr("TaoZhuangProps");
    }
}
