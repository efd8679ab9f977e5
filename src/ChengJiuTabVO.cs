/*
 * Holds one achievement tab row: its ID and display name read from XML.
 */
using Mellalia.Xml;

class ChengJiuTabVO : TableVO
{
    public string Name;

    public ChengJiuTabVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Name", ref Name);
    }
}
