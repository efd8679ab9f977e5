using AldaRix.Common;
using Mellalia.Contract;

/// <summary>
/// 寶石鑲嵌畫面內容
/// </summary>
public class QiangHuaVO : TableVO
{
    /// <summary>
    /// 聯動類型
    /// </summary>
    public string QiangHua;

    /// <summary>
    /// 由節點初始化
    /// </summary>
    /// <param name="xml">節點信息</param>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("QiangHua", ref QiangHua);
    }
}
