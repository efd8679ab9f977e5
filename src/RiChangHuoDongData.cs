using UnityEngine;

/// <summary>
/// Plain mutable record with no checks, so whoever fills it must keep MinLevel at or below MaxLevel
/// and the Allow flags matching the limits.
/// </summary>
public class RiChangHuoDongData
{
    /// <summary>
    /// 等级分组
    /// </summary>
    public string Level = null;

    /// <summary>
    /// 奖励物品名称
    /// </summary>
    public string ItemName = null;

    #region 2014年4月2日

    /// <summary>
    /// 副本ID
    /// </summary>
    public int CopyID;

    /// <summary>
    /// Starts empty, unlike Level, ItemName, GoodsIDs and ImageStrings, which start null, so
    /// readers must handle both cases.
    /// </summary>
    public string CopyType = string.Empty;

    /// <summary>
    /// 页签ID
    /// </summary>
    public int TabID;
    /// <summary>
    /// These are properties rather than fields, so reflection that looks only at fields will not
    /// see them.
    /// </summary>
    public int MyTopTime { get; set; }
    public string TopName { get; set; }
    public int TopTime { get; set; }
    public int MinSaoDangTime { get; set; }
    public bool SaoDangAllow { get; set; }
    /// <summary>
    /// 经验秘境的类别
    /// </summary>
    public int FuBenType { get; set; }

    /// <summary>
    /// 经验秘境是否可以进入
    /// </summary>
    public bool isCanEnter = true;

    #endregion

    /// <summary>
    /// 地图ID
    /// </summary>
    public int MapCode;

    /// <summary>
    /// 副本展示类型
    /// </summary>
    public int DisplayID;

    /// <summary>
    /// 进入的等级最小限制
    /// </summary>
    public int MinLevel;

    /// <summary>
    /// 进入的等级最大限制
    /// </summary>
    public int MaxLevel;

    /// <summary>
    /// 进入的转生最小限制
    /// </summary>
    public int MinZhuanSheng;

    /// <summary>
    /// 进入的转生最大限制
    /// </summary>
    public int MaxZhuanSheng;

    /// <summary>
    /// 进入次数的限制
    /// </summary>
    public int MaxEnterNum;

    /// <summary>
    /// 消耗的物品Key
    /// </summary>
    public int EnterGoods;

    /// <summary>
    /// 消耗物品的数量
    /// </summary>
    public int GoodsNumber;

    /// <summary>
    /// 要消耗绑定元宝的数量  如果有
    /// </summary>
    public int NeedYuanBao;

    /// <summary>
    /// 副本开始的时间
    /// </summary>
    public string BeginTimes;

    /// <summary>
    /// 副本开始的时间
    /// </summary>
    public int BeginTime;

    /// <summary>
    /// 准备时间
    /// </summary>
    public int PrepareTime;

    /// <summary>
    /// BeginTimes and BeginTime are separate members and nothing here keeps them in step.
    /// </summary>
    public int DuringTime;

    /// <summary>
    /// 需要的钻石个数
    /// </summary>
    public int EnterNeedZuanShi;

    /// <summary>
    /// 每分钟追加的钻石个数
    /// </summary>
    public int NeedZuanShiPerMin;

    /// <summary>
    /// 副本得到的物品ID列表
    /// </summary>
    public string GoodsIDs;

    /// <summary>
    /// 进入副本的次数
    /// </summary>
    public int EnterNum;

    /// <summary>
    /// 角色战力
    /// </summary>
    public int ZhanLi;

    /// <summary>
    /// 完成副本次数
    /// </summary>
    public int FinishNum;

    /// <summary>
    /// 等级限制是否允许
    /// </summary>
    public bool LevelAllow;

    /// <summary>
    /// 次数限制是否允许
    /// </summary>
    public bool NumberAllow;

    /// <summary>
    /// 战力限制是否允许
    /// </summary>   
    public bool ZhanLiAllow;

    /// <summary>
    /// Starts false like the other bool flags, whereas isCanEnter starts true.
    /// </summary>
    public bool isUnlocked;

    public string RewardGoods;

    /// <summary>
    /// 副本进入说明信息
    /// </summary>
    public string RewardExplains = string.Empty;


    /// <summary>
    /// 声望物品奖励
    /// </summary>
    public string AwardGoodsList = string.Empty;

    public string ImageStrings;

}
