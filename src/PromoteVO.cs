/*
 * Defines one promotion detail entry that belongs to a tab type through PromoteTypeID. CopyFrom
 * fills it from XML. GetVOByTypeId gathers all loaded entries for a given tab.
 */
using AldaRix.Common;
using Mellalia.Contract;
using ProtoBuf;

/// <summary>
/// 晋升详细配置VO
/// </summary>
public class PromoteVO : TableVO
{
    /// <summary>
    /// 对应类型标签ID
    /// </summary>
    public int PromoteTypeID;
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 对应图集
    /// </summary>
    public string Icon;
    /// <summary>
    /// 跳转类型
    /// </summary>
    public int OpenType;
    /// <summary>
    /// 跳转参数
    /// </summary>
    public string OpenParameter;
    /// <summary>
    /// 展开后显示简介
    /// </summary>
    public string Text;
    /// <summary>
    /// 关联的功能模块
    /// </summary>
    public int Link;
    /// <summary>
    /// 关联腾讯开关
    /// </summary>
    public int Tencent;

    /// <summary>
    /// 由节点初始化
    /// </summary>
    /// <param name="xml">节点信息</param>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("PromoteTypeID", ref PromoteTypeID);
        xml.ParseStr("Name", ref Name);
        xml.ParseStr("Icon", ref Icon);
        xml.ParseInt("OpenType", ref OpenType);
        xml.ParseStr("OpenParameter", ref OpenParameter);
        xml.ParseStr("Text", ref Text);
        xml.ParseInt("Link", ref Link);
        xml.ParseInt("Tencent", ref Tencent);
    }

    /// <summary>
    /// Linear scan over all loaded rows. It returns a new list of those whose PromoteTypeID equals
    /// typeId, in enumeration order, and an empty list when none match.
    /// </summary>
    public static ListView<PromoteVO> GetVOByTypeId(int typeId)
    {
        ListView<PromoteVO> list = new ListView<PromoteVO>();
        DictionaryView<int, PromoteVO> configData = ConfigVO<PromoteVO>.Instance.GetData();
        var it = configData.GetEnumerator();
        while (it.MoveNext())
        {
            var kv = it.Current;
            if (typeId == kv.Value.PromoteTypeID)
            {
                list.Add(kv.Value);
            }
        }
        return list;
    }
}
