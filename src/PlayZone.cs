/*
 * Holds one lazily created PlayZone instance and several helpers that read the shared Global.Data
 * role state. There is a stall check that can block a map change, a routine that raycasts a grid
 * of screen points to collect ground offsets around the leader, an F1 handler that opens the
 * test-code window or steps through its pages, and a one-key sale request for every bag item. The
 * rest is named numeric codes: activity page and item indexes, and the results of team, challenge,
 * refining, upgrade, welfare, shield, wing and card operations. Compare these by value, because
 * several sets have gaps or are not declared in numeric order.
 */
#region Using
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Server.Data;
using AldaRix.UIEngine;
using Server.Tools;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Network;
using AldaRix.Tools;

using UnityEngine.SceneManagement;

using AldaRix.GameEngine.Logic;
using AldaRix.Drawing;

#endregion

using GameEngine = AldaRix.GameEngine;

public partial class PlayZone : BasePlayZone
{
    /// <summary>
    /// Created on the first GetInstance call and then reused. Nothing in this class clears it.
    /// </summary>
    private static PlayZone m_Instance;

    /// <summary>
    /// Set while a window plays a delayed show over the play zone.
    /// </summary>
    public static bool dealy = false;

    /// <summary>
    /// Every caller gets the same object. The first call builds it with new, without locking.
    /// </summary>
    public static PlayZone GetInstance()
    {
        if (null == m_Instance)
        {
            m_Instance = new PlayZone();
        }
        return m_Instance;
    }

    /// <summary>
    /// Gives null when Global.Data is null, otherwise whatever GameScene holds, which may itself be
    /// null.
    /// </summary>
    public GameEngine.Scene.GScene scene
    {
        get { return null == Global.Data ? null : Global.Data.GameScene; }
    }

    /// <summary>
    /// 如果正在摆摊那么不能传送跳地图
    /// </summary>
    public bool BaiTanState()
    {
        // True only when Global.Data and roleData both exist and StallName is neither null nor
        // empty. A missing role therefore counts as not stalling.
        return null != Global.Data && null != Global.Data.roleData && !string.IsNullOrEmpty(Global.Data.roleData.StallName);
    }

    /// <summary>
    /// True when the map change is blocked here (the leader runs a stall), so the caller stops.
    /// </summary>
    public static bool OnPreChangeMap(int mapCode = -1, int type = 0)
    {
        // Both parameters are ignored, so the answer depends only on the stall state. For example,
        // a leader with a stall name gets true for any mapCode and type.
        return GetInstance().BaiTanState();
    }

    /// <summary>
    /// 计算视野区域
    /// </summary>
    private void CalcViewRegion()
    {
        // Leader coordinates are truncated to int. The screen-space y axis is later compared
        // against the hit's world z, so the offsets lie on the ground's x/z plane.
        int tt = (int)LeaderInfo.LeaderPos.x;
        int cc = (int)LeaderInfo.LeaderPos.y;
        List<Point> vrlist = new List<Point>();

        Camera CurCamera = GameEngine.Logic.Global.MainCamera;
        if (null != CurCamera)
        {
            // Samples every 30 pixels in both directions. A 1920x1080 screen gives 64 columns
            // times 36 rows, which is 2304 rays per call.
            for (int i = 0; i < Screen.width; i = i + 30)
            {
                for (int j = 0; j < Screen.height; j = j + 30)
                {
                    Ray ray = CurCamera.ScreenPointToRay(new Vector3(i, j, 0));
                    RaycastHit hit;
                    // Screen points whose ray hits no collider add nothing, so the sky or empty
                    // areas leave gaps in the list.
                    if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                    {
                        // Offsets are relative to the leader and truncated toward zero. For
                        // example, a hit at x 105.7 with the leader at 100 gives 5.
                        int x = (int)hit.point.x - tt;
                        int y = (int)hit.point.z - cc;
                        Point p = new Point(x, y);
                        // List.Contains is a linear scan, so de-duplication cost grows with the
                        // square of the number of distinct points. The first occurrence wins.
                        if (!vrlist.Contains(p))
                        {
                            vrlist.Add(p);
                        }
                    }
                }
            }

            // Orders points by Manhattan distance from the leader, nearest first. For example,
            // (3,-1) with a sum of 4 comes before (0,5) with a sum of 5. Ties keep no guaranteed
            // order.
            vrlist.Sort((x, y) =>
            {
                return Mathf.Abs(x.X) + Mathf.Abs(x.Y) - Mathf.Abs(y.X) - Mathf.Abs(y.Y);
            });

            // Each point becomes text such as "{2,-3}," because the doubled braces in the format
            // string are literal braces.
            StringBuilder sb = new StringBuilder();
            foreach (var p in vrlist)
            {
                sb.AppendFormat("{{{0},{1}}},", p.X, p.Y);
            }
        }
    }

