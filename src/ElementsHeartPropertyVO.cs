/*
 * Loads attribute-bonus rows from XML, each tied to one element-heart id and level. GetDataByID
 * finds the row for a given heart at a given level.
 */
using Mellalia.Xml;
using Server.Data;
using AldaRix.Common;

/// <summary>
/// 功能：元素之心属性提升信息
/// </summary>
public class ElementsHeartPropertyVO : TableVO
{
    /// <summary>
    /// 元素之心ID=解析依据
    /// </summary>
    public int    ElementsHeartID;
    /// <summary>
    /// 元素之心等级
    /// </summary>
    public int    Level;
    /// <summary>
    /// 需要生命之源等级
    /// </summary>
    public string PropertyID;
    /// <summary>
    /// 属性描述解析为数字代号显示为描述
    /// </summary>
    public string Property;
    /// <summary>
    /// 战力值
    /// </summary>
    public int    ZhanLi;

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("ElementsHeartID", ref ElementsHeartID);
        xml.ParseInt("Level", ref Level);
        xml.ParseStr("PropertyID", ref PropertyID);
        xml.ParseStr("Property", ref Property);
        xml.ParseInt("ZhanLi", ref ZhanLi);
    }

    /// <summary>
    /// 根据ID获取元素之心 属性
    /// </summary>
    public static ElementsHeartPropertyVO GetDataByID(int id, int level)
    {
        DictionaryView<int, ElementsHeartPropertyVO> all = ConfigVO<ElementsHeartPropertyVO>.Instance.GetData();
        var enumerator = all.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // Linear scan that requires both ElementsHeartID and Level to match. The id argument
            // is compared with ElementsHeartID, not with the table key. The first matching row is
            // returned, and null when the pair is absent.
            if (id == enumerator.Current.Value.ElementsHeartID)
            {
                if (enumerator.Current.Value.Level == level)
                {
                    return enumerator.Current.Value;
                }
            }
        }
        return null;
    }
}
