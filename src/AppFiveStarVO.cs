/*
 * Holds one five-star rating prompt row: tips text, type, rate text and an open flag. CopyFrom
 * reads the base part first. The static members look up a row by ID, enumerate all rows, or report
 * how many rows are loaded.
 */
using System;
using Mellalia.Xml;


public class AppFiveStarVO : TableVO
{
    public String Tips;
    public Int32 Type;
    public String Rate;
    /// <summary>
    /// 开启
    /// </summary>
    public Int32 Open;

    public AppFiveStarVO()
    { }

    public override void CopyFrom(XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseStr("Tips", ref Tips);
        xml.ParseInt("Type", ref Type);
        xml.ParseStr("Rate", ref Rate);
        xml.ParseInt("Open", ref Open);
    }

    public static AppFiveStarVO GetDataByID(int id)
    {
        return ConfigVO<AppFiveStarVO>.Instance.GetData(id);
    }

    public static AldaRix.Common.DictionaryView<int, AppFiveStarVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<AppFiveStarVO>.Instance.GetData().GetEnumerator();
    }
    /// <summary>
    /// 5星好评总数
    /// </summary>
    public static int TotalCount
    {
        get
        {
            // Counts all rows in the table, whatever their Open value.
            return ConfigVO<AppFiveStarVO>.Instance.GetData().Count;
        }
    }
}
