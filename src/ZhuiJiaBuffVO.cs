/*
 * Holds one buff row read from XML: a max-life percentage, two integer values and a display
 * string. It has no logic beyond CopyFrom.
 */
using Mellalia.Xml;
using AldaRix.Common;

public class ZhuiJiaBuffVO : TableVO
{
    public float MaxLifePercent;
    public int Value_1;
    public int Value_2;
    public string Show_Value = string.Empty;

    public ZhuiJiaBuffVO() { }
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseFloat("MaxLifePercent", ref MaxLifePercent);
        xml.ParseInt("Value_1", ref Value_1);
        xml.ParseInt("Value_2", ref Value_2);
        xml.ParseStr("Show_Value", ref Show_Value);
    }

}
