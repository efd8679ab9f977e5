/*
 * Holds one advancement step read from XML, keyed by its Step attribute, with a name, limit, cost
 * and property string. GetDataByID looks a step up by that number, and GetEnumrator walks every
 * loaded step through the shared table.
 */
using Mellalia.Xml;
using ProtoBuf;
using AldaRix.Common;

/// <summary>
/// 神器进阶配表
/// </summary>
public class GodHeadAdvancedVO : TableVO
{
    public string Name;                    // 神器名称
    public int DivinityLimit;              // 神力上限
    public int LingLi;                     // 进阶所需灵力
    public string ShuXing;                 // 神器阶段属性

    public GodHeadAdvancedVO()
    {
    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("Step", ref ID);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("DivinityLimit", ref DivinityLimit);
        xml.ParseInt("LingLi", ref LingLi);
        xml.ParseStr("ShuXing", ref ShuXing);
    }
    
    public static GodHeadAdvancedVO GetDataByID(int id)
    {
        return ConfigVO<GodHeadAdvancedVO>.Instance.GetData(id);
    }

    public static DictionaryView<int, GodHeadAdvancedVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<GodHeadAdvancedVO>.Instance.GetData().GetEnumerator();
    }
}
