using ProtoBuf;
using Server.Data;
using AldaRix.Common;


/// <summary>
/// 副本目标
/// </summary>
public class FubenMubiaoVO : TableVO
{
    public int FuBenID;

    /// <summary>
    /// 副本目标ID
    /// </summary>
    public int MuBiaoID;

    /// <summary>
    /// 副本名称
    /// </summary>
    public string Name;

    /// <summary>
    /// MuBiaoPoint is kept as a raw string. Any splitting into values happens elsewhere.
    /// </summary>
    public string MuBiaoPoint;
    /// <summary>
    /// 副本参数
    /// </summary>
    public string MuBiaoCanShu;

    /// <summary>
    /// 类型
    /// </summary>
    public string Type1;

    /// <summary>
    /// 成功条件
    /// </summary>
    public string Target1;

    /// <summary>
    /// 类型
    /// </summary>
    public string Type2;

    /// <summary>
    /// 成功条件
    /// </summary>
    public string Target2;

    /// <summary>
    /// 类型
    /// </summary>
    public string Type3;

    /// <summary>
    /// 成功条件
    /// </summary>
    public string Target3;

    public FubenMubiaoVO()
    {

    }

    /// <summary>
    /// Attribute names must match the XML exactly, so renaming a field here does not rename the
    /// column it reads.
    /// </summary>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("FuBenID", ref FuBenID);

        xml.ParseStr("Name", ref Name);
        xml.ParseInt("MuBiaoID", ref MuBiaoID);
        xml.ParseStr("MuBiaoCanShu", ref MuBiaoCanShu);
        xml.ParseStr("MuBiaoPoint", ref MuBiaoPoint);
        xml.ParseStr("Type1", ref Type1);
        xml.ParseStr("Target1", ref Target1);

        xml.ParseStr("Type2", ref Type2);
        xml.ParseStr("Target2", ref Target2);

        xml.ParseStr("Type3", ref Type3);
        xml.ParseStr("Target3", ref Target3);
    }
}
