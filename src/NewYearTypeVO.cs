/*
 * Reads one event type row: a name, a PeiZhi string, an image name, and an active and an award
 * date range.
 */
using AldaRix.Common;
using Mellalia.Xml;

public class NewYearTypeVO : TableVO
{
    public string Name;
    public string PeiZhi;
    public string image;
    /// <summary>
    /// Dates stay raw strings; no format or order check happens here.
    /// </summary>
    public string FromDate;
    public string ToDate;
    public string AwardFromDate;
    public string AwardToDate;

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("PeiZhi", ref PeiZhi);
        xml.ParseStr("image", ref image);
        xml.ParseStr("FromDate", ref FromDate);
        xml.ParseStr("ToDate", ref ToDate);
        xml.ParseStr("AwardFromDate", ref AwardFromDate);
        xml.ParseStr("AwardToDate", ref AwardToDate);


    }
}
