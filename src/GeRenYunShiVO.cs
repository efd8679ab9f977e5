/*
 * Holds one row read from XML: the PinZhi attribute becomes the ID (default -1) and the PinZhi
 * property reads it back, alongside Name.
 */
using Mellalia.Contract;
using Server.Data;

public class GeRenYunShiVO : TableVO
{
    /// <summary>
    /// 品质ID
    /// </summary>
    public int PinZhi
    {
        get { return ID; }
    }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name;

    public GeRenYunShiVO()
    {
    }

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        this.ID = xml.GetAttributeInt("PinZhi", -1);
        this.Name = xml.GetAttributeStr("Name");
    }
}
