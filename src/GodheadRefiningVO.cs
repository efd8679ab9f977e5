/*
 * Holds one refining step read from XML, keyed by Step, and tracks the highest step seen in a
 * static field. Each CopyFrom raises _maxStep to its ID. When _maxStep is 0 or less, MaxStep first
 * calls ConfigVO's GetData, then returns whatever _maxStep holds.
 */
using Mellalia.Xml;
using ProtoBuf;
using AldaRix.Common;

/// <summary>
/// 神器炼化配表
/// </summary>
public class GodheadRefiningVO : TableVO
{
    public string Name;
    public int LingLi;
    public int JinBi;
    public int ZuanShi;
    /// <summary>
    /// 随机魔石数量
    /// </summary>
    public int RandomItem;
    /// <summary>
    /// 消耗金币随机出来的属性
    /// </summary>
    public string JinBiShuXing;
    /// <summary>
    /// 消耗钻石随机出来的属性
    /// </summary>
    public string ZuanShiShuXing;

    private static int _maxStep = 0;

    public GodheadRefiningVO()
    {
    }

    public static int MaxStep
    {
        get
        {
            if (_maxStep <= 0)
                ConfigVO<GodheadRefiningVO>.Instance.GetData();
            return _maxStep; 
        }
    }

    /// <summary>
    /// Resets the maximum to 0, so the next read of MaxStep calls GetData again, and rows read
    /// afterward rebuild it.
    /// </summary>
    public static void ClearMaxStep()
    {
        _maxStep = 0;
    }

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("Step", ref ID);
        xml.ParseStr("Name", ref Name);
        xml.ParseInt("LingLi", ref LingLi);
        xml.ParseInt("JinBi", ref JinBi);
        xml.ParseInt("ZuanShi", ref ZuanShi);
        xml.ParseInt("RandomItem", ref RandomItem);
        xml.ParseStr("JinBiShuXing", ref JinBiShuXing);
        xml.ParseStr("ZuanShiShuXing", ref ZuanShiShuXing);

        // Steps 1, 2 and 5 read in any order leave _maxStep at 5.
        if(_maxStep<ID)
            _maxStep = ID;
    }

    public static GodheadRefiningVO GetDataByID(int id)
    {
        return ConfigVO<GodheadRefiningVO>.Instance.GetData(id);
    }

    public static DictionaryView<int, GodheadRefiningVO>.Enumerator GetEnumrator()
    {
        return ConfigVO<GodheadRefiningVO>.Instance.GetData().GetEnumerator();
    }
}
