/*
 * Maps an item ID to a point value read from XML. GetPointByGoodId looks the row up by that ID and
 * returns its Point, or 0 when no row exists.
 */
using Mellalia.Contract;
using Server.Data;
public class GemStonePointVO : TableVO
{
    public int GemStoneLevel;
    public int Point;
    public GemStonePointVO()
    {
    }
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("GemStoneLevel", ref GemStoneLevel);
        xml.ParseInt("Point", ref Point);
    }
    public static int GetPointByGoodId(int goodId)
    {
        GemStonePointVO gemPointVO = ConfigVO<GemStonePointVO>.Instance.GetData(goodId);
        if (gemPointVO != null)
        {
            return gemPointVO.Point;
        }
        return 0;
    }
}
