/*
 * Row type with name, icon and level fields. CopyFrom applies base parsing and then reads those
 * attributes, and the static helpers return a row by ID or enumerate all rows from ConfigVO.
 */
using Mellalia.Xml;
using AldaRix.Common;

public class LingyuVO : TableVO
{
    public string Name;
    public string Icon;
    public int Level;

    public LingyuVO() {}

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);

        xml.ParseStr("Name", ref Name);
        xml.ParseStr("Icon", ref Icon);
        xml.ParseInt("Level", ref Level);
    }

    public static LingyuVO GetDataByID(int id)
    {
        return ConfigVO<LingyuVO>.Instance.GetData(id);
    }
    public static DictionaryView<int, LingyuVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<LingyuVO>.Instance.GetData().GetEnumerator();
    }
}
