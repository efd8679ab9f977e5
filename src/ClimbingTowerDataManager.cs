/*
 * Tracks per-role climbing-tower records, converts fuben IDs into floor numbers, and defines the
 * in-copy tower info panel that subclasses bind to one tower type. The server's begin-info message
 * reaches SceneBegin, which sets the battle state and a countdown in seconds. Update turns frame
 * time into one UpdateOneSec call per second, and when the countdown runs out the stored time-over
 * callback runs OnEnterPataNext, which enters the next map or leaves the tower. SceneEnd switches
 * to EndFight and shows the pass panel with the rewards that SetData prepared earlier. Open
 * publishes the static Instance and Close clears it together with the countdown state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine.Logic;

/// <summary>
/// 爬塔活动公共管理器
/// </summary>
public class ClimbingTowerDataManager {
    /// <summary>
    /// 爬塔层数中boss点的步幅
    /// </summary>
    public static readonly int BOSS_LEVEL_STEP = 5;

    /// <summary>
    /// 根据类型获取塔数据
    /// </summary>
    public static Server.Data.ClimbingTowerData GetClimbingTowerDataByType(int towerType) {
        // Reads the role's tower list from global data and returns the first non-null entry of the
        // given type; it returns null when there is no role, when the list is null or empty, or
        // when no entry matches.
        Server.Data.RoleData roleData = AldaRix.GameEngine.Logic.Global.Data.roleData;
        if(roleData == null) return null;
        List<Server.Data.ClimbingTowerData> climbingTowerList = roleData.ClimbingTowerList;
        if(climbingTowerList == null || climbingTowerList.Count <= 0) return null;
        for(int i = 0; i < climbingTowerList.Count; i++) {
            if(climbingTowerList[i] != null && climbingTowerList[i].type == towerType) {
                return climbingTowerList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 更新塔数据
    /// </summary>
    public static void UpdateClimbingTowerDataByType(int towerType, Server.Data.ClimbingTowerData newTowerData) {
        // Replaces rather than merges: the first entry of the same type is removed and the new
        // object is appended at the end, so list order changes but later lookups by type find the
        // new data. A null newTowerData is ignored, and a missing list is created and attached to
        // the role first.
        Server.Data.RoleData roleData = AldaRix.GameEngine.Logic.Global.Data.roleData;
        if(roleData == null || newTowerData == null) return;
        List<Server.Data.ClimbingTowerData> climbingTowerList = roleData.ClimbingTowerList;
        if(climbingTowerList == null) {
            climbingTowerList = new List<Server.Data.ClimbingTowerData>();
            roleData.ClimbingTowerList = climbingTowerList;
        }
        for(int i = 0; i < climbingTowerList.Count; i++) {
            if(climbingTowerList[i] != null && climbingTowerList[i].type == towerType) {
                climbingTowerList.RemoveAt(i);
                break;
            }
        }
        climbingTowerList.Add(newTowerData);
    }
    /// <summary>
    /// 根据类型获取券组队类型
    /// </summary>
    public static ActivityTeamType GetActivityTeamTypeByType(int towerType) {
        // Any tower type other than the two known values falls back to ShengTianTa.
        switch(towerType) {
            case (int)ProtoCsmap.ClimingTowerType.CLIMING_TOWER_NORMAL:
                return ActivityTeamType.ShengTianTa;
            case (int)ProtoCsmap.ClimingTowerType.CLIMING_TOWER_FORCE:
                return ActivityTeamType.ZhuShenShengLian;
            default:
                return ActivityTeamType.ShengTianTa;
        }
    }

    /// <summary>
    /// 获取跨服通天塔对应的名称
    /// </summary>
    /// <param name="goodsType">跨服通天塔类型</param>
    public static string GetClimbTowerName(AldaRix.GameEngine.Logic.MsgWithGoodsType goodsType) {
        // Goods types other than the two tower kinds return an empty string.
        switch(goodsType) {
            case AldaRix.GameEngine.Logic.MsgWithGoodsType.ClimbingTower:
                return Localization.Get("STR_SHENGTIANTA258");
            case AldaRix.GameEngine.Logic.MsgWithGoodsType.KuaFuBabelTower:
                return Localization.Get("STR_BABIETA286");
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// 根据副本得到层数
    /// </summary>
    public static int GetStepByID(int fubenID) {
        // The floor is the last four digits of the ID plus one, so ID 12004 gives floor 5 and ID
        // 12000 gives floor 1.
        return (fubenID % 10000) + 1;
    }
    
    /// <summary>
    /// 根据副本判断是否是boss点
    /// </summary>
    public static bool IsBossStep(int fubenID) {
        int step = GetStepByID(fubenID);
        // With a step of 5, floors 5, 10, 15 and so on are boss floors, so ID 12004 gives floor 5
        // and true. The step > 0 test rejects negative IDs, whose remainder stays negative (-3
        // gives floor -2).
        return step > 0 && step % BOSS_LEVEL_STEP == 0;
    }

    /// <summary>
    /// 获取塔数据VO
    /// </summary>
    public static ClimbingTowerVO GetClimbingTowerVOByType(int towerType) {
        return ClimbingTowerVO.GetDataByType(towerType);
    }

    /// <summary>
    /// 获取最小副本id
    /// </summary>
    public static int GetClimbingTowerFuBenIDMinByType(int towerType) {
        // Returns 0 when no tower config exists for the type, so both MinFuBenId and MaxFuBenId
        // then read 0.
        ClimbingTowerVO towerVO = ClimbingTowerVO.GetDataByType(towerType);
        if(towerVO == null) return 0;
        return towerVO.FuBenIDMin;
    }
    
    /// <summary>
    /// 获取最大副本id
    /// </summary>
    public static int GetClimbingTowerFuBenIDMaxByType(int towerType) {
        ClimbingTowerVO towerVO = ClimbingTowerVO.GetDataByType(towerType);
        if(towerVO == null) return 0;
        return towerVO.FuBenIDMax;
    }

}
/// <summary>
/// 塔操作结果
/// </summary>
public static class TowerErrorCodes {
    /// <summary>
    /// 成功
    /// </summary>
    public static readonly int Success = 0;

    /// <summary>
    /// 爬塔类型无效
    /// </summary>
    public static readonly int TypeInValid = -1;

    /// <summary>
    /// 层数未通关
    /// </summary>
    public static readonly int NotPassFloor = -2;

    /// <summary>
    /// 金币不足
    /// </summary>
    public static readonly int GoldNotEnough = -3;
    /// <summary>
    /// 扫荡次数不足
    /// </summary>
    public static readonly int SweepTimes = -4;

    /// <summary>
    /// 其他错误
    /// </summary>
    public static readonly int SweepOtherErrors = -5;

    /// <summary>
    /// 功能尚未开启
    /// </summary>
    public static readonly int FunctionNotOpen = -6;
    /// <summary>
    /// 道具不足
    /// </summary>
    public static readonly int GoodsNotEnough = -7;
    /// <summary>
    /// 扫荡卷已经过期
    /// </summary>
    public static readonly int SweepTokenError = -8;
}
/// <summary>
/// 爬塔对应塔层数界面
/// </summary>
public abstract class ClimbingTowerInfoBaseLogic:  AldaRix.UIEngine.SelroRel {

    /// <summary>
    /// These are child object names looked up in the loaded prefab by InitializeComponent, so
    /// renaming a prefab node needs the matching constant changed.
    /// </summary>
    protected const string n_Btn_Leave = "Btn_Leave";
    protected const string n_CloseButton = "CloseButton";
    protected const string n_ExpSp = "ExpSp";
    protected const string n_MoneySp = "MoneySp";
    protected const string n_TitleLb = "TitleLb";
    protected const string n_ContentLb1 = "ContentLb1";
    protected const string n_LblTimeTic = "LblTimeTic";
    protected const string n_LblState = "LblState";
    protected const string n_Lbl_InfoNext = "Lbl_InfoNext";
    protected const string n_Lbl_InfoExp = "Lbl_InfoExp";
    protected const string n_Lbl_InfoMoney = "Lbl_InfoMoney";
    protected const string n_Lbl_AwardExp = "Lbl_AwardExp";
    protected const string n_Lbl_AwardMoney = "Lbl_AwardMoney";
    protected const string n_Lbl_InfoExpNext = "Lbl_InfoExpNext";
    protected const string n_Lbl_InfoMoneyNext = "Lbl_InfoMoneyNext";
    protected const string n_LableTimeValue = "LableTimeValue";
    protected const string n_LableJinRuValue = "LableJinRuValue";
    protected const string n_TimePanel = "TimePanel";
    protected const string n_GridAward = "GridAward";
    protected const string n_InfoPanel = "InfoPanel";
    protected const string n_NextTarget = "NextTarget";
    protected const string n_PassPanel = "PassPanel";
    protected const string n_NoPassPanel = "NoPassPanel";
    protected const string n_NextGoodImg1 = "NextGoodImg1";
    protected const string n_NextGoodImg2 = "NextGoodImg2";
    protected const string n_CurGoodImg1 = "CurGoodImg1";
    protected const string n_CurGoodImg2 = "CurGoodImg2";
    protected const string n_GoodsIconLeft = "GoodsIconLeft";
    protected const string n_GoodsIconRight = "GoodsIconRight";
    /// <summary>
    /// Fuben ID of the floor on display; it stays -1 until SetData or SceneEnd assigns it.
    /// </summary>
    protected int m_FubenID = -1;
    /// <summary>
    /// 离开按钮
    /// </summary>
    protected TMButton m_Btn_Leave;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    protected TMButton m_CloseButton;
    /// <summary>
    /// 经验奖励图标
    /// </summary>
    protected UISprite m_ExpSp;
    /// <summary>
    /// 金币奖励图标
    /// </summary>
    protected UISprite m_MoneySp;
    /// <summary>
    /// 标题lable
    /// </summary>
    protected UILabel m_TitleLb;
    protected UILabel m_ContentLb1;
    /// <summary>
    /// 倒计时lable
    /// </summary>
    protected UILabel m_LblTimeTic;
    /// <summary>
    /// 状态lable
    /// </summary>
    protected UILabel m_LblState;
    /// <summary>
    /// 下一层爬塔奖励
    /// </summary>
    protected UILabel m_Lbl_InfoNext;
    /// <summary>
    /// 经验奖励的值
    /// </summary>
    protected UILabel m_Lbl_InfoExp;
    /// <summary>
    /// 金币奖励的值
    /// </summary>
    protected UILabel m_Lbl_InfoMoney;
    /// <summary>
    /// 下一层的经验奖励
    /// </summary>
    protected UILabel m_Lbl_InfoExpNext;
    /// <summary>
    /// 下一层金坊奖励
    /// </summary>
    protected UILabel m_Lbl_InfoMoneyNext;

    /// <summary>
    /// Shows the clear time on the pass panel; both SceneBegin and SceneEnd set it.
    /// </summary>
    protected UILabel m_LableTimeValue;
    /// <summary>
    /// Shows the countdown to the next floor or to automatic exit; UpdateOneSec refreshes it while
    /// the pass panel is active.
    /// </summary>
    protected UILabel m_LableJinRuValue;
    /// <summary>
    /// 经验奖励数
    /// </summary>
    protected UILabel m_Lbl_AwardExp;
    /// <summary>
    /// 金币奖励数
    /// </summary>
    protected UILabel m_Lbl_AwardMoney;
    /// <summary>
    /// Grid whose child GoodIcon components are cached in child order into m_AwardIcon.
    /// </summary>
    protected UIGrid m_GridAward;
    /// <summary>
    /// 时间
    /// </summary>
    protected GameObject m_TimePanel;
    /// <summary>
    /// 副本信息
    /// </summary>
    protected GameObject m_InfoPanel;
    /// <summary>
    /// 下一层
    /// </summary>
    protected GameObject m_NextTarget;
    /// <summary>
    /// 通过结算界面
    /// </summary>
    protected GameObject m_PassPanel;
    /// <summary>
    /// Shown only while the battle state is before EndFight and the info panel is expanded.
    /// </summary>
    protected GameObject m_NoPassPanel;
    /// <summary>
    /// 下一层奖励物品图标
    /// </summary>
    protected ShowNetImage m_NextGoodImg1;
    /// <summary>
    /// 下一层奖励物品图标
    /// </summary>
    protected ShowNetImage m_NextGoodImg2;
    /// <summary>
    /// 本层奖励物品图标
    /// </summary>
    protected ShowNetImage m_CurGoodImg1;
    /// <summary>
    /// 本层奖励物品图标
    /// </summary>
    protected ShowNetImage m_CurGoodImg2;
    /// <summary>
    /// Parents for the next-target goods icons created in SetData.
    /// </summary>
    protected GameObject m_GoodsIconLeft;
    protected GameObject m_GoodsIconRight;

    /// <summary>
    /// 获取塔副本列表
    /// </summary>
    protected AldaRix.Common.ListView<FuBenVO> m_AllVoList;
    /// <summary>
    /// Seconds accumulator for Update; it keeps the remainder beyond each whole second.
    /// </summary>
    protected float m_TimeDelta;
    /// <summary>
    /// Update only ticks while this is true, and StartCount sets it.
    /// </summary>
    protected bool m_CountTime;
    /// <summary>
    /// UpdateOneSec runs this once when the countdown reaches zero and then clears it, so it fires
    /// a single time.
    /// </summary>
    protected EventDelegate.Callback m_TimeOverCallBack;
    /// <summary>
    /// True when the current map is at or past MaxFuBenId; it switches the pass-panel text from
    /// next floor to automatic exit.
    /// </summary>
    protected bool _isLastLevel;
    /// <summary>
    /// 金币奖励
    /// </summary>
    protected int AwardJinBi;
    /// <summary>
    /// 经验奖励
    /// </summary>
    protected int AwardJingYan;

    /// <summary>
    /// Open sets this and Close clears it, so Instance is null whenever no tower info panel is
    /// open.
    /// </summary>
    private static ClimbingTowerInfoBaseLogic _instance;
    /// <summary>
    /// 单例
    /// </summary>
    public static ClimbingTowerInfoBaseLogic Instance
    {
        get { return ClimbingTowerInfoBaseLogic._instance; }
    }

    /// <summary>
    /// Invoked by OnEnterPataNext just before leaving the tower when no next floor is in range.
    /// </summary>
    public System.Action OnPassEndCallBack;

    /// <summary>
    /// 物品图标
    /// </summary>
    protected AldaRix.Common.ListView<GoodIcon> m_AwardIcon = new AldaRix.Common.ListView<GoodIcon>();
    /// <summary>
    /// 奖励物品
    /// </summary>
    protected List<Server.Data.GoodsData> m_AwardGoods = new List<Server.Data.GoodsData>();

    /// <summary>
    /// 结算时是否提示背包已满
    /// </summary>
    protected bool EnterFuBenHintBagIsFull = true;
    /// <summary>
    /// Tracks whether the info panel is expanded; the close button toggles it and the CurrentState
    /// setter reads it.
    /// </summary>
    protected bool IsShowInfo = true;
    protected ClimbingTowerInfoBaseLogic() {
    }
    /// <summary>
    /// 获取塔类型
    /// </summary>
    /// <returns></returns>
    public abstract int CurrentTowerType();

    private AldaRix.GameFramework.Logic.SceneUIClasses m_SceneCode = AldaRix.GameFramework.Logic.SceneUIClasses.PaTa;
    /// <summary>
    /// Remaining seconds of the visible countdown, decremented by UpdateOneSec.
    /// </summary>
    protected int CurrentTimes;
    protected AldaRix.GameEngine.Logic.BattleStates m_CurrentState;
    public abstract string GetUIPrefabName();

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel() {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    /// <summary>
    /// 注册网络通信处理函数: the copy's begin info (its start and end) reaches SceneBegin.
    /// </summary>
    protected override void RegisterSocketEvent() {
        base.RegisterSocketEvent();
        // Fields 2 and 3 of the begin-info message are parsed as 64-bit start and end times and
        // passed to SceneBegin.
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_FUBENBEGININFO, e => SceneBegin(AldaRix.GameEngine.Logic.Global.SafeConvertToInt64(e.fields[2]), AldaRix.GameEngine.Logic.Global.SafeConvertToInt64(e.fields[3])));
    }

    public override void Open() {
        // An already open panel is closed first, which resets its state and coroutines, so
        // reopening starts from a fresh countdown.
        if (this.isOpen()) this.Close();
        base.Open();
        this.LoadUIByPath(this.GetUIPrefabName());
        this.OpenForm();
        // Instance is published only after the form is opened.
        _instance = this;
    }

    protected override void OnUILoadFinish(bool bSuccess) {
    }

    public override void Close() {
        // Clearing the callback and the countdown means no pending next-floor or exit step fires
        // after close. The state is reset through the property, so the no-pass panel is updated as
        // well.
        _instance = null;
        this.CurrentTimes = 0;
        this.CurrentState = AldaRix.GameEngine.Logic.BattleStates.NoBattle;
        this.m_TimeOverCallBack = null;
        this.m_AllVoList = null;

        // Stops any coroutines still running on the panel before the base close.
        if(this.aTmUIPanel != null) this.aTmUIPanel.StopAllCoroutines();
        base.Close();
    }

    /// <summary>
    /// A failed load closes the panel at once. Otherwise it caches every named child and wires the
    /// buttons: Leave asks for confirmation while the state is before EndFight, then runs the leave
    /// NPC script and closes. The arrow button collapses or expands the info panel and moves the
    /// arrow. It then starts the one-second tick with an immediate refresh, loads the FuBenVO list
    /// for the tower's ID range that IsHavePataNextIndex searches, and hides and caches every
    /// award-grid slot in child order so SceneEnd can fill them by index.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess) {

        if(!bSuccess) {
            this.Close();
            return;
        }
        this.m_Btn_Leave = this.GetTMButton(ClimbingTowerInfoBaseLogic.n_Btn_Leave);
        this.m_CloseButton = this.GetTMButton(ClimbingTowerInfoBaseLogic.n_CloseButton);
        this.m_ExpSp = this.GetSprite(ClimbingTowerInfoBaseLogic.n_ExpSp);
        this.m_MoneySp = this.GetSprite(ClimbingTowerInfoBaseLogic.n_MoneySp);
        this.m_TitleLb = this.GetLabel(ClimbingTowerInfoBaseLogic.n_TitleLb);
        this.m_ContentLb1 = this.GetLabel(ClimbingTowerInfoBaseLogic.n_ContentLb1);
        this.m_LblTimeTic = this.GetLabel(ClimbingTowerInfoBaseLogic.n_LblTimeTic);
        this.m_LblState = this.GetLabel(ClimbingTowerInfoBaseLogic.n_LblState);
        this.m_Lbl_InfoNext = this.GetLabel(ClimbingTowerInfoBaseLogic.n_Lbl_InfoNext);
        this.m_Lbl_InfoExp = this.GetLabel(ClimbingTowerInfoBaseLogic.n_Lbl_InfoExp);
        this.m_Lbl_InfoMoney = this.GetLabel(ClimbingTowerInfoBaseLogic.n_Lbl_InfoMoney);
        this.m_Lbl_InfoExpNext = this.GetLabel(ClimbingTowerInfoBaseLogic.n_Lbl_InfoExpNext);
        this.m_Lbl_InfoMoneyNext = this.GetLabel(ClimbingTowerInfoBaseLogic.n_Lbl_InfoMoneyNext);
        this.m_LableTimeValue = this.GetLabel(ClimbingTowerInfoBaseLogic.n_LableTimeValue);
        this.m_LableJinRuValue = this.GetLabel(ClimbingTowerInfoBaseLogic.n_LableJinRuValue);
        this.m_Lbl_AwardExp = this.GetLabel(ClimbingTowerInfoBaseLogic.n_Lbl_AwardExp);
        this.m_Lbl_AwardMoney = this.GetLabel(ClimbingTowerInfoBaseLogic.n_Lbl_AwardMoney);
        this.m_GridAward = this.GetGrid(ClimbingTowerInfoBaseLogic.n_GridAward);
        this.m_TimePanel = this.GetGameObject(ClimbingTowerInfoBaseLogic.n_TimePanel);
        this.m_InfoPanel = this.GetGameObject(ClimbingTowerInfoBaseLogic.n_InfoPanel);
        this.m_NextTarget = this.GetGameObject(ClimbingTowerInfoBaseLogic.n_NextTarget);
        this.m_PassPanel = this.GetGameObject(ClimbingTowerInfoBaseLogic.n_PassPanel);
        this.m_NoPassPanel = this.GetGameObject(ClimbingTowerInfoBaseLogic.n_NoPassPanel);
        this.m_NextGoodImg1 = this.GetNetImage(ClimbingTowerInfoBaseLogic.n_NextGoodImg1);
        this.m_NextGoodImg2 = this.GetNetImage(ClimbingTowerInfoBaseLogic.n_NextGoodImg2);
        this.m_CurGoodImg1 = this.GetNetImage(ClimbingTowerInfoBaseLogic.n_CurGoodImg1);
        this.m_CurGoodImg2 = this.GetNetImage(ClimbingTowerInfoBaseLogic.n_CurGoodImg2);
        this.m_GoodsIconLeft = this.GetGameObject(ClimbingTowerInfoBaseLogic.n_GoodsIconLeft);
        this.m_GoodsIconRight = this.GetGameObject(ClimbingTowerInfoBaseLogic.n_GoodsIconRight);

        this.m_Btn_Leave.MouseLeftButtonUp = (GameObject s) => {
            if(this.CurrentState <AldaRix.GameEngine.Logic.BattleStates.EndFight) {
                TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"), (GameObject sv) => {
                    AldaRix.GameEngine.Network.GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                    this.Close();
                }, null, string.Empty, string.Empty, true, -1, null, null, true);
            }else{
                AldaRix.GameEngine.Network.GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                this.Close();
            }
        };

        this.CurrentTimes = 0;
        this.CurrentState = AldaRix.GameEngine.Logic.BattleStates.NoBattle;
        this.StartCount(true);

        this.m_CloseButton.MouseLeftButtonUp = (GameObject s) => {
            if(this.IsShowInfo) {
                m_InfoPanel.SetActive(false);
                m_CloseButton.transform.localPosition = new Vector3(0f, -16f, 0f);
                m_CloseButton.transform.localRotation = new Quaternion(0f, 180f, 0f, 0f);
                this.IsShowInfo = !this.IsShowInfo;
            } else {
                m_InfoPanel.SetActive(true);
                m_CloseButton.transform.localPosition = new Vector3(240f, -16f, 0f);
                m_CloseButton.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
                this.IsShowInfo = !this.IsShowInfo;
            }
        };
        this.IsShowInfo = m_InfoPanel.activeSelf;

        //副本id范围
        this.m_AllVoList = FuBenVO.GetFuBenVOLstByID(this.MinFuBenId, this.MaxFuBenId);

        int count = this.m_GridAward.transform.childCount;
        for(int i = 0; i < count; i++) {
            Transform childTran = this.m_GridAward.transform.GetChild(i);
            childTran.gameObject.SetActive(false);
            //缓存物品控件
            this.m_AwardIcon.Add(childTran.GetComponent<GoodIcon>());
        }
    }

    public override void OnLevelLoaded() {
        base.OnLevelLoaded();
    }
    /// <summary>
    /// Adds frame time and, once more than a second has built up, calls UpdateOneSec and subtracts
    /// one second. For example, deltas of 0.6 and 0.5 sum to 1.1, which gives one tick with 0.1
    /// carried over. At most one tick happens per frame.
    /// </summary>
    public override void Update(float deltaTime) {
        base.Update(deltaTime);
        if (this.m_CountTime) {
            this.m_TimeDelta += deltaTime;
            if (this.m_TimeDelta > 1f) {
                this.UpdateOneSec();
                this.m_TimeDelta -= 1f;
            }
        }
    }
    /// <summary>
    /// Turns ticking on and resets the accumulator; by default it also refreshes at once instead of
    /// waiting a full second.
    /// </summary>
    private void StartCount(bool updateImmediately = true) {
        this.m_CountTime = true;
        this.m_TimeDelta = 0f;
        if (updateImmediately) this.UpdateOneSec();
    }
    /// <summary>
    /// 获取或设置当前战斗状态
    /// </summary>
    protected AldaRix.GameEngine.Logic.BattleStates CurrentState {
        get {
            return this.m_CurrentState;
        }
        set {
            // Acts only on a real change. It shows the no-pass panel while the state is before
            // EndFight and info is expanded, sets the state label, and on EndFight restarts the
            // countdown at 5 seconds.
            if(this.m_CurrentState != value) {
                this.m_CurrentState = value;
                if(this.m_NoPassPanel != null) this.m_NoPassPanel.SetActive(value < AldaRix.GameEngine.Logic.BattleStates.EndFight && this.IsShowInfo);
                if (value == AldaRix.GameEngine.Logic.BattleStates.StartFight) {
                    if(this.m_LblState != null) this.m_LblState.text = Localization.Get("STR_ZHANDOUDAOJISHI5504");
                }else if (value == AldaRix.GameEngine.Logic.BattleStates.EndFight) {
                    if(this.m_LblState != null) this.m_LblState.text = Localization.Get("STR_JINRUXIACENGSHIJIAN115");
                    this.CurrentTimes = 5;
                }
            }
        }
    }
    /// <summary>
    /// 场景UI类型
    /// </summary>
    public AldaRix.GameFramework.Logic.SceneUIClasses SceneCode {
        get { return this.m_SceneCode; }
    }
    /// <summary>
    /// 获取剩余时间毫秒
    /// </summary>
    private long GetLeftTime(int mapCode, long startTime) {
        // Remaining milliseconds equal the map's limit in minutes times 60000, minus the time
        // since start. With a 10-minute limit and 120000 ms elapsed, this returns 480000.
        long localTime = AldaRix.GameEngine.Logic.Global.GetCorrectLocalTime();
        FubenMapVO mapData = FubenMapVO.GetFuBenMapElement(mapCode, -1);
        long maxTimeMillion = mapData.MaxTime * 60 * 1000;
        return maxTimeMillion - (localTime - startTime);
    }

    public void SceneBegin(long startTime, long endTime) {
        // The begin info is ignored while the role's map code is -1.
        int mapCode = AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode;
        if(mapCode == -1) return;
        // An end time of 0 or less means the fight is still running; a positive end time means the
        // floor was already cleared.
        AldaRix.GameEngine.Logic.BattleStates nextState = endTime <= 0 ? AldaRix.GameEngine.Logic.BattleStates.StartFight : AldaRix.GameEngine.Logic.BattleStates.EndFight;
        this.CurrentState = nextState;
        if(nextState == AldaRix.GameEngine.Logic.BattleStates.StartFight) {
            long leftTime = this.GetLeftTime(mapCode, startTime);
            this.m_LblState.text = Localization.Get("STR_LIKAISHIJIAN301");
            // The countdown shows whole seconds left, so 480000 ms becomes 480.
            this.CurrentTimes = (int)(leftTime / 1000);
        }else if (nextState == AldaRix.GameEngine.Logic.BattleStates.EndFight) {
            this.m_LblState.text = Localization.Get("STR_LIKAISHIJIAN301");
            // After a clear, a 5-second countdown enters the next floor through the time-over
            // callback.
            this.CurrentTimes = 5;
            this.m_TimeOverCallBack = () => {
                this.OnEnterPataNext();
            };
            // The difference between end and start, in milliseconds, is shown as seconds used.
            this.m_LableTimeValue.text = AldaRix.GameEngine.Logic.Global.GetTimeStrBySecEx((endTime - startTime) / 1000f);
        }
        // The tick label repeats the state text followed by a colour tag and the formatted
        // seconds, the same format UpdateOneSec uses.
        this.m_LblTimeTic.text = this.m_LblState.text + "[7ae47a]" + UIHelper.FormatSecs1(this.CurrentTimes);
    }
    /// <summary>
    /// Takes the server's clearance data. It shows the m_AwardGoods list and reports the AwardJinBi
    /// and AwardJingYan values, all of which SetData filled beforehand.
    /// </summary>
    public virtual void SceneEnd(Server.Data.FuBenTongGuanData fuBenPassData) {
        this.m_FubenID = fuBenPassData.FuBenID;
        int fuBenID = fuBenPassData.FuBenID;
        int mapCode = fuBenPassData.MapCode;
        int awardZhanGong = fuBenPassData.AwardZhanGong;
        int awardRate = fuBenPassData.AwardRate;
        if(fuBenPassData.AwardExp > 0) {
            AldaRix.GameFramework.Logic.Super.HintMainText(Server.Tools.StringUtil.substitute(Localization.Get("STR_JINGYAN4432"), "+", fuBenPassData.AwardExp), 0, MainHintLogic.HintIconType.Goods);
        }

        // Moving to EndFight restarts the countdown at 5 seconds, and the callback advances a
        // floor when it runs out.
        this.CurrentState = AldaRix.GameEngine.Logic.BattleStates.EndFight;
        this.m_TimeOverCallBack = () => {
            this.OnEnterPataNext();
        };

        this.m_LableTimeValue.text = AldaRix.GameEngine.Logic.Global.GetTimeStrBySecEx((float)fuBenPassData.UsedSecs);
        this.m_InfoPanel.SetActive(false);
        this.m_PassPanel.SetActive(true);
        // Each award good goes into the cached grid slot of the same index.
        if(this.m_AwardGoods != null && this.m_AwardGoods.Count > 0) {
            this.m_GridAward.gameObject.SetActive(true);
            for(int i = 0; i < this.m_AwardGoods.Count; i++) {
                this.m_AwardIcon[i].gameObject.SetActive(true);
                this.m_AwardIcon[i].goodsData = this.m_AwardGoods[i];
            }
        }
        // Reports the floor's gold and exp as recorded by SetData.
        AldaRix.GameEngine.Network.DataStatistics.g_GetMoney2 = this.AwardJinBi;
        AldaRix.GameEngine.Network.DataStatistics.g_GetExp = this.AwardJingYan;
    }
    /// <summary>
    /// 点击了下一层
    /// </summary>
    protected virtual void OnEnterPataNext(int clickState = -1) {
        // The next floor's map is the current map code plus one, and it is checked against the
        // fuben ID bounds, so map codes and fuben IDs share one consecutive range.
        int mapCode = AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode;
        mapCode++;
        if(mapCode>= this.MinFuBenId && mapCode <= this.MaxFuBenId) {
            FuBenVO fuBenData = ConfigVO<FuBenVO>.Instance.GetData(mapCode);
            if (fuBenData != null) {
                // A floor can be entered only when AvalidLevel returns 0; otherwise a level hint
                // is shown and any guide is told that the player leaves the map.
                bool meetConditions = 0 == UIHelper.AvalidLevel(fuBenData.MinLevel, fuBenData.MaxLevel, fuBenData.MinZhuanSheng, fuBenData.MaxZhuanSheng);
                if (!meetConditions) {
                    AldaRix.GameFramework.Logic.Super.HintMainText(string.Format(Localization.Get("STR_XUYAODADAOHOUCAI302"), AldaRix.GameEngine.Logic.Global.SetLevel(fuBenData.MinLevel)), 0, MainHintLogic.HintIconType.Goods);
                    if(UserHelpManager.Instance!=null) UserHelpManager.Instance.OnGuideLeaveMap();
                } else {
                    AldaRix.GameEngine.Network.GameInstance.Game.SpriteEnterFuBen(mapCode, this.EnterFuBenHintBagIsFull);
                }
            }
        } else {
            // With no next floor in range, it runs the pass-end callback, leaves through the NPC
            // script and closes the panel.
            if(OnPassEndCallBack != null) {
                OnPassEndCallBack();
            }
            AldaRix.GameEngine.Network.GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            this.Close();
        }
        // The copy settlement window is closed in all outcomes.
        TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, false, false, true, true);
    }
    protected void SetInfoTitle(string title) {
        this.m_TitleLb.text = title;
    }
    /// <summary>
    /// Shows the rewards and the next boss target. The rewards come from the map config of the
    /// role's current map code, not from fubenID.
    /// </summary>
    public virtual void SetData(int fubenID) {
        m_FubenID = fubenID;
        this.SetInfoTitle(SettingMapVOLogic.GetMapNameByCode(fubenID, false));

        FubenMapVO VO = ConfigVO<FubenMapVO>.Instance.GetData(AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode);
        // Cleared first so a non-boss floor leaves no item rewards behind for SceneEnd.
        this.m_AwardGoods.Clear();
        // Boss floors show up to two item rewards (icon plus "x count") in the exp and gold slots
        // and keep the list for SceneEnd. Other floors show first-clear exp and gold and record
        // them in AwardJingYan and AwardJinBi.
        if (ClimbingTowerDataManager.IsBossStep(fubenID)) {
            this.m_ExpSp.gameObject.SetActive(false);
            this.m_MoneySp.gameObject.SetActive(false);
            this.m_Lbl_AwardExp.gameObject.SetActive(false);
            this.m_Lbl_AwardMoney.gameObject.SetActive(false);
            this.m_AwardGoods = UIHelper.ParseRewardGoodsList(VO.FirstGoodsID, 0, int.MaxValue);
            if(this.m_AwardGoods != null) {
                if(this.m_AwardGoods.Count >= 1) {
                    this.m_CurGoodImg1.gameObject.SetActive(true);
                    this.m_CurGoodImg1.ReleaseImage(false);
                    this.m_CurGoodImg1.ShowImage(GoodsManager.GetGoodsIconName(this.m_AwardGoods[0].GoodsID));
                    this.m_Lbl_InfoExp.text = string.Format("x{0}", this.m_AwardGoods[0].GCount);
                } else {
                    this.m_Lbl_InfoExp.text = string.Empty;
                    this.m_CurGoodImg1.gameObject.SetActive(false);
                }
                if (this.m_AwardGoods.Count >= 2) {
                    this.m_CurGoodImg2.gameObject.SetActive(true);
                    this.m_CurGoodImg2.ReleaseImage(false);
                    this.m_CurGoodImg2.ShowImage(GoodsManager.GetGoodsIconName(this.m_AwardGoods[1].GoodsID));
                    this.m_Lbl_InfoMoney.text = string.Format("x{0}", this.m_AwardGoods[1].GCount);
                } else {
                    this.m_Lbl_InfoMoney.text = string.Empty;
                    this.m_CurGoodImg2.gameObject.SetActive(false);
                }
            }
        } else {
            this.m_CurGoodImg1.gameObject.SetActive(false);
            this.m_CurGoodImg2.gameObject.SetActive(false);
            this.m_ExpSp.gameObject.SetActive(true);
            this.m_MoneySp.gameObject.SetActive(true);
            this.m_Lbl_InfoExp.text = string.Format("x{0}", VO.FirstExp);
            this.m_Lbl_InfoExp.gameObject.SetActive(VO.FirstExp > 0);
            this.m_Lbl_InfoMoney.text = string.Format("x{0}", VO.FirstGold);
            this.m_Lbl_InfoMoney.gameObject.SetActive(VO.FirstGold > 0);
            this.m_Lbl_AwardExp.gameObject.SetActive(VO.FirstExp > 0);
            this.m_Lbl_AwardMoney.gameObject.SetActive(VO.FirstGold > 0);

            this.m_Lbl_AwardExp.text = string.Format("x{0}", VO.FirstExp);
            this.m_Lbl_AwardMoney.text = string.Format("x{0}", VO.FirstGold);

            this.AwardJinBi = VO.FirstGold;
            this.AwardJingYan = VO.FirstExp;
        }
        int mapCode = AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode;
        int step = ClimbingTowerDataManager.GetStepByID(mapCode);
        // The next boss floor is found by rounding down to the step and adding one step. Floor 7
        // gives 7 - 2 + 5 = 10, and floor 10 gives 15, the following boss.
        var nextStep = step - step % ClimbingTowerDataManager.BOSS_LEVEL_STEP + ClimbingTowerDataManager.BOSS_LEVEL_STEP;
        var minId = ClimbingTowerDataManager.GetStepByID(this.MinFuBenId);
        var maxId = ClimbingTowerDataManager.GetStepByID(this.MaxFuBenId);
        this._isLastLevel = mapCode >= MaxFuBenId;
        // The next-target panel appears only when that boss floor lies inside the tower's floor
        // range.
        if(nextStep >= minId && nextStep <= maxId) {
            this.m_NextTarget.SetActive(true);
            this.m_Lbl_InfoNext.text = string.Format(Localization.Get("STR_TONGGUANCENGKEHUODE5508"), nextStep);
            //下一层奖励物品
            int nextFinishMapCode = 0;
            // Finds the map code of the next boss floor. Map 12004 (floor 5) gives 12004 + 5 =
            // 12009 (floor 10), and map 12006 (floor 7) gives 12005 + 5 - 1 = 12009 as well.
            if((mapCode + 1) % ClimbingTowerDataManager.BOSS_LEVEL_STEP == 0) {
                nextFinishMapCode = mapCode + ClimbingTowerDataManager.BOSS_LEVEL_STEP;
            } else {
                nextFinishMapCode = (mapCode / ClimbingTowerDataManager.BOSS_LEVEL_STEP) * ClimbingTowerDataManager.BOSS_LEVEL_STEP + ClimbingTowerDataManager.BOSS_LEVEL_STEP - 1;
            }
            //容错处理
            FubenMapVO nextFinishVO = ConfigVO<FubenMapVO>.Instance.GetData(nextFinishMapCode);
            // Falls back to the current map when no config exists for that boss map.
            if(nextFinishVO == null) {
                nextFinishMapCode = mapCode;
                nextFinishVO = ConfigVO<FubenMapVO>.Instance.GetData(nextFinishMapCode);
            }
            //下一层奖励物品
            List<Server.Data.GoodsData> goodsList = UIHelper.ParseRewardGoodsList(nextFinishVO.FirstGoodsID, 0, int.MaxValue);
            // Only the first two goods are shown; when one is missing, the matching next-reward
            // label is hidden.
            if(goodsList != null) {
                if(goodsList.Count >= 1) {
                    this.m_GoodsIconLeft.SetActive(true);
                    GoodsIcon goodsItemLeft = GetGoodsIcon(goodsList[0]);
                    goodsItemLeft.SetIconParent(this.m_GoodsIconLeft.transform);
                } else {
                    this.m_Lbl_InfoExpNext.gameObject.SetActive(false);
                }
                if(goodsList.Count >= 2) {
                    this.m_GoodsIconRight.SetActive(true);
                    GoodsIcon goodsItemRight = GetGoodsIcon(goodsList[1]);
                    goodsItemRight.SetIconParent(this.m_GoodsIconRight.transform);
                } else {
                    this.m_Lbl_InfoMoneyNext.gameObject.SetActive(false);
                }
            }
        }else {
            this.m_NextTarget.SetActive(false);
        }
    }
    /// <summary>
    /// 副本id范围
    /// </summary>
    public virtual int MinFuBenId {
        // Both bounds come from the tower config of CurrentTowerType and read 0 when that config
        // is missing.
        get { return ClimbingTowerDataManager.GetClimbingTowerFuBenIDMinByType(CurrentTowerType());
        }
    }
    /// <summary>
    /// 副本id范围
    /// </summary>
    public virtual int MaxFuBenId {
        get {
            return ClimbingTowerDataManager.GetClimbingTowerFuBenIDMaxByType(CurrentTowerType());
        }
    }
    /// <summary>
    /// 是否可以进入下一层：resultCode 0可进入，1已是最后一层，2条件不满足
    /// </summary>
    public bool IsHavePataNextIndex(out int resultCode) {
        // Returns code 2 before InitializeComponent has loaded the floor list, or after Close has
        // cleared it.
        if(this.m_AllVoList == null) {
            resultCode = 2;
            return false;
        }
        int mapCode = AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode;
        mapCode++;
        //找到下层地图序列
        FuBenVO aData = null;
        // If the next map is not in the list, the level and rebirth requirements stay 0, so only
        // the range check decides.
        for(int i=0;i< this.m_AllVoList.Count; i++) {
            if(this.m_AllVoList[i].MapCode == mapCode) {
                aData = this.m_AllVoList[i];
            }
        }
        int minZhuanSheng =0;
        int minLevel = 0;
        if(aData != null) {
            minZhuanSheng = aData.MinZhuanSheng;
            minLevel = aData.MinLevel;
        }
        // For example, level 80 against a next floor that needs level 100 gives 2; meeting the
        // requirement gives 0 inside the range and 1 outside it.
        if(AldaRix.GameEngine.Logic.Global.Data.roleData.ChangeLifeCount >= minZhuanSheng && AldaRix.GameEngine.Logic.Global.Data.roleData.Level >= minLevel) {
            if(mapCode>=this.MinFuBenId && mapCode <= this.MaxFuBenId) {
                resultCode = 0;
                return true;
            }else {
                resultCode = 1;
                return false;
            }
        }else {
            resultCode = 2;
            return false;
        }
    }
    /// <summary>
    /// Decrements and redraws while seconds remain; on the first tick after reaching zero it runs
    /// the time-over callback once. Starting from 5, the ticks show 4, 3, 2, 1 and 0, and the
    /// callback runs on the sixth tick.
    /// </summary>
    protected virtual void UpdateOneSec() {
        if(this.CurrentTimes > 0) {
            this.CurrentTimes--;
            this.m_LblTimeTic.text = this.m_LblState.text + "[7ae47a]" + UIHelper.FormatSecs1(this.CurrentTimes);
            // The next-floor text only updates while the pass panel and its label are visible.
            if (this.m_PassPanel.activeSelf && this.m_LableJinRuValue.isActiveAndEnabled) {
                this.m_LableJinRuValue.text = "[8dacc8]" + (!this._isLastLevel ? Localization.Get("STR_JINRUXIACENGSHIJIAN115") : Localization.Get("STR_YITONGGUANZIDONGTUI5509")) + "[-]" + UIHelper.FormatSecs(this.CurrentTimes);
            }
        } else if (this.m_TimeOverCallBack != null) {
            this.m_TimeOverCallBack();
            this.m_TimeOverCallBack = null;
        }
    }
}
/// <summary>
/// Binds the info panel to the normal tower type and to its own window and prefab.
/// </summary>
public class ShengTianTaInfoUILogic : ClimbingTowerInfoBaseLogic {
    public ShengTianTaInfoUILogic(){}
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType() {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_ShengTianTaInfo;
    }

    public override string GetUIPrefabName() {
        return UIConst.UI_ShengTianTA_INFO_PATH;
    }

    public override int CurrentTowerType() {
        return (int)ProtoCsmap.ClimingTowerType.CLIMING_TOWER_NORMAL;
    }

    /// <summary>
    /// Asks the server for the copy's begin info before wiring the panel; the reply reaches
    /// SceneBegin through the observer registered in RegisterSocketEvent.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess) {
        AldaRix.GameEngine.Network.GameInstance.Game.SpriteGetFuBenBeginInfo();
        base.InitializeComponent(bSuccess);
    }
}
