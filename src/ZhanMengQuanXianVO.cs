using Mellalia.Xml;
using AldaRix.GameEngine.Common;

using UnityEngine;


/// <summary>
/// One row per guild post. Each int field is a flag or value for one action that the post may
/// perform.
/// </summary>
public class ZhanMengQuanXianVO : TableVO
{
    /// <summary>
    /// 职位
    /// </summary>
    public string ZhiWei;
    /// <summary>
    /// 战盟分红
    /// </summary>
    public int FenHong;
    /// <summary>
    /// 发布宣言
    /// </summary>
    public int XuanYan;
    /// <summary>
    /// 解散/接受福利
    /// </summary>
    public int GongXian;
    /// <summary>
    /// 管理资金
    /// </summary>
    public int JiJin;
    /// <summary>
    /// 踢人
    /// </summary>
    public int TiRen;
    /// <summary>
    /// 处理入盟申请
    /// </summary>
    public int ShenQing;
    /// <summary>
    /// 退出战盟
    /// </summary>
    public int BaoMing;
    /// <summary>
    /// 战盟升级
    /// </summary>
    public int ShengJi;
    /// <summary>
    /// 群邮件
    /// </summary>
    public int QunYouJian;
    /// <summary>
    /// 发布招贤令
    /// </summary>
    public int FaZhaoMu;
    /// <summary>
    /// 查看战盟禁地
    /// </summary>
    public int GongZi;

    /// <summary>
    /// ID is read directly, without base.CopyFrom.
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseStr("ZhiWei", ref ZhiWei);
        xml.ParseInt("FenHong", ref FenHong);
        xml.ParseInt("XuanYan", ref XuanYan);
        xml.ParseInt("GongXian", ref GongXian);
        xml.ParseInt("JiJin", ref JiJin);
        xml.ParseInt("TiRen", ref TiRen);
        xml.ParseInt("ShenQing", ref ShenQing);
        xml.ParseInt("BaoMing", ref BaoMing);
        xml.ParseInt("ShengJi", ref ShengJi);
        xml.ParseInt("QunYouJian", ref QunYouJian);
        xml.ParseInt("FaZhaoMu", ref FaZhaoMu);
        xml.ParseInt("GongZi", ref GongZi);
    }

}
