/// <summary>
/// Table row for a JunQi entry: CopyFrom lets the base TableVO read its own fields from an XML
/// element, then parses the two name strings and four integer fields.
/// </summary>
public class JunQiVO : TableVO
{
    public int BodyCode;
    public int PicCode;
    public int Lifev;
    public int CutLifeV;
    public string ResName;
    public string Collide;

    /// <summary>
    /// The base CopyFrom runs before the type-specific attributes are parsed.
    /// </summary>
    public override void CopyFrom(Mellalia.Xml.XElement xml) {
        base.CopyFrom(xml);
        xml.ParseStr("ResName", ref ResName);
        xml.ParseStr("Collide", ref Collide);
        xml.ParseInt("BodyCode", ref BodyCode);
        xml.ParseInt("PicCode", ref PicCode);
        xml.ParseInt("Lifev", ref Lifev);
        xml.ParseInt("CutLifeV", ref CutLifeV);
    }
}
