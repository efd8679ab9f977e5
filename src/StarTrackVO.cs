using AldaRix.Common;

/// <summary>
/// 星系表格
/// </summary>
public class StarTrackVO : TableVO
{
    /// <summary>
    /// 星系名称
    /// </summary>

    public string Name;

    /// <summary>
    /// Keyed by the ID column read in the base. Name is the only other field.
    /// </summary>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);

        xml.ParseStr("Name", ref Name);
    }

    /// <summary>
    /// 根据ID获取表数据
    /// </summary>
    /// <param name="id">ID</param>
    /// <returns></returns>
    public static StarTrackVO GetDataByID(int id)
    {
        return ConfigVO<StarTrackVO>.Instance.GetData(id);
    }

    /// <summary>
    ///获取所有表数据的枚举类
    /// </summary>
    /// <returns></returns>
    public static DictionaryView<int, StarTrackVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<StarTrackVO>.Instance.GetData().GetEnumerator();
    }
}
