/*
 * Rank table rows holding a name and an icon, read from the ID, Name and Icon attributes. The
 * static helpers find one row by ID or copy every row into a new list.
 */
using Mellalia.Xml;
using AldaRix.Common;

class KuaFuZhanDuanWeiVO : TableVO
{
    //武勋名称
    public string Name;

    //武勋图标
    public string Icon;

    public KuaFuZhanDuanWeiVO() { }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("Icon", ref Icon);
    }

    public static KuaFuZhanDuanWeiVO GetKuaFuZhanDuanWeiVO(int id)
    {
        KuaFuZhanDuanWeiVO ret = null;
        // Scans every row comparing its ID instead of using a keyed lookup, and returns the first
        // match or null.
        foreach (var kvp in ConfigVO<KuaFuZhanDuanWeiVO>.Instance.GetData())
        {
            if (kvp.Value.ID == id)
            {
                ret = kvp.Value;
                break;
            }
        }
        return ret;
    }

    public static ListView<KuaFuZhanDuanWeiVO> GetAllData()
    {
        // Each call builds a fresh list in the table's enumeration order, so callers may change it
        // without touching the config.
        ListView<KuaFuZhanDuanWeiVO> list = new ListView<KuaFuZhanDuanWeiVO>();
        DictionaryView<int, KuaFuZhanDuanWeiVO> configData = ConfigVO<KuaFuZhanDuanWeiVO>.Instance.GetData();
        DictionaryView<int, KuaFuZhanDuanWeiVO>.Enumerator enumerator = configData.GetEnumerator();
        while (enumerator.MoveNext())
        {
            list.Add(enumerator.Current.Value);
        }
        return list;
    }
}
