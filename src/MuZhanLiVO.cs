/*
 * Reads one row of a ranked reward table from XML attributes: a minimum and maximum rank and two
 * goods strings. A static helper copies every row already loaded into the shared ConfigVO store
 * into a new list.
 */
using AldaRix.Common;
using Mellalia.Xml;

public class MuZhanLiVO : TableVO
{
    public int Rankmin;
    public int Rankmax;
    public string GoodsOne;
    public string GoodsTwo;

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("Rankmin", ref Rankmin);
        xml.ParseInt("Rankmax", ref Rankmax);
        xml.ParseStr("GoodsOne", ref GoodsOne);
        xml.ParseStr("GoodsTwo", ref GoodsTwo);
    }

    /// <summary>
    /// Gives a new list on each call, holding the store's values in enumeration order, so callers
    /// can change the list without touching the store.
    /// </summary>
    public static ListView<MuZhanLiVO> GetAllData()
    {
        var ret = new ListView<MuZhanLiVO>();
        var datas = ConfigVO<MuZhanLiVO>.Instance.GetData();
        var itor = datas.GetEnumerator();

        while (itor.MoveNext())
        {
            ret.Add(itor.Current.Value);
        }

        return ret;
    }
}
