using AldaRix.Common;

/// <summary>
/// 外装表
/// </summary>
public class ExteriorVO : TableVO
{
    /// <summary>
    /// 外装位置
    /// </summary>
    public int Types;
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 物品
    /// </summary>
    public int GoodsID;

    public ExteriorVO() { }
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        base.CopyFrom(xml);
        xml.ParseInt("Types", ref Types);//外装位置
        xml.ParseStr("Name", ref Name);//名称
        xml.ParseInt("GoodsID", ref GoodsID);//关联物品ID
    }

    /// <summary>
    /// 对一个接口
    /// </summary>
    public static ExteriorVO GetDataByID(int id)
    {
        return ConfigVO<ExteriorVO>.Instance.GetData(id);
    }

    public static DictionaryView<int, ExteriorVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<ExteriorVO>.Instance.GetData().GetEnumerator();
    }

}