    #region ======= NewF1 呼出GM页面 =======

    private void NewF1()
    {
        // Copies the last tooltip goods id into the test data as a string before the window is
        // opened or paged.
        TestGUIData.GoodsID = GGoodTips.LastGoodsID.ToString();


        TestCodeUILogic TestCodeUI = GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_F1_TestCode) as TestCodeUILogic;

        // When the window is already open, F1 advances a page instead of reopening it.
        if (TestCodeUI != null && TestCodeUI.isOpen())
        {
            TestCodeUI.m_IntPage++;
                TestCodeUI.NowPosition();
            // Once the page index reaches the button count the window closes. For example, with 3
            // buttons, pressing on page 2 moves to 3 and closes, and the next F1 opens it again
            // through the call below. NowPosition has already run with the new index by this
            // point.
            if (TestCodeUI.m_IntPage>=TestCodeUI.m_ListBtns.Count)
            {
                TestCodeUI.Close();
                return;
            }
            return;
        }
        // Reached when the window instance is missing or closed.
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_F1_TestCode, true);
    }

    #endregion


    /// <summary>
    /// PutOn is 0 and PutOff is 1. None sits at -1 so that it stays apart from both.
    /// </summary>
    enum TitleHandleType { None = -1, PutOn, PutOff }

    /// <summary>
    /// 世界公告加帮贡操作类型
    /// </summary>
    public enum AddBangGongTypes
    {
        /// <summary>
        /// No explicit values are given, so members count up from None = 0 to KaoHuo = 15 in
        /// declaration order. Inserting a member shifts every later value.
        /// </summary>
        None,
        BGGold,                    //帮贡铜钱
        BGGoods,                   //帮贡道具
        BGBOSS,                    //帮贡BOSS
        BGBOSS_UI,                 //帮贡BOSS UI
        BG_QGY,                    //帮贡抢功勋
        BG_ChengZhan,              //帮贡城战
        BGDiamond,                 //帮贡砖石
        ZhiHuan,                   //帮贡职环
        GoodsCaiJiTask,            //帮贡职环采集任务
        BangHuiTask,               //帮贡公会任务
        KaoHuoDrink,               //帮贡烤火喝酒
        MagicAction,               //帮贡魔能攻城
        ChuanGong,                 //帮贡传功
        DaTi,                      //帮贡答题
        KaoHuo                     //帮贡烤火
    }

    #region 一键出售装备

    /// <summary>
    /// 一键处理装备
    /// </summary>
    private void OneKeyDestoryGoods()
    {
        // Joins every bag item id with commas. For example, ids 5, 9 and 12 give "5,9,12", while
        // an empty bag gives an empty string and both requests below are still sent. Global.Data
        // and roleData are not null-checked here.
        string strGoodsIDList = string.Empty;
        foreach (var goodsData in Global.Data.roleData.GoodsDataList)
        {
            if ( strGoodsIDList.Length > 0 )
            {
                strGoodsIDList += ",";
            }
            strGoodsIDList += goodsData.Id;
        }

        // The same id list goes out twice, first with a leading argument of 2 and then 1. Only
        // that first argument differs between the two calls.
        GameEngine.Network.GameInstance.Game.SpriteOneKeyQuickSaleOut(2, strGoodsIDList, 1);
        GameEngine.Network.GameInstance.Game.SpriteOneKeyQuickSaleOut(1, strGoodsIDList, 1);
    }

    #endregion

    #region 活动分页

    /// <summary>
    /// 活动界面分页
    /// </summary>
    public enum ActivityPart_enum
    {
        /// <summary>
        /// Explicit values 0 to 3 follow the declaration order of the activity pages.
        /// </summary>
        RiChangHuoDong = 0,
        PKHuoDong = 1,
        VIPHuoDong = 2,
        HuanYingSiYuan = 3,
    }

    /// <summary>
    /// 日常活动分页
    /// </summary>
    public enum RiChangPart_enum
    {
        /// <summary>
        /// Explicit values 0 to 14. They do not line up with HuoDongItemType, so converting between
        /// the two needs a mapping rather than a cast.
        /// </summary>
        ShiJieBoss = 0,
        WanShouChang = 1,
        KuangDong = 2,
        BianYiBoss = 3,
        YongZheZhiLu = 4,
        DianFengDuiJue = 5,
        HuanJing = 6,
        ShengMoZhanChang = 7,
        ShaBaKeFight = 8,
        JingYingBosss = 9,
        KaoHuo = 10,
        MoNengYaoSai = 11,
        JingJiChang = 12,
        YongZheShiLian = 13,
        TieXueLuJing = 14,
    }

    /// <summary>
    /// 活动项类型
    /// </summary>
    public enum HuoDongItemType
    {
        /// <summary>
        /// Values are grouped by hundreds but are not declared in numeric order: JingYingBoss 105
        /// and MoNengYaoSai 106 appear after the 300 entries, and JingJiChang is 192.
        /// </summary>
        ShiJieBoss = 100,
        BianYiBoss = 101,
        WanShouChang = 102,
        YongZheZhiLu = 103,
        HuanJing = 104,
        JingJiChang = 192,
        DianFengDuiJue = 200,
        KuangDong = 201,
        ShengMoZhanChang = 202,
        ShaBaKe = 203,
        KaoHuo = 204,
        WangZheXiaGu = 205,
        MiWangZhiDi = 300,
        JingYingBoss = 105,
        MoNengYaoSai = 106,
        YongZheShiLian = 301,
        TieXueLuJing = 302,
    }

    #endregion

    #region 副本组队

    /// <summary>
    /// 副本组队错误码
    /// </summary>
    public enum CopyTeamErrorCodes
    {
        /// <summary>
        /// Success is 1 rather than 0, and every failure is negative. There is no -10, so the
        /// values jump from -9 to -11.
        /// </summary>
        ERR_SUCCESS = 1,
        ERR_NO_TEAM = -1,
        ERR_TEAM_IS_DESTORYED = -2,
        ERR_ALLREADY_HAS_TEAM = -3,
        ERR_NOT_TEAM_LEADER = -4,
        ERR_TEAM_IS_FULL = -5,
        ERR_FORCE_LOW = -6,
        ERR_NO_ACCEPTABLE_TEAM = -7,
        ERR_HAS_NORMALTEAM = -8,
        NotInNormalMap = -9,
        ERR_LEAVE_TEAM = -11,
        ERR_KICK_OUT = -12,
        ServerException = -13,
        CenterServerFailed = -14,
        TeamAlreadyStart = -15,
        NotInMyTeam = -16,
        MemeberNotReady = -17,
        KFServerIsBusy = -18,
        EnterNumError = -19,
        AllreadyHasTeam2 = -20,
        RealyKickTeamMembers = -21,
        NeedTaskError = -22,
    }

    #endregion

    #region 挑战请求操作

    /// <summary>
    /// 挑战请求错误时的返回值
    /// 客户端25000-25499
    /// 服务器端25500-25600
    /// </summary>
    public enum Challenge_Error
    {
        /// <summary>
        /// 无错误
        /// </summary>
        Success = 0,
        /// <summary>
        /// 发起请求的玩家挑战功能未开启
        /// </summary>
        GongNengNotOpen_Self = -1,
        /// <summary>
        /// 被挑战的玩家挑战功能未开启
        /// </summary>
        GongNengNotOpen_Other = -2,
        /// <summary>
        /// 玩家离线状态
        /// </summary>
        Offline = -3,
        /// <summary>
        /// 玩家死亡状态
        /// </summary>
        Dead = -4,
        /// <summary>
        /// 玩家战斗状态
        /// </summary>
        Fighting = -5,
        /// <summary>
        /// 玩家交易状态
        /// </summary>
        Exchange = -6,
        /// <summary>
        /// 进入地图时准备离开或玩家已经离线
        /// </summary>
        Enter_Offline = -7,
        /// <summary>
        /// 地图错误
        /// </summary>
        Map_Error = -8,
        /// <summary>
        /// 发出邀请时间间隔错误
        /// </summary>
        Invite_Interval = -9,
        /// <summary>
        /// 玩家等级不满足挑战条件
        /// </summary>
        Level_Diff = -10,
        /// <summary>
        /// 挑战操作被拒绝
        /// </summary>
        Invit_Refuse = -11,
        /// <summary>
        /// 反杀操作被接受
        /// </summary>
        Invit_Agree = -12,
        /// <summary>
        /// 初始化跨服地图出错
        /// </summary>
        KF_InitKFSceneFubenFailed = -13,
        /// <summary>
        /// 跨服服务端错误
        /// </summary>
        KF_SystemError = -14,
        /// <summary>
        /// 参数错误
        /// </summary>
        Params_Error = -15,
        /// <summary>
        /// 对方在副本地图中
        /// </summary>
        In_CopyMap = -16,
        /// <summary>
        /// 己方在副本地图中
        /// </summary>
        Other_CopyMap = -17,
        /// <summary>
        /// 己方死亡
        /// </summary>
        Self_Dead = -18,
        /// <summary>
        /// 己方战斗状态
        /// </summary>
        Self_Fighting = -19,
        /// <summary>
        /// 己方交易状态
        /// </summary>
        Self_Exchange = -20,
        /// <summary>
        /// 己方不在安全区中
        /// </summary>
        Self_NotInSafeRegion = -21,
        /// <summary>
        /// 对方不在安全区中
        /// </summary>
        Other_NotInSafeRegion = -22,
        /// <summary>
        /// 发起操作的玩家状态错误
        /// </summary>
        InviteStateError = -23,
    }

    #endregion 挑战请求操作

    #region 装备精炼

    /// <summary>
    /// 精炼错误码
    /// </summary>
    public enum Refining_Error
    {
        /// <summary>
        /// 00 is simply 0. The failures run contiguously from -1 to -13.
        /// </summary>
        Success = 00,
        Params_Error = -1,
        GongNengOpen_Error = -2,
        Refining_Type_Error = -3,
        GoodsData_Error = -4,
        GoodsData_Categoriy_Error = -5,
        GoodsData_Cannot_Refining_Error = -6,
        GoodsData_RefiningXml_Error = -7,
        All_Attrs_Full = -8,
        Lack_Res = -9,
        Lack_Goods = -10,
        MoneySystemBusy = -11,
        LevelUp_DB_Busy = -12,
        NoSave_Props = -13,
    }

    #endregion 装备精炼

    #region 请求升级斗笠
    /// <summary>
    /// Unlike most sets here, the failures are positive, 1 to 5, with 0 for success.
    /// </summary>
    private enum DouLiUpResult
    {
        Success = 0,//成功

        ErrorParam = 1,// 无此id

        RLValueNotEnough = 2,//人品值不足

        currLevelError = 3,//等级错误

        AlreadyMax = 4,//已满不能升级
        
        NotOpen = 5,//功能未开启
    }
    #endregion -

    #region 戒指升级
    /// <summary>
    /// Success is 0 and the failures are 1 to 9. Unknown = 4 sits between specific reasons, so do
    /// not treat it as a catch-all upper bound.
    /// </summary>
    private enum EKingHolyErrorCode
    {
        Success = 0,//成功

        NotOpen = 1,//功能未开启

        DbError = 2,//数据操作错误

        ConfigError = 3,//配置错误

        Unknown = 4,//未知错误

        LevelIsFull = 5,//等级已满不能升级

        NotMeetChangeLife = 6,//转生次数不满足

        NotMeetLevel = 7,//等级不能满足

        CostGoodsNotEnough = 8,//消耗物品不足

        CantActive = 9,//该部件未激活
    }
    #endregion -

    #region 装备进阶

    /// <summary>
    /// 装备进阶结果
    /// </summary>
    public enum EquipAdvanceResult
    {
        /// <summary>
        /// Success is 1, and the negatives have gaps, for example from -5 to -19 and from -30 to
        /// -100. They are also declared out of numeric order, so match by value only.
        /// </summary>
        NotSameEquip = -100,            // 没有相同的装备

        NotSameQuality = -30,           // 材料的品质和装备品质必须相同

        EquipAwake = -28,               // 装备已经觉醒

        InvalidToken = -27,             // 觉醒装备进阶时材料装备无效                

        NeedGoods = -26,                // 材料不足

        NeedDiamond = -25,              // 钻石不足

        NeedMoney = -24,                // 金钱不足

        JinJieDataNotHave = -23,        // 没有装备进阶的数据

        EquipNotJinJie = -22,           // 装备没有进阶过

        AddNewGoodErro = -19,           //新效果生成失败 (-18为老包中没有18060 , -19为新包中没有18060的定义)

        NotInBag = -4,                  // 发送的装备不在玩家背包中

        HasUsing = -5,                  // 该位置已经有装备了

        HasNotEquip = -1,               // 没有装备

        NotOpen = -2,                   // 功能未开启

        Success = 1,                    // 成功        
    }

    #endregion 装备进阶

    #region *装备强化

    /// <summary>
    /// 装备托管返回值
    /// </summary>
    public enum EquipInsureErrorCode
    {
        /// <summary>
        /// Mixed signs: -1 means a general error, 0 is success, and positive values are specific
        /// failures.
        /// </summary>
        Error = -1,//错误(该物品没有进行托管)
        Success = 0,//成功

        GoodsNone = 1,//物品不存在
        MaxCount = 2,//该装备已经达到了托管次数限制
        ExceedMaxCount = 3,//超过了可托管的最大次数

        YuanBaoNotEnough = 4,//元宝不足
        NotEquip = 5,//该物品不是装备类型，无法托管
        NotInsure = 6,//没有托管该装备
    }

    #endregion *装备强化

    #region 全民福利

    /// <summary>
    /// 领取全民福利活动礼包时返回的错误码
    /// </summary>
    public enum ActivityErrorType
    {
        #region  -- 祝福连续登陆的错误码 --

        /// <summary>
        /// The login-blessing code at -100 is grouped apart from the welfare codes. Those step by
        /// tens from -60 to -10, then -5 and -1, with 0 meaning success.
        /// </summary>
        HEFULOGIN_NOTVIP = -100,  // 领取者不是会员。  

        #endregion

        FATALERROR = -60,        // 未知错误。

        AWARDCFG_ERROR = -50,    // 全民福利物品配置错误。

        AWARDTIME_OUT = -40,     // 超出福利发放的时间。

        NOTCONDITION = -30,      // 未满足领取条件。

        BAG_NOTENOUGH = -20,     // 玩家背包空间不足。

        ALREADY_GETED = -10,     // 玩家已经领取过了礼包。

        MINAWARDCONDIONVALUE = -5,// 动态领取活动中，未达到最近的可领取礼包的条件.

        ACTIVITY_NOTEXIST = -1,  // 不具备领取的活动。

        RECEIVE_SUCCEED = 0,     // 领取成功。
    }

    #endregion


    #region 圣盾升级

    /// <summary>
    /// Implicit values from 0 for success up to 11 for CostZuanShiFailed. Reordering members
    /// changes what each number means.
    /// </summary>
    public enum HolyShieldErrorCode
    {
        HSEC_Success,               //成功
        HSEC_Failed,                //操作失败
        HSEC_SystemOpen,            //系统未开启
        HSEC_GetConfigFailed,       //无升级配置
        HSEC_MaxLevel,              //已经达到最高等级
        HSEC_RequestParamErr,       //请求参数错误
        HSEC_JinBiNotEnough,        //金币不足
        HSEC_CostJinBiFailed,       //消耗金币失败
        HSEC_GoodsNotEnough,        //物品不足
        HSEC_ZuanShiNotEnough,      //钻石不足
        HSEC_CostGoodsFailed,       //消耗物品失败
        HSEC_CostZuanShiFailed      //消耗钻石失败
    }

    #endregion

    #region 翅膀注灵

    /// <summary>
    /// 翅膀注灵错误码
    /// </summary>
    public enum WingZhuLingErrorCode
    {
        /// <summary>
        /// Implicit values 0 to 13. SystemOpen is last at 13, so adding a member before it shifts
        /// its value.
        /// </summary>
        WZLEC_Success,               //成功
        WZLEC_Failed,                //操作失败
        WZLEC_JinBiNotEnough,        //金币不足
        WZLEC_ZuanShiNotEnough,      //钻石不足
        WZLEC_GoodsNotEnough,        //物品不足
        WZLEC_CostJinBiFailed,       //消耗金币失败
        WZLEC_CostZuanShiFailed,     //消耗钻石失败
        WZLEC_CostGoodsFailed,       //消耗物品失败
        WZLEC_RequestParamErr,       //请求参数错误
        WZLEC_ZhuLingTotalMaxValue,  //注灵总上限
        WZLEC_ZhuLingMaxValue,       //属性注灵上限
        WZLEC_ZhuLingCfgError,       //属性注灵配置表错误,或属性没有配置
        WZLEC_ZhuLingCfgErrorByZhuLingVal, //属性注灵配置表错误(没有注灵上限为pZhuLingValue的属性)
        WZLEC_SystemOpen,            //系统未开启
    }

    #endregion

    #region 悦卡系统

    public enum YueKaError
    {
        /// <summary>
        /// Implicit values 0 to 8, with success at 0 and each award-failure reason after it in
        /// declaration order.
        /// </summary>
        YK_Success,                               // 领取成功成功
        YK_CannotAward_HasNotYueKa,               // 领取失败 原因：不具备尊享悦卡
        YK_CannotAward_DayHasPassed,              // 领取失败 原因：礼包领取时间超过两天
        YK_CannotAward_AlreadyAward,              // 领取失败 原因：当天已经领取礼包
        YK_CannotAward_TimeNotReach,              // 领取失败 原因：领取礼包时间还没有到
        YK_CannotAward_BagNotEnough,              // 领取失败 原因：背包空间不足
        YK_CannotAward_ParamInvalid,              // 领取失败 原因：参数无效
        YK_CannotAward_ConfigError,               // 领取失败 原因：配置文件错误
        YK_CannotAward_DBError,                   // 领取失败 原因：持久化错误
    }

    #endregion
}
