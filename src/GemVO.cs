/*
 * Holds one row read from XML with an ID, an integer StoneLevel, a float StoneAdd and an integer
 * News, and nothing else.
 */
using Mellalia.Contract;
using Server.Data;
public class GemVO : TableVO
{
    public int StoneLevel;

    public float StoneAdd;

    public int News;

    public GemVO()
    {
    }

    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("StoneLevel", ref StoneLevel);
        xml.ParseFloat("StoneAdd", ref StoneAdd);

        xml.ParseInt("News", ref News);
    }
}
