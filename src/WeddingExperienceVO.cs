/*
 * Loads one row holding a level range, an experience value and a type from XML, and reaches all
 * loaded rows through the ConfigVO singleton, either one by ID or all by enumeration.
 */
using Mellalia.Xml;
using AldaRix.Common;
public class WeddingExperienceVO : TableVO
{
    public int GleeId;        //欢乐行Id
    public string GleeName;    //欢乐行名字
    public int type;          //1是婚宴历练，2是婚宴牵引
    public int minlvl;        //最低等级限制
    public int maxlvl;        //最高等级限制
    public int exp;           //经验


    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        // The GleeId attribute is stored in the inherited ID; the GleeId field itself is left
        // unparsed.
        xml.ParseInt("GleeId", ref ID);
        xml.ParseStr("GleeName", ref GleeName);

        xml.ParseInt("type", ref type);
        xml.ParseInt("minlvl", ref minlvl);
        xml.ParseInt("maxlvl", ref maxlvl);
        xml.ParseInt("exp", ref exp);

    }

    public static WeddingExperienceVO GetDataByID(int id)
    {
        return ConfigVO<WeddingExperienceVO>.Instance.GetData(id);
    }

    public static DictionaryView<int, WeddingExperienceVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<WeddingExperienceVO>.Instance.GetData().GetEnumerator();
    }

   
}
