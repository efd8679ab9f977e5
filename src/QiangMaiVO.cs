using AldaRix.Common;
using Mellalia.Contract;
/// <summary>
/// 搶麥配置VO
/// </summary>
public class QiangMaiVO : TableVO
{
    /// <summary>
    /// 麥克風消耗
    /// </summary>
    public string NeedGoods;

    /// <summary>
    /// 發言次數（單位：分鍾）
    /// </summary>
    public int Times;

    /// <summary>
    /// 需要等级
    /// </summary>
    public int NeedLv;

    /// <summary>
    /// 最大人数
    /// </summary>
    public int MaxPlayer;

    /// <summary>
    /// 搶麥間距
    /// </summary>
    public int QiangMaiJianGe;

    /// <summary>
    /// 搶麥Tips
    /// </summary>
    public string Tips;

    /// <summary>
    /// 由节点初始化
    /// </summary>
    /// <param name="xml">节点信息</param>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // The base class reads the shared fields, ID included, before the fields below.
        base.CopyFrom(xml);
        xml.ParseStr("NeedGoods", ref NeedGoods);             
        xml.ParseInt("Times", ref Times);             
        xml.ParseInt("NeedLv", ref NeedLv);             
        xml.ParseInt("MaxPlayer", ref MaxPlayer);             
        xml.ParseInt("QiangMaiJianGe", ref QiangMaiJianGe);             
        xml.ParseStr("Tips", ref Tips);             
    }

    public static QiangMaiVO GetDataByID(int id)
    {
        return ConfigVO<QiangMaiVO>.Instance.GetData(id);
    }

}
