/*
 * Maps one XML row onto plain fields: ID, name, the MinZhuanSheng/MaxZhuanSheng and level bounds,
 * and the Goods and NewYearGood strings, with no lookups of its own.
 */
using Mellalia.Xml;
public class DigTypeVO : TableVO
{
    public string Name;
    public int MinZhuanSheng;
    public int MinLevel;
    public int MaxZhuanSheng;
    public int MaxLevel;
    public string Goods;
    public string newYearGood;
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("MinZhuanSheng", ref MinZhuanSheng);
        xml.ParseInt("MinLevel", ref MinLevel);
        xml.ParseInt("MaxZhuanSheng", ref MaxZhuanSheng);
        xml.ParseInt("MaxLevel", ref MaxLevel);
        xml.ParseStr("Goods", ref Goods);
        // The attribute NewYearGood feeds the lower-case field newYearGood.
        xml.ParseStr("NewYearGood", ref newYearGood);
    }
}
