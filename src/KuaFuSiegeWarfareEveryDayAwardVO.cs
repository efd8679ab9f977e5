/*
 * Row type for a daily reward table of the cross-server siege. CopyFrom lets the base class read
 * its part of the XML element first, then fills the status, image, daily merit, experience and
 * goods fields. The static helpers fetch one row by ID or enumerate the loaded table.
 */
using Mellalia.Xml;
using AldaRix.Common;


public class KuaFuSiegeWarfareEveryDayAwardVO : TableVO
{
    public int Status;
    public string ImageID;
    public int DayZhanGong;
    public int DayExp;
    public string DayGoods;

    public KuaFuSiegeWarfareEveryDayAwardVO() {}

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);

        xml.ParseInt("Status", ref Status);
        xml.ParseStr("ImageID", ref ImageID);
        xml.ParseInt("DayZhanGong", ref DayZhanGong);
        xml.ParseInt("DayExp", ref DayExp);
        xml.ParseStr("DayGoods", ref DayGoods);
        
    }

    public static KuaFuSiegeWarfareEveryDayAwardVO GetDataByID(int id)
    {
        return ConfigVO<KuaFuSiegeWarfareEveryDayAwardVO>.Instance.GetData(id);
    }
    public static DictionaryView<int, KuaFuSiegeWarfareEveryDayAwardVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<KuaFuSiegeWarfareEveryDayAwardVO>.Instance.GetData().GetEnumerator();
    }
}
