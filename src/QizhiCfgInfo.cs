using AldaRix.Common;
using Mellalia.Contract;

/// <summary>
/// 幫派旗幟詳細
/// </summary>
public class QizhiCfgInfo : TableVO
{
    /// <summary>
    /// 使用權限
    /// </summary>
    public string UseAuthority;

    /// <summary>
    /// X坐標
    /// </summary>
    public int PosX;

    /// <summary>
    /// Y坐標
    /// </summary>
    public int PosY;

    /// <summary>
    /// 對應Badage的ID
    /// </summary>
    public int BufferID;

    /// <summary>
    /// 場景編號
    /// </summary>
    public int MapCode;

    /// <summary>
    /// 對應特效
    /// </summary>
    public string TeXiao;

    /// <summary>
    /// 對應怪物列表
    /// </summary>
    public string Monsters;

    /// <summary>
    /// 戰盟圖標
    /// </summary>
    public string ZhanMengIcon;

    /// <summary>
    /// 由節點初始化
    /// </summary>
    /// <param name="xml">節點信息</param>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // Records are keyed by NPCID; a missing NPCID or numeric attribute gives -1 rather than 0.
        ID = xml.GetAttributeInt("NPCID", -1);
        UseAuthority = xml.GetAttributeStr("UseAuthority");
        PosX = xml.GetAttributeInt("PosX", -1);
        PosY = xml.GetAttributeInt("PosY", -1);
        BufferID = xml.GetAttributeInt("BufferID", -1);
        MapCode = xml.GetAttributeInt("MapCode", -1);
        TeXiao = xml.GetAttributeStr("TeXiao");
        Monsters = xml.GetAttributeStr("Monsters");
        ZhanMengIcon = xml.GetAttributeStr("ZhanMengIcon");
    }
}
