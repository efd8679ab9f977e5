/*
 * Defines a secret-store configuration row. CopyFrom fills ID and each display and purchase column
 * from the XML attributes of the same names.
 */
using Mellalia.Xml;

public class SecretStoreVO : TableVO
{
    public int Value;
    public string Goods;
    public string BackGround;
    public string Description;
    public string StraightBuyID;
    public int ForDisplay;
    public string Name;
    public string Des;

    /// <summary>
    /// Value and ForDisplay are parsed as integers. StraightBuyID is kept as a string.
    /// </summary>
    override public void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("Value", ref Value);
        xml.ParseStr("Goods", ref Goods);
        xml.ParseStr("BackGround", ref BackGround);
        xml.ParseStr("Description", ref Description);
        xml.ParseStr("StraightBuyID", ref StraightBuyID);
        xml.ParseInt("ForDisplay", ref ForDisplay);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("Des", ref Des);
    }
}
