using System;

using Mellalia.Xml;
using AldaRix.Common;
using AldaRix.GameEngine.Common;

using UnityEngine;

/// <summary>
/// Guild level table. The constants are feature codes searched for in GongNengKaiFang.
/// </summary>
public class ZhanMengJiBieVO : TableVO
{
    public const int KaoHuo             = 0;
    public const int DaTi               = 1;
    public const int ChuanGong          = 2;
    public const int ZhanMengRiChang    = 3;
    public const int LingTuZhan         = 4;
    public const int CanFenHong         = 5;
    public const int LuoLanChengZhan    = 6;
    public const int DeclarWar          = 9;
    public const int BeLeague           = 10;
    public const int ZhanMengSkill      = 11;

    /// <summary>
    /// 等级
    /// </summary>
    public int PartialId;
    /// <summary>
    /// 升级材料
    /// </summary>
    public string ShengJiCaiLiao;
    /// <summary>
    /// 升级资金
    /// </summary>
    public int ShengJiZiJin;
    /// <summary>
    /// 增加战盟生命
    /// </summary>
    public int LifeV;
    /// <summary>
    /// 增加战盟攻击力
    /// </summary>
    public int AddAttack;
    /// <summary>
    /// 增加战盟防御力
    /// </summary>
    public int AddDefense;
    /// <summary>
    /// 增加战盟命中值
    /// </summary>
    public int HitV;
    /// <summary>
    /// 增加战盟闪避值
    /// </summary>
    public int Dodge;
    /// <summary>
    /// 每日资金上限
    /// </summary>
    public int DayZiJinLimit; 
    /// <summary>
    /// 战盟技能
    /// </summary>
    public int Skill;
    /// <summary>
    /// 战盟基金上限
    /// </summary>
    public int JiJinShangXian;
    /// <summary>
    /// 日维护
    /// </summary>
    public int DayWeiHu;   
    /// <summary>
    /// 解锁功能
    /// </summary>
    public string GongNengKaiFang;  
    /// <summary>
    /// 战盟分红
    /// </summary>
    public int FenHong;    
    /// <summary>
    ///护法 
    /// </summary>
    public int FuMengZhuNum;
    /// <summary>
    /// 内政官
    /// </summary>
    public int NeiZhengGuanNum;  
    /// <summary>
    /// 人数上限
    /// </summary>
    public int RenShuShangXian;  
    /// <summary>
    /// 战盟商店物品
    /// </summary>
    public int ShangDianWuPin; 

    /// <summary>
    /// Does not call base.CopyFrom, so ID is read here directly.
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        xml.ParseInt("PartialId", ref PartialId);
        xml.ParseStr("ShengJiCaiLiao", ref ShengJiCaiLiao);
        xml.ParseInt("ShengJiZiJin", ref ShengJiZiJin);
        xml.ParseInt("LifeV", ref LifeV);
        xml.ParseInt("AddAttack", ref AddAttack);
        xml.ParseInt("AddDefense", ref AddDefense);
        xml.ParseInt("HitV", ref HitV);
        xml.ParseInt("Dodge", ref Dodge);
        xml.ParseInt("DayZiJinLimit", ref DayZiJinLimit);
        xml.ParseInt("Skill", ref Skill);
        xml.ParseInt("JiJinShangXian", ref JiJinShangXian);
        xml.ParseInt("DayWeiHu", ref DayWeiHu);
        xml.ParseStr("GongNengKaiFang", ref GongNengKaiFang);
        xml.ParseInt("FenHong", ref FenHong);
        xml.ParseInt("FuMengZhuNum", ref FuMengZhuNum);
        xml.ParseInt("NeiZhengGuanNum", ref NeiZhengGuanNum);
        xml.ParseInt("RenShuShangXian", ref RenShuShangXian);
        xml.ParseInt("ShangDianWuPin", ref ShangDianWuPin);
    }

    /// <summary>
    /// 检测战盟是否有足够权限
    /// </summary>
    /// <param name="zhanMengLv">战盟等级</param>
    /// <param name="quanXian">检测的权限</param>
    public static bool HaveZhanMengQuanXian(int zhanMengLv, int quanXian)
    {
        ZhanMengJiBieVO vo = ConfigVO<ZhanMengJiBieVO>.Instance.GetData(zhanMengLv);
        if (vo == null)
        {
            return false;

        }
        // Matches the code only as a whole number within the text, so code 1 does not match "10" or "11".
        if (ContainsCode(vo.GongNengKaiFang, quanXian))
        {
            return true;
        }
        return false;
    }

    private static bool ContainsCode(string list, int code)
    {
        int[] codes = ConvertExt.String2IntArray(list);
        return codes != null && Array.IndexOf(codes, code) >= 0;
    }

    /// <summary>
    /// 获取开放等级
    /// </summary>
    public static int GetOpenLevel(int quanXian)
    {
        DictionaryView<int, ZhanMengJiBieVO> dic = ConfigVO<ZhanMengJiBieVO>.Instance.GetData();
        int openLevel = 1;
        for (openLevel = 1; openLevel <= dic.Count; openLevel++)
        {
            var vo = ConfigVO<ZhanMengJiBieVO>.Instance.GetData(openLevel);
            if (ContainsCode(vo.GongNengKaiFang, quanXian))
            {
                break;
            }
        }
        return openLevel;
    }
}
