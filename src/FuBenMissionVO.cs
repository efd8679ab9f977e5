/*
 * Maps a FuBenID read from XML to its raw MonstersTotal string. Static helpers give access to the
 * loaded ConfigVO table, either by ID or by enumerating every row.
 */
using AldaRix.Common;
using Mellalia.Xml;

public class FuBenMissionVO : TableVO
{
    public string MonstersTotal;

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("FuBenID", ref this.ID);
        xml.ParseStr("MonstersTotal", ref this.MonstersTotal);
    }



    /// <summary>
    /// 根据副本ID获取对象
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static FuBenMissionVO GetDataByID(int id)
    {
        return ConfigVO<FuBenMissionVO>.Instance.GetData(id);
    }

    /// <summary>
    /// 迭代器
    /// </summary>
    /// <returns></returns>
    public static DictionaryView<int, FuBenMissionVO>.Enumerator GetEnumrator()
    {
        // Callers drive the returned enumerator with MoveNext over the dictionary that ConfigVO's
        // GetData returns.
        return ConfigVO<FuBenMissionVO>.Instance.GetData().GetEnumerator();
    }
}
