/*
 * Row type for level entries carrying a next ID, type, level, item, gold, attribute, power and
 * diamond values. CopyFrom runs base parsing first and then reads each attribute; the static
 * helpers fetch a row by ID or enumerate the table.
 */
using System;
using Mellalia.Xml;
using AldaRix.Common;

public class LingyulevelVO : TableVO
{
    public int NextId;
    public int Type;
    public int Level;
    public string Item;
    public int Gold;
    public string Attr1;
    public int Attr1PowerNum;
    public int Diamond;

    public LingyulevelVO() {}

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("NextId", ref NextId);
        xml.ParseInt("Type", ref Type);
        xml.ParseInt("Level", ref Level);
        // Item and Attr1 are kept as unparsed strings.
        xml.ParseStr("Item", ref Item);
        xml.ParseInt("Gold", ref Gold);
        xml.ParseStr("Attr1", ref Attr1);
        xml.ParseInt("Attr1PowerNum", ref Attr1PowerNum);
        xml.ParseInt("Diamond", ref Diamond);
    }

    public static LingyulevelVO GetDataByID(int id)
    {
        return ConfigVO<LingyulevelVO>.Instance.GetData(id);
    }
    public static DictionaryView<int, LingyulevelVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<LingyulevelVO>.Instance.GetData().GetEnumerator();
    }
}
