/*
 * Defines one row of the promotion checklist. CopyFrom fills the row from XML. GetVOByLevel
 * collects every loaded row whose level band contains a given level.
 */
using AldaRix.Common;
using Mellalia.Contract;
using ProtoBuf;

/// <summary>
/// 晋升表VO
/// </summary>
public class PromoteStandardVO : TableVO
{
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 操作栏最低等级
    /// </summary>
    public int Minlevel;
    /// <summary>
    /// 操作栏最高等级
    /// </summary>
    public int MaxLevel;
    /// <summary>
    /// 描述文本
    /// </summary>
    public string Text;
    /// <summary>
    /// 达标类型
    /// </summary>
    public int StandardType;
    /// <summary>
    ///  达标参数
    /// </summary>
    public int StandardParameter;
    /// <summary>
    /// 关联的功能模块
    /// </summary>
    public int link;
    /// <summary>
    /// 功能ICON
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
    /// 由节点初始化
    /// </summary>
    /// <param name="xml">节点信息</param>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("Minlevel", ref Minlevel);
        xml.ParseInt("MaxLevel", ref MaxLevel);
        xml.ParseStr("Text", ref Text);
        xml.ParseInt("StandardType", ref StandardType);
        xml.ParseInt("StandardParameter", ref StandardParameter);
        // The XML attribute is "Link" with a capital L, stored into the lowercase link field.
        xml.ParseInt("Link", ref link);
        xml.ParseStr("Icon", ref Icon);
        xml.ParseInt("OpenType", ref OpenType);
        xml.ParseStr("OpenParameter", ref OpenParameter);
    }

    /// <summary>
    /// Both bounds are inclusive. For a row with Minlevel 10 and MaxLevel 20, levels 10 through 20
    /// match. Matches are returned in dictionary enumeration order, and the list is empty when none
    /// match.
    /// </summary>
    public static ListView<PromoteStandardVO> GetVOByLevel(int level)
    {
        ListView<PromoteStandardVO> list = new ListView<PromoteStandardVO>();
        DictionaryView<int, PromoteStandardVO> configData = ConfigVO<PromoteStandardVO>.Instance.GetData();
        var it = configData.GetEnumerator();
        while (it.MoveNext())
        {
            var kv = it.Current;
            if (kv.Value.Minlevel <= level && level <= kv.Value.MaxLevel)
            {
                list.Add(kv.Value);
            }
        }
        return list;
    }
}
