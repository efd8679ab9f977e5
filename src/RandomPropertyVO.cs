using AldaRix.Common;
using Mellalia.Contract;
using ProtoBuf;

/// <summary>
/// 随机装备属性库配置VO
/// </summary>
public class RandomPropertyVO : TableVO
{
    /// <summary>
    /// 属性条ID
    /// </summary>
    public string Name;
    /// <summary>
    /// 属性库
    /// </summary>
    public string Property;
    /// <summary>
    /// 随机属性条品质1
    /// </summary>
    public int Quality1;
    /// <summary>
    /// 最大值
    /// </summary>
    public string RamdomNum1;
    /// <summary>
    /// 开出几率
    /// </summary>
    public int Probablity1;
    /// <summary>
    ///  随机属性条品质2
    /// </summary>
    public int Quality2;
    /// <summary>
    /// 最大值
    /// </summary>
    public string RamdomNum2;
    /// <summary>
    /// 开出几率
    /// </summary>
    public int Probablity2;
    /// <summary>
    /// 随机属性条品质3
    /// </summary>
    public int Quality3;
    /// <summary>
    /// 最大值
    /// </summary>
    public string RamdomNum3;
    /// <summary>
    /// 开出几率
    /// </summary>
    public int Probablity3;
    /// <summary>
    /// 随机属性条品质4
    /// </summary>
    public int Quality4;

    /// <summary>
    /// 增加相应的战力值
    /// </summary>
    public double Zhanli;

    /// <summary>
    /// 由节点初始化
    /// </summary>
    /// <param name="xml">节点信息</param>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // Only ID, Quality1, Property and Zhanli load here; every other field keeps its default.
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("Quality1", ref Quality1);
        xml.ParseStr("Property", ref Property);
        xml.ParseDouble("Zhanli", ref Zhanli);
    }    
}
