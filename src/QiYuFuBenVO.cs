using AldaRix.Common;
using Mellalia.Contract;
using ProtoBuf;

/// <summary>
/// 奇遇副本VO
/// </summary>
public class QiYuFuBenVO : TableVO
{
    /// <summary>
    /// 副本地图编号
    /// </summary>
    public int FuBenID;
    /// <summary>
    /// 对应副本TABID
    /// </summary>
    public int TabID;
    /// <summary>
    /// 副本道具
    /// </summary>
    public int FuBenUse;
    /// <summary>
    /// 需求道具
    /// </summary>
    public int NeedGoods;
    /// <summary>
    /// 可进入次数
    /// </summary>
    public int EnterNumber;
    /// <summary>
    /// 队长可进入次数
    /// </summary>
    public int LeaderEnterNumber;
    /// <summary>
    /// boss的monstersID
    /// </summary>
    public int BossId;
    /// <summary>
    /// 副本描述
    /// </summary>
    public int Scale;
    /// <summary>
    /// 注释
    /// </summary>
    public string Test;

    /// <summary>
    /// 由节点初始化
    /// </summary>
    /// <param name="xml">节点信息</param>
    public override void CopyFrom(Mellalia.Xml.XElement xml)
    {
        // The map number FuBenID becomes the record key, so FuBenID itself is never filled.
        xml.ParseInt("FuBenID", ref ID);
        xml.ParseInt("TabID", ref TabID);
        xml.ParseInt("FuBenUse", ref FuBenUse);
        xml.ParseInt("NeedGoods", ref NeedGoods);
        xml.ParseInt("EnterNumber", ref EnterNumber);
        xml.ParseInt("LeaderEnterNumber", ref LeaderEnterNumber);
        xml.ParseInt("BossId", ref BossId);
        xml.ParseInt("Scale", ref Scale);
        xml.ParseStr("Test", ref Test);
    }

    /// <summary>
    /// Scans for a matching ID and returns null when none matches.
    /// </summary>
    public static QiYuFuBenVO GetQiYuFuBenVO(int id)
    {
        QiYuFuBenVO vo = null;
        DictionaryView<int, QiYuFuBenVO>.Enumerator enumator = ConfigVO<QiYuFuBenVO>.Instance.GetData().GetEnumerator();
        while (enumator.MoveNext())
        {
            if (enumator.Current.Value.ID == id)
            {
                vo = enumator.Current.Value;
                break;
            }
        }

        return vo;
    }
}
