/*
 * Row type for a feast experience reward table. CopyFrom reads each XML attribute into its field,
 * and the static helpers look a row up by ID or enumerate the table held by ConfigVO.
 */
using Mellalia.Xml;
using AldaRix.Common;
//天庭盛宴
public class KuaFuGleeFeastExpAwardVO : TableVO
{
    public string GleeName;
    public int type;
    public int minlvl;
    public int maxlvl;
    public int exp;

    public KuaFuGleeFeastExpAwardVO() {}

    public override void CopyFrom(XElement xml)
    {
        // ID is read from the GleeId attribute directly, without base.CopyFrom, so the table is
        // keyed by that attribute.
        xml.ParseInt("GleeId", ref ID);
        xml.ParseStr("GleeName", ref GleeName);
        xml.ParseInt( "type", ref type);
        xml.ParseInt( "minlvl", ref minlvl);
        xml.ParseInt("maxlvl", ref maxlvl);
        xml.ParseInt("exp", ref exp);

    }

    public static KuaFuGleeFeastExpAwardVO GetDataByID(int id)
    {
        return ConfigVO<KuaFuGleeFeastExpAwardVO>.Instance.GetData(id);
    }
    public static DictionaryView<int, KuaFuGleeFeastExpAwardVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<KuaFuGleeFeastExpAwardVO>.Instance.GetData().GetEnumerator();
    }
}
