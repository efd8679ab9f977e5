/*
 * Holds one VIP privilege item row read from an XML element.
 */
using AldaRix.GameEngine.Data;
using Mellalia.Xml;
public class VIPTeQuanItemVO : TableVO
{

    public string TeQuan;
    public string Description;

    public override void CopyFrom(XElement xml)
    {
        // The same "TeQuan" attribute feeds both the numeric ID and the TeQuan string.
        xml.ParseInt("TeQuan", ref ID);
        xml.ParseStr("TeQuan", ref TeQuan);
        xml.ParseStr("Description", ref Description);
    }
}
