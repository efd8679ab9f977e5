/*
 * Reward table row read from XML, holding level bounds, three goods list strings and four float
 * experience values.
 */
using Mellalia.Xml;

class DailyCircleTaskAwardVO : TableVO
{
    public int MinzhuanshengLevel;
    public int MinLevel;
    public string GoodsList;

    public int MaxzhuanshengLevel;
    public int MaxLevel;
    public string GoodsList1;
    public string GoodsList2;

    public float GreenExp;
    public float BlueExp;
    public float PurpleExp;
    public float OrangeExp;

    public override void CopyFrom(XElement xml)
    {
        // The ID comes from the 'Id' column, with a lowercase d, and base.CopyFrom is not called.
        // This class declares no lookup helpers of its own.
        xml.ParseInt("Id", ref ID);
        xml.ParseInt("MinzhuanshengLevel", ref MinzhuanshengLevel);
        xml.ParseInt("MinLevel", ref MinLevel);
        xml.ParseInt("MaxzhuanshengLevel", ref MaxzhuanshengLevel);
        xml.ParseInt("MaxLevel", ref MaxLevel);
        xml.ParseStr("GoodsList", ref GoodsList);
        xml.ParseStr("GoodsList1", ref GoodsList1);
        xml.ParseStr("GoodsList2", ref GoodsList2);
        xml.ParseFloat("OrangeExp", ref OrangeExp);
        xml.ParseFloat("PurpleExp", ref PurpleExp);
        xml.ParseFloat("BlueExp", ref BlueExp);
        xml.ParseFloat("GreenExp", ref GreenExp);
    }
}
