/*
 * Row type for a fortress table. CopyFrom applies base parsing and then reads monster, timing,
 * site, intro, drop and award attributes; the static helpers return a row by ID or enumerate all
 * rows.
 */
using Mellalia.Xml;
using AldaRix.Common;

public class LangHunYaoSaiVO : TableVO
{
    public string MonstersID;
    public string NextTime;
    public string Site;
    public string Intro;
    public string DropId;
    public int LingJingAward;
    public int YuanSuFenMo;
    
    public LangHunYaoSaiVO() {}

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);

        // MonstersID, NextTime, Site and DropId are stored as raw strings without parsing.
        xml.ParseStr("MonstersID", ref MonstersID);
        xml.ParseStr("NextTime", ref NextTime);
        xml.ParseStr("Site", ref Site);
        xml.ParseStr("Intro", ref Intro);
        xml.ParseStr("DropId", ref DropId);
        xml.ParseInt("LingJingAward", ref LingJingAward);
        xml.ParseInt("YuanSuFenMo", ref YuanSuFenMo);
        
    }

    public static LangHunYaoSaiVO GetDataByID(int id)
    {
        return ConfigVO<LangHunYaoSaiVO>.Instance.GetData(id);
    }
    public static DictionaryView<int, LangHunYaoSaiVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<LangHunYaoSaiVO>.Instance.GetData().GetEnumerator();
    }
}
