using AldaRix.Common;
using Mellalia.Contract;
/// <summary>
/// 配置参数
/// </summary>
public class RedBagParamVO : TableVO
{
    /// <summary>
    /// 参数
    /// </summary>
    public int Params;

    /// <summary>
    /// 备注
    /// </summary>
    public string Remarks;

    /// <summary>
    /// 由节点初始化
    /// </summary>
    /// <param name="xml">节点信息</param>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // Keyed by MoneyType, so there is one parameter per money type.
        xml.ParseInt("MoneyType", ref ID);
        xml.ParseInt("Params", ref Params);
        xml.ParseStr("Remarks", ref Remarks);
    }
}
