/*
 * Defines one promotion tab type with its selected and unselected icons. GetPromotetypeList copies
 * every loaded row into a new list.
 */
using AldaRix.Common;
using Mellalia.Contract;
using ProtoBuf;

/// <summary>
/// 晋升类型VO
/// </summary>
public class PromoteTypeVO : TableVO
{
    /// <summary>
    /// 标签类型名称
    /// </summary>
    public string PromoteTypeID;
    /// <summary>
    /// 选中的图片
    /// </summary>
    public string SelectedIcon;
    /// <summary>
    /// 未选中的图片
    /// </summary>
    public string NotSelectedIcon;

    /// <summary>
    /// 由节点初始化
    /// </summary>
    /// <param name="xml">节点信息</param>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("PromoteTypeID", ref PromoteTypeID);
        xml.ParseStr("SelectedIcon", ref SelectedIcon);
        xml.ParseStr("NotSelectedIcon", ref NotSelectedIcon);
    }

    /// <summary>
    /// A new list is built on each call, in dictionary enumeration order, so callers may change it
    /// without touching the loaded table.
    /// </summary>
    public static ListView<PromoteTypeVO> GetPromotetypeList()
    {
        ListView<PromoteTypeVO> list = new ListView<PromoteTypeVO>();
        DictionaryView<int, PromoteTypeVO> configData = ConfigVO<PromoteTypeVO>.Instance.GetData();
        var it = configData.GetEnumerator();
        while (it.MoveNext())
        {
            var kv = it.Current;
            list.Add(kv.Value);
        }
        return list;
    }
}
