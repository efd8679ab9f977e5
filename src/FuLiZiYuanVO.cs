/*
 * Holds one welfare resource row with only an ID and a name read from XML.
 */
using AldaRix.GameEngine.Logic;
using Server.Data;
using Mellalia.Xml;

public class FuLiZiYuanVO : TableVO
{
    public string name;

    public FuLiZiYuanVO()
    {

    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Name", ref name);
    }
}
