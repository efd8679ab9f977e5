/*
 * Row type storing a Number, a Level, one attribute string Attr1 and its power value. CopyFrom
 * runs base parsing before reading them, and the static helpers fetch a row by ID or enumerate the
 * table loaded in ConfigVO.
 */
using Mellalia.Xml;
using AldaRix.Common;

public class LingyugongmingVO : TableVO
{
    public int Number;
    public int Level;
    public string Attr1;
    public int Attr1PowerNum;

    public LingyugongmingVO() {}

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("Number", ref Number);
        xml.ParseInt("Level", ref Level);
        xml.ParseStr("Attr1", ref Attr1);
        xml.ParseInt("Attr1PowerNum", ref Attr1PowerNum);
    }

    public static LingyugongmingVO GetDataByID(int id)
    {
        return ConfigVO<LingyugongmingVO>.Instance.GetData(id);
    }
    public static DictionaryView<int, LingyugongmingVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<LingyugongmingVO>.Instance.GetData().GetEnumerator();
    }
}
