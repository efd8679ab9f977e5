/*
 * Drives the full-screen cross-server castle war panel: it loads the layout, binds its buttons,
 * and shows who holds the castle, the daily reward and a countdown to the battle window. Server
 * replies arrive through public methods: ShowCastleWarUI stores the holder info in serverData and
 * sets the model, labels and reward button, GetDayAwardSuccessBack marks the reward as taken, and
 * RefreshQQPushInfo starts the push cooldown. Update turns frame time into one-second ticks that
 * count down the start, end and hand-in timers kept in fields, and it rewrites the time label and
 * the apply button text. The award popup is redrawn by ShowPanelAward3DModal according to
 * PanelAwardType, which the wing, title and buff buttons set first, and it reads ids from
 * luoLanTitle.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Server.Data;
using AldaRix.Common;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.GameCore;

/// <summary>
/// 跨服沙巴克主界面UI
/// </summary>
public class KuaFuCastleWarUILogic : SelroRel, ShareManager.IQQGroupPushable
{
    #region NGUI逻辑控件实例变量

    //---------------------------------------------------------------
    //note: 声明新的UI逻辑控件实例变量时，需要： 
    //(1)继承n_开头的常量名；
    //(2)声明新变量，统一用m_开头的小写名字，与代码中变量名统一。
    //这样能保证控件名字的稳定性
    //---------------------------------------------------------------

    //声明控件
    protected const string n_CastleWarBtnApply = "CastleWarBtnApply";
    /// <summary>
    /// These strings must match node names in the loaded layout, because InitializeComponent
    /// resolves every m_ control by looking up its n_ name.
    /// </summary>
    protected const string n_BtnShare = "BtnShare";
    protected const string n_CastleWarUIQuestion = "CastleWarUIQuestion";
    protected const string n_CastleWarUIEverydaySprite = "CastleWarUIEverydaySprite";
    protected const string n_CastleWarUIEatSprite = "CastleWarUIEatSprite";
    protected const string n_CastleWarUIMountSprite = "CastleWarUIMountSprite";
    protected const string n_CastleWarUIFashionSprite = "CastleWarUIFashionSprite";
    protected const string n_CastleWarUITime = "CastleWarUITime";
    protected const string n_CastleWarUITimeValue = "CastleWarUITimeValue";
    protected const string n_CastleWarUIRightTitleName = "CastleWarUIRightTitleName";
    protected const string n_CastleWarUIRightTitleTeam = "CastleWarUIRightTitleTeam";
    protected const string n_CastleWarUIRightTitle = "CastleWarUIRightTitle";
    protected const string n_CastleWarUIRightEat = "CastleWarUIRightEat";
    protected const string n_CastleWarUIRightEveryday = "CastleWarUIRightEveryday";
    protected const string n_CastleWarUIRightAward = "CastleWarUIRightAward";
    protected const string n_PanelTip = "PanelTip";
    protected const string n_PanelAward = "PanelAward";
    protected const string n_OutCenterRole3DModal = "OutCenterRole3DModal";
    protected const string n_AwardPanel = "AwardPanel";
    protected const string n_AwardGrid = "AwardGrid";
    protected const string n_CloseBak = "CloseBak";
    protected const string n_LingQu = "LingQu";
    protected const string n_RoleTexture = "RoleTexture";
    protected const string n_CastleWarUIBuffSprite = "CastleWarUIBuffSprite";
    /// <summary>
    /// The names from here through CenterTexture are looked up inside the PanelAward node, and the
    /// three Tip names after them inside PanelTip, so they are resolved relative to those panels
    /// rather than the whole window.
    /// </summary>
    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_UseBtn = "UseBtn";
    protected const string n_Title = "Title";
    protected const string n_Attribute = "Attribute";
    protected const string n_NoLabel = "NoLabel";
    protected const string n_close = "close";
    protected const string n_Center = "Center";
    protected const string n_CenterRole3DModal = "CenterRole3DModal";
    protected const string n_CenterTexture = "CenterTexture";
    protected const string n_TipClose = "TipClose";
    protected const string n_TipBgBack = "TipBgBack";
    protected const string n_TipIcon = "TipIcon";
    protected const string n_AwardTiShi = "AwardTiShi";
    protected const string n_Description_Lbl = "Description_Lbl";
    /// <summary>
    /// The four QQ push names are resolved in InitQQPushComponent, which InitializeComponent calls
    /// near its end.
    /// </summary>
    protected const string n_BtnQQPush = "BtnQQPush";
    protected const string n_CoolDownLb = "CoolDownLb";
    protected const string n_RemindTimesLb = "RemindTimesLb";
    protected const string n_CoolDownObj = "CoolDownObj";

    //声明变量
    protected TMButton m_CastleWarBtnApply;
    protected TMButton m_BtnShare;
    protected TMButton m_CastleWarUIQuestion;
    protected TMButton m_CastleWarUIEverydaySprite;
    protected TMButton m_CastleWarUIEatSprite;
    protected TMButton m_CastleWarUIMountSprite;
    protected TMButton m_CastleWarUIFashionSprite;
    protected UILabel m_CastleWarUITime;
    protected UILabel m_CastleWarUITimeValue;
    protected UILabel m_CastleWarUIRightTitleName;
    protected UILabel m_CastleWarUIRightTitleTeam;
    protected UILabel m_CastleWarUIRightTitle;
    protected UILabel m_CastleWarUIRightEat;
    protected UILabel m_CastleWarUIRightEveryday;
    protected UILabel m_CastleWarUIRightAward;
    protected GameObject m_PanelTip;
    protected GameObject m_PanelAward;
    /// <summary>
    /// Holds the Modal3DShow component of the outer model node; ShowPlayer3DModel loads the castle
    /// holder's first role into it.
    /// </summary>
    protected Modal3DShow m_OutCenterRole3DModal;
    protected GameObject m_AwardPanel;
    /// <summary>
    /// Filled by ShowEverDayAward through AddGoodsAward, which repositions the table after every
    /// icon it adds.
    /// </summary>
    protected UITable m_AwardGrid;
    protected UISprite m_CloseBak;
    /// <summary>
    /// Reward button whose text and enabled state follow serverData.isGetReward in ShowCastleWarUI
    /// and GetDayAwardSuccessBack.
    /// </summary>
    protected TMButton m_LingQu;
    protected UITexture m_RoleTexture;
    protected TMButton m_CastleWarUIBuffSprite;
    protected TMButton m_CloseBtn;
    protected TMButton m_UseBtn;
    protected UILabel m_Title;
    protected UILabel m_Attribute;
    protected UILabel m_NoLabel;
    protected GameObject m_close;
    protected GameObject m_Center;
    /// <summary>
    /// Parent of the popup preview model; OnCloseBtnClick destroys its children, and
    /// ShowPanelAward3DModal caches its Modal3DShow in m_AwardRole3DModal.
    /// </summary>
    protected GameObject m_CenterRole3DModal;
    /// <summary>
    /// Shown in the title and buff views and hidden in the wing view; only the title view sets its
    /// URL.
    /// </summary>
    protected ShowNetImage m_CenterTexture;
    protected TMButton m_TipClose;
    protected UISprite m_TipBgBack;
    protected GameObject m_TipIcon;
    /// <summary>
    /// Red dot toggled by the tip manager callback registered in InitializeComponent, using the
    /// IsActive flag of the pushed data.
    /// </summary>
    protected GameObject m_AwardTiShi;
    protected UILabel m_Description_Lbl;

    #endregion NGUI逻辑控件实例变量

    #region UI私有变量

    /// <summary>
    /// 面板上方的活动状态
    /// </summary>
    private RubiksCubeState ActivityState = RubiksCubeState.None;

    //0福利1称号2增益
    private int PanelAwardType = 0;
    /// <summary>
    /// Filled from the WeekPoints config text split on '|'; each piece is parsed as an integer and
    /// compared with the numeric DayOfWeek, where Sunday is 0, so "3|6" matches Wednesday and
    /// Saturday.
    /// </summary>
    private string[] weekDay;
    private int BattleStartTimeHours;
    private int BattleStartTimeMinutes;
    private bool WhetherBattleDate = false;
    //据当前时间开启时间剩余多少秒
    private int lastOpenTime = 0;
    /// <summary>
    /// Seconds from initialization until the start and end times on a matching weekday. With
    /// TimePoints 20:00, TimeEnd 21:00 and a start at 19:30, the counts are 1800 and 5400. Update
    /// subtracts one per tick, and both stay 0 on other days.
    /// </summary>
    private int lastOverTime = 0;
    /// <summary>
    /// Written through the out parameter of CalculateRubiksCubeTime on each ShowCastleWarUI call
    /// and counted down by Update while the state is HandInBattle.
    /// </summary>
    private int HandInStartTime = 0;
    private int HandInEndTime = 0;

    //称号id，福利领取胸针id，福利领取胸针20%buffId
    private int[] luoLanTitle;
    // 当前占领的服务器信息
    private LuoLanChengZhuInfo serverData;
    //ACTIVITY_TYPE_LUOLAN_CHENGZHAN
    private ActivityAllVO ActivityVO;
    //负责人对应的NPC
    private NPCInfoVO vCommandSignNpc;

    //3dModel
    public Modal3DShow m_AwardRole3DModal;
    /// <summary>
    /// Created in OnRoleLoadCallBack around a loaded body, and destroyed before
    /// ShowPanelAward3DModal builds a new preview.
    /// </summary>
    private OtherRoleSprite fakeSprite;
    private HorseResLoader mHorseLoader;
    /// <summary>
    /// Loader for the latest popup preview; ShowPanelAward3DModal stops and drops the previous one
    /// before it starts the next load.
    /// </summary>
    public RoleResLoader roleResLoader;
    //跨服帮会翅膀
    private ExteriorVO KuaFuWingGoods;
    /// <summary>
    /// Collects frame time for Update. With frames of 0.4 s it reads 0.4, 0.8, then 1.2, which
    /// fires one tick and leaves 0.2. A single 2.5 s frame fires one tick and leaves 1.5, so the
    /// next frame fires another.
    /// </summary>
    float num = 0.0f;
    private bool canUpdate = true;

    #endregion UI私有变量

    #region QQ推送

    protected TMButton m_BtnQQPush;
    protected UILabel m_CoolDownLb;
    protected UILabel m_RemindTimesLb;
    protected GameObject m_CoolDownObj;

    /// <summary>
    /// Separate accumulator for the push cooldown. Unlike num, it is reset to zero on each tick, so
    /// any remainder over one second is dropped.
    /// </summary>
    private float m_QQPushTimeDelta;
    private bool m_QQPushCountting;
    /// <summary>
    /// Set from the server in RefreshQQPushInfo; the cooldown is measured from this time against
    /// the corrected clock.
    /// </summary>
    private DateTime m_LastSendTime;            //记录上次QQ群发送时间

    #endregion

    public KuaFuCastleWarUILogic()
    {

    }

    /// <summary>
    /// UI窗口
    /// </summary>
    /// <returns></returns>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_RubiksCube_CastleWarUI;
    }

    /// <summary>
    /// UI层级
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
    }

    #region UI接口

    public override void Open()
    {
        // Both lookups run on every call, even when the window is already open; the NPC entry
        // supplies the map code for transfers and the name used in the description label.
        ActivityVO = ActivityAllVO.GetDataByTeamType(13010);
        vCommandSignNpc = ConfigVO<NPCInfoVO>.Instance.GetData(RubiksCubeManager.RubiksCubeNpcId);
        m_bIsFullScreenUI = true;
        // A repeated Open on an already open window stops here, so the layout is not loaded a
        // second time.
        if (isOpen())
        {
            return;
        }
        base.Open();
        LoadUIByPath(UIConst.UI_RubiksCube_CastleWarMainUI_PATH);

        OpenForm();
    }

    /// <summary>
    /// Resolves the wing exterior from the first entry of luoLanTitle. WhetherTakeOnWing and the
    /// wing view of ShowPanelAward3DModal read KuaFuWingGoods.GoodsID, so they rely on this having
    /// run first.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        //跨服帮会翅膀
        KuaFuWingGoods = ExteriorVO.GetDataByID(luoLanTitle[0]);
    }

    public override void Close()
    {
        base.Close();
        // Registering null for this tip type replaces the red-dot callback that
        // InitializeComponent registered, which referenced this window's m_AwardTiShi.
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.KuaFuLuoLanChengAward, null);
    }

    /// <summary>
    /// 按钮初始化
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_CastleWarBtnApply = GetTMButton(n_CastleWarBtnApply);//前往沙城
        m_BtnShare = GetTMButton(n_BtnShare);//转播按钮
        m_CastleWarUIQuestion = GetTMButton(n_CastleWarUIQuestion);
        m_CastleWarUIEverydaySprite = GetTMButton(n_CastleWarUIEverydaySprite);
        m_CastleWarUIEatSprite = GetTMButton(n_CastleWarUIEatSprite);//底部左边筷子
        m_CastleWarUIMountSprite = GetTMButton(n_CastleWarUIMountSprite);//底部坐骑
        m_CastleWarUIFashionSprite = GetTMButton(n_CastleWarUIFashionSprite);//底部皇冠
        m_CastleWarUITime = GetLabel(n_CastleWarUITime);//活动时间
        m_CastleWarUITimeValue = GetLabel(n_CastleWarUITimeValue);//倒计时
        m_CastleWarUIRightTitleName = GetLabel(n_CastleWarUIRightTitleName);//玩家姓名
        m_CastleWarUIRightTitleTeam = GetLabel(n_CastleWarUIRightTitleTeam);//行会名字
        m_CastleWarUIRightTitle = GetLabel(n_CastleWarUIRightTitle);
        m_CastleWarUIRightEat = GetLabel(n_CastleWarUIRightEat);
        m_CastleWarUIRightEveryday = GetLabel(n_CastleWarUIRightEveryday);
        m_CastleWarUIRightAward = GetLabel(n_CastleWarUIRightAward);
        m_PanelTip = GetGameObject(n_PanelTip);
        m_PanelAward = GetGameObject(n_PanelAward);
        m_OutCenterRole3DModal = GetGameObject(n_OutCenterRole3DModal).GetComponent<Modal3DShow>();
        m_AwardPanel = GetGameObject(n_AwardPanel);
        m_AwardGrid = GetTable(n_AwardGrid);
        m_CloseBak = GetSprite(n_CloseBak);
        m_LingQu = GetTMButton(n_LingQu);
        m_RoleTexture = GetUITexture(n_RoleTexture);
        m_CastleWarUIBuffSprite = GetTMButton(n_CastleWarUIBuffSprite);
        m_CloseBtn = GetTMButton(n_CloseBtn, m_PanelAward);
        m_UseBtn = GetTMButton(n_UseBtn, m_PanelAward);
        m_Title = GetLabel(n_Title, m_PanelAward);
        m_Attribute = GetLabel(n_Attribute, m_PanelAward);
        m_NoLabel = GetLabel(n_NoLabel, m_PanelAward);
        m_close = GetGameObject(n_close, m_PanelAward);
        m_Center = GetGameObject(n_Center, m_PanelAward);
        m_CenterRole3DModal = GetGameObject(n_CenterRole3DModal, m_PanelAward);
        m_CenterTexture = GetNetImage(n_CenterTexture, m_PanelAward);
        m_TipClose = GetTMButton(n_TipClose, m_PanelTip);
        m_TipBgBack = GetSprite(n_TipBgBack, m_PanelTip);
        m_TipIcon = GetGameObject(n_TipIcon, m_PanelTip);
        m_AwardTiShi = GetGameObject(n_AwardTiShi);
        m_Description_Lbl = GetLabel(n_Description_Lbl);

        m_CastleWarBtnApply.MouseLeftButtonUp = OnCastleWarBtnApplyClick;
        m_BtnShare.MouseLeftButtonUp = OnBtnShareClick;
        m_CastleWarUIQuestion.MouseLeftButtonUp = OnCastleWarUIQuestionClick;
        m_CastleWarUIEverydaySprite.MouseLeftButtonUp = OnCastleWarUIEverydaySpriteClick;
        m_CastleWarUIEatSprite.MouseLeftButtonUp = OnCastleWarUIEatSpriteClick;
        m_CastleWarUIMountSprite.MouseLeftButtonUp = OnCastleWarUIMountSpriteClick;
        m_CastleWarUIFashionSprite.MouseLeftButtonUp = OnCastleWarUIFashionSpriteClick;

        UIEventListener.Get(m_CloseBak.gameObject).onClick = (s) =>
        {
            m_AwardPanel.SetActive(false);
        };
        m_LingQu.MouseLeftButtonUp = (s) =>
        {
            if (Global.Data.roleData.Faction <= 0)
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANMEIYOUJIARU5023"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            GameInstance.Game.GetChengZhanDailyAwards(LuoLanActivityTypes.KuaSi);
        };
        m_CastleWarUIBuffSprite.MouseLeftButtonUp = (GameObject Obj) =>
        {
            m_PanelAward.SetActive(true);
            PanelAwardType = 2;
            ShowPanelAward3DModal();
        };
        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        m_UseBtn.MouseLeftButtonUp = OnUseBtnClick;
        m_TipClose.MouseLeftButtonUp = OnTipCloseClick;
        ShowEverDayAward();//显示玩家每天领取奖励
        GameInstance.Game.GetLuoLanChengZhuInfo(LuoLanActivityTypes.KuaSi);
        var cswConfig = ConfigVO<KuaFuSiegeWarfareVO>.Instance.GetData();
        //计算当前时间距开始时间的秒数
        if (cswConfig != null && cswConfig.Count > 0)
        {
            var dt = Global.GetCorrectDateTime();
            weekDay = cswConfig[1].WeekPoints.Split('|');
            for (var i = 0; i < weekDay.Length; i++)
            {
                if ((int)(dt.DayOfWeek) == int.Parse(weekDay[i]))
                {
                    var ymd = dt.ToShortDateString();
                    var starttime = Convert.ToDateTime(ymd + " " + cswConfig[1].TimePoints);
                    var endtime = Convert.ToDateTime(ymd + " " + cswConfig[1].TimeEnd);
                    lastOpenTime = (int)(starttime - dt).TotalSeconds;
                    lastOverTime = (int)(endtime - dt).TotalSeconds;
                    WhetherBattleDate = true;
                    break;
                }
            }
        }
        //小红点
        ActivityTipManager.RegActivityTipItem(ActivityTipTypes.KuaFuLuoLanChengAward, (id, data) =>
        {
            m_AwardTiShi.SetActive(data.IsActive);
        });

        InitQQPushComponent();

        //获取字符串型配置项
        luoLanTitle = ConfigSystemParam.GetSystemParamIntArrayByName("KFLuoLanAward", ',');
        m_Description_Lbl.text = string.Format(TMUITool.GetStringByLocalization("STR_KuaFuLuoLan_Description"), vCommandSignNpc.SName);
    }

    #endregion UI接口

    #region 点击事件

    /// <summary>
    /// Chooses the apply action in this order: no guild gives a hint; off a cross-server map the
    /// player confirms and then goes through TransferMap; during EnterBattle the enter request is
    /// sent; during NoEndBattle the player travels to the NPC's map; any other state gives a
    /// not-open hint.
    /// </summary>
    private void OnCastleWarBtnApplyClick(GameObject go)
    {
        //没有加入行会，飘字提示
        if (Global.Data.roleData.Faction <= 0)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANMEIYOUJIARU5023"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        if (!Global.isKuaFuMap(-1, true))
        {
            TMUITool.MessageBox(Localization.Get("STR_JIJIANGQIANWANGSHENYUAN294"), (e) =>
            {
                TransferMap(vCommandSignNpc.MapCode);
            });
            return;
        }
        //活动已开启，点击触发进入
        if (ActivityState == RubiksCubeState.EnterBattle)
        {
            // OnClose is cleared before the enter request is sent, so whatever handler was set on
            // it does not run for this direct entry.
            OnClose = null;//这边点击进入活动，是不加入队伍直接传送，
            GameInstance.Game.LuoLanChengZhan((int)LuoLanActivityTypes.KuaSi, LuoLanActivityTypes.KuaSi);
            // The shared top panel is closed as well if it exists and is open.
            if (GameUIFrameLogic.GetInstance().m_iPublicTopUILogic != null
                && GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.isOpen())
            {
                GameUIFrameLogic.GetInstance().m_iPublicTopUILogic.Close();
            }
        }
        else if (ActivityState == RubiksCubeState.NoEndBattle)
        {
            TransferMap(vCommandSignNpc.MapCode);
        }
        else
        {
            Super.HintMainText(Localization.Get("STR_HUODONGZANWEIKAIQI5024"), 0, MainHintLogic.HintIconType.Goods);
        }
    }

    /// <summary>
    /// Runs a chain of gate checks against the NPC map's config and the global cross-server
    /// conditions. The first check that fails shows its hint and stops, and a missing map config
    /// ends the method without any hint. When every check passes it calls TransferToMap, after a
    /// confirm box if the player is in a local-server team.
    /// </summary>
    private void TransferMap(int nMapCode)
    {
        SettingMapVO vConfigMapVo = ConfigVO<SettingMapVO>.Instance.GetData(nMapCode);
        if (vConfigMapVo != null)
        {
            // Off cross-server maps, the transfer is allowed only when the scene class is None or
            // ZhanMengLingDi.
            if (!Global.isKuaFuMap(-1, false) && Global.GetMapSceneUIClass() != SceneUIClasses.None && Global.GetMapSceneUIClass() != SceneUIClasses.ZhanMengLingDi)
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGWUFA6965"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            // The role must reach the map's configured level; with a map Level of 60, a level 59
            // role gets the hint and stays.
            if (Global.Data.roleData.Level < vConfigMapVo.Level)
            {
                Super.HintMainText(Localization.Get("STR_JIAOSEJIBIEBUGOU4284"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            if (!KuaFuMainUILogic.kuaFuCondition.OperationsKuaFuIsOpen)
            {
                Super.HintMainText(Localization.Get("STR_WEIMIANPENGZHUANGTIAOJIAN2015"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            if (!KuaFuMainUILogic.kuaFuCondition.ConditionRoleCountEnough)
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANFUWUQIWEI2016"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            // A zero task flag also opens the cross-server main window, in addition to showing the
            // hint.
            if (KuaFuMainUILogic.kuaFuCondition.MyZhiXianTaskFinish == 0)
            {
                Super.HintMainText(Localization.Get("STR_WEIMIANRENWUWEIWAN2017"), 0, MainHintLogic.HintIconType.Goods);
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_KuaFuMain, true, true);
                return;
            }
            if (!KuaFuMainUILogic.IsKuaFuOpen())
            {
                Super.HintMainText(Localization.Get("STR_SHENYUANWEIMIANWEIKAI2018"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            // A local-server team requires confirmation first; the transfer only runs from the
            // confirm callback.
            if (TeamUIManager.teamServerType == TeamUIManager.TeamServerType.LocalServerTeam)
            {
                TMUITool.MessageBox(Localization.Get("STR_TUICHUDUIWUQIANWANG6966"), (e) =>
                {
                    TransferToMap(nMapCode);
                });
            }
            else
            {
                TransferToMap(nMapCode);
            }
        }
    }

    /// <summary>
    /// Performs the actual move toward nMapCode. It checks the map restriction flag, the leader's
    /// current action and the travel cost, then defers to OnPreChangeMap. After that it either
    /// pathfinds to the NPC on the current map or requests a map change, and both paths close this
    /// window and the shared top panel.
    /// </summary>
    private void TransferToMap(int nMapCode)
    {
        if (Global.CloseLianZhanGuWu)
        {
            // While CloseLianZhanGuWu is set, only map codes 10, 11, 20 and 21 pass; any other
            // target is refused with a hint.
            if (nMapCode != 10 &&
                nMapCode != 11 &&
                nMapCode != 20 &&
                nMapCode != 21)
            {
                Super.HintMainText(Localization.Get("STR_DITUSHANGWEIKAIFANG2250"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
        }
        // A leader in the ChuanGong action cannot start a transfer.
        if (PlayZone.GetInstance().scene.Leader.Action == GActions.ChuanGong)
        {
            Super.HintMainText(Localization.Get("STR_ZHENGZAILINGHUNCHUANDAO2251"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        SettingMapVO vConfigMapVo = ConfigVO<SettingMapVO>.Instance.GetData(nMapCode);
        // The cost starts at 2000 and is replaced by the map's ShiJieChuanSong value when the map
        // config exists.
        int nSpendMoney = 2000;
        if (vConfigMapVo != null)
        {
            nSpendMoney = vConfigMapVo.ShiJieChuanSong;
        }
        //传送花的钱是否足够
        string vipChuanSong = ConfigSystemParam.GetSystemParamByName("VIPChuanSong");
        // The VIPChuanSong system parameter is converted to a VIP threshold. With a threshold of
        // 3, a VIP level 3 player travels free and the Money1 check is skipped, while a level 2
        // player needs Money1 of at least the cost.
        bool is_free = ((VipManager.GetVIPLeve() >= Convert.ToInt32(vipChuanSong)) ? true : false);
        if (!is_free && nSpendMoney > Global.Data.roleData.Money1)
        {
            Super.HintMainText(Localization.Get("STR_JINBIBUZUWUFA2249"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

        // A true result from OnPreChangeMap ends the method before any movement or closing
        // happens.
        if (PlayZone.OnPreChangeMap(nMapCode))
        {
            return;
        }
        // When the player is already on the target map, it pathfinds to the NPC's configured point
        // instead of requesting a map change.
        if (Global.Data.roleData.MapCode == nMapCode)
        {
            Global.Data.GameScene.AutoFindRoad(vCommandSignNpc.MapCode, ConfigMap.GetNPCPointByID(vCommandSignNpc.MapCode, RubiksCubeManager.RubiksCubeNpcId));
            Close();
            var pp = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
            if (pp != null && pp.isOpen())
            {
                pp.ClosePublic();
            }
        }
        else
        {
            // A name color index of 2 or more from PK points counts as red-named; such a player
            // may only go where UIHelper.CanTransMap allows.
            bool isHongming = Global.GetNameColorIndexByPKPoints(Global.Data.roleData.PKPoint) >= 2;
            if (isHongming && !UIHelper.CanTransMap(nMapCode))
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANHONGMINGWUFA2252"), 0, MainHintLogic.HintIconType.Goods);
                return;
            }
            // Auto follow-fight is stopped before the help system is notified and the map change
            // is requested.
            Global.Data.GameScene.StopAutoFollowFight();
            SystemHelpMgr.OnAction(UIObjIDs.WorldMapTrans, HelpStateEvents.Clicked, nMapCode);
            GameInstance.Game.SpriteGotToMap(nMapCode);

            Close();
            var pp = GameUIFrameLogic.GetInstance().m_iPublicTopUILogic;
            if (pp != null && pp.isOpen())
            {
                pp.ClosePublic();
            }

            // The portable goods list is emptied after a map change request, but not after the
            // same-map pathfinding branch.
            if (Global.Data.PortableGoodsDataList != null && Global.Data.PortableGoodsDataList.Count > 0)
            {
                Global.Data.PortableGoodsDataList.Clear();
            }
        }
    }

    /// <summary>
    /// Works only while sharing is enabled. It opens the share panel and fills it by role: a guild
    /// member with BHZhiWu 1 uses the leader share type and everyone else the member type, both
    /// with the guild name.
    /// </summary>
    private void OnBtnShareClick(GameObject go)
    {
        if (ShareManager.ShareOpen)
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_SharePanel);
            var sharePanel = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_SharePanel) as SharePanelUILogic;
            if (sharePanel != null && sharePanel.isOpen())
            {
                if (Global.Data.roleData.Faction > 0 && Global.Data.roleData.BHZhiWu == 1)
                {//会长在分享
                    sharePanel.InitPanelData(ShareType.ShareType_LuoLanMengZhu, Global.Data.roleData.BHName);
                }
                else
                {
                    sharePanel.InitPanelData(ShareType.ShareType_LuoLanChengYuan, Global.Data.roleData.BHName);
                }
            }
        }
    }

    private void OnCastleWarUIQuestionClick(GameObject go)
    {
        m_PanelTip.SetActive(true);
    }

    /// <summary>
    /// Shows the daily reward panel, whose icon grid ShowEverDayAward filled during
    /// InitializeComponent.
    /// </summary>
    private void OnCastleWarUIEverydaySpriteClick(GameObject go)
    {
        m_AwardPanel.SetActive(true);
    }

    private void OnCastleWarUIEatSpriteClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_RubiksCube_CastleWarEatUI);
    }

    /// <summary>
    /// The wing and title buttons differ only in the PanelAwardType they set, 0 or 1, before the
    /// popup is redrawn; the buff button in InitializeComponent sets 2.
    /// </summary>
    private void OnCastleWarUIMountSpriteClick(GameObject go)
    {
        // The Unity object check skips activation when the panel reference is missing or
        // destroyed, but the redraw still runs.
        if (m_PanelAward)
        {
            m_PanelAward.SetActive(true);
        }
        PanelAwardType = 0;
        ShowPanelAward3DModal();
    }

    private void OnCastleWarUIFashionSpriteClick(GameObject go)
    {
        if (m_PanelAward)
        {
            m_PanelAward.SetActive(true);
        }
        PanelAwardType = 1;
        ShowPanelAward3DModal();
    }

    /// <summary>
    /// Destroys every child loaded into the center model node before hiding the popup, so the next
    /// redraw loads into an empty node.
    /// </summary>
    private void OnCloseBtnClick(GameObject go)
    {
        //销毁已经生成的Obj
        for (int i = m_CenterRole3DModal.transform.childCount - 1; i >= 0; i--)
        {
            UnityEngine.Object.Destroy(m_CenterRole3DModal.transform.GetChild(i).gameObject);
        }
        m_PanelAward.SetActive(false);
    }

    /// <summary>
    /// The wing view of ShowPanelAward3DModal replaces this empty handler with one that toggles the
    /// wing, so a press does nothing until that view has been shown.
    /// </summary>
    private void OnUseBtnClick(GameObject go)
    {
    }

    private void OnTipCloseClick(GameObject go)
    {
        m_PanelTip.SetActive(false);
    }

    #endregion 点击事件

    #region 刷新相关

    /// <summary>
    /// 刷新跨服沙巴克UI
    /// </summary>
    /// <param name="data"></param>
    public void ShowCastleWarUI(LuoLanChengZhuInfo data)
    {
        // Recomputes the activity state on each server refresh; the call also writes the hand-in
        // seconds into HandInStartTime for Update to count down.
        ActivityState = RubiksCubeManager.CalculateRubiksCubeTime(out HandInStartTime);
        serverData = data;
        // A null reply or a BHID of 0 is treated as no holder, and the else branch fills the name
        // and guild labels with the placeholder text.
        if (data != null && data.BHID != 0)
        {
            // isShow of 1 loads the holder's 3D model and hides the flat texture; any other value
            // shows the texture with the placeholder name.
            if (data.isShow == 1)
            {
                //先尝试显示3D模型
                ShowPlayer3DModel(data.RoleInfoList);
                m_RoleTexture.gameObject.SetActive(false);
            }
            else
            {
                m_RoleTexture.gameObject.SetActive(true);
                m_CastleWarUIRightTitleName.text = Localization.Get("STR_XUWEIYIDAI5026");
            }
            m_CastleWarUIRightTitleTeam.text = Localization.Get("STR_ZHANMENG5025") + data.BHName;
            //福利
            if (data.isGetReward)
            {
                // A reward that was already handed out disables the button; otherwise the button
                // is enabled for the daily payout request.
                m_LingQu.Text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");//已发放
                m_LingQu.isEnabled = false;
            }
            else
            {
                m_LingQu.Text = Localization.Get("STR_TASK_DAILYTASK_GETAWARD");//发放福利
                m_LingQu.isEnabled = true;
            }
            //帮会长隐藏跨服转播按钮
            if (data.BHID == Global.Data.roleData.Faction)
            {
                // When the player's own guild holds the castle, the share button is hidden, and
                // its first child effect is still switched by ShareOpen.
                m_BtnShare.gameObject.SetActive(false);
                Transform Effect = m_BtnShare.target.transform.GetChild(0);
                if (Effect)
                {
                    Effect.gameObject.SetActive(ShareManager.ShareOpen);
                }
            }
        }
        else
        {
            m_CastleWarUIRightTitleName.text = Localization.Get("STR_XUWEIYIDAI5026");
            m_CastleWarUIRightTitleTeam.text = Localization.Get("STR_XUWEIYIDAI5026");
            m_RoleTexture.gameObject.SetActive(true);
        }

        // The button text set here reflects the state at refresh time; Update may rewrite it on
        // later ticks as the countdowns reach zero.
        if (ActivityState == RubiksCubeState.EnterBattle)
        {
            m_CastleWarBtnApply.Text = Localization.Get("STR_CHENGZHANJINRU5027");// "成战进入";
        }
        else
        {
            m_CastleWarBtnApply.Text = Localization.Get("STR_QIANWANG78"); //"前往";
        }
    }

    /// <summary>
    /// 3D人物展示
    /// </summary>
    /// <param name="RoleInfoList"></param>
    public void ShowPlayer3DModel(List<RoleData4Selector> RoleInfoList)
    {
        // Only the first role in the list is shown; a null or empty list leaves the name label and
        // the model unchanged.
        if (RoleInfoList != null && RoleInfoList.Count > 0)
        {
            m_CastleWarUIRightTitleName.text = RoleInfoList[0].RoleName;
            int nWeaponColorID = 0;
            // The model loads at scale 1.7 with weapon color 0, and the trailing named arguments
            // pass that role's surfaces and exterior goods.
            UIHelper.LoadRoleRes(m_OutCenterRole3DModal,
                RoleInfoList[0].Occupation,
                RoleInfoList[0].RoleSex,
                RoleInfoList[0].RoleName,
                RoleInfoList[0].GoodsDataList,
                null,
                RoleInfoList[0].MyWingData,
                RoleInfoList[0].RoleID,
                RoleInfoList[0].MyShieldData,
                RoleInfoList[0].RoleEquipDataDic,
                1.7f,
                nWeaponColorID,
                null,
                RoleInfoList[0].HunQiSuit,
                null,
                surfaceList: RoleInfoList[0].surfaceList,
                ExteriorList: RoleInfoList[0].ExteriorGoodsList
            );
        }
    }

    /// <summary>
    /// 装备穿上翅膀
    /// </summary>
    public void TakeOnWing()
    {
        // Reloads the holder model from serverData, then relabels the use button from the player's
        // own exterior list; serverData must already be set by ShowCastleWarUI.
        ShowPlayer3DModel(serverData.RoleInfoList);

        bool isTakeOnWing = WhetherTakeOnWing();
        m_UseBtn.Label.text = isTakeOnWing ? Localization.Get("STR_Tips_XieXia") : Localization.Get("STR_Tips_PeiDai");
    }
    /// <summary>
    /// 玩家装备列表里是否带有翅膀
    /// </summary>
    /// <returns></returns>
    public bool WhetherTakeOnWing()
    {
        // Scans the player's exterior list for the wing's goods id. The first match decides: it
        // gives true only when Using is 1, and the break ends the scan even when that match is not
        // in use. A null list, an empty list or no match gives false.
        if (Global.Data.roleData.ExteriorGoodsList != null && Global.Data.roleData.ExteriorGoodsList.Count > 0)
        {
            for (int i = 0; i < Global.Data.roleData.ExteriorGoodsList.Count; i++)
            {
                if (Global.Data.roleData.ExteriorGoodsList[i].GoodsID == KuaFuWingGoods.GoodsID)
                {
                    if (Global.Data.roleData.ExteriorGoodsList[i].Using == 1)
                    {
                        return true;
                    }
                    break;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 右侧框3D人物展示
    /// </summary>
    public void ShowPanelAward3DModal()
    {
        // The popup's Modal3DShow is looked up once and cached for later redraws.
        if (m_AwardRole3DModal == null)
        {
            m_AwardRole3DModal = m_CenterRole3DModal.GetComponent<Modal3DShow>();
        }
        // Earlier role and horse loads are stopped and the earlier preview sprite destroyed before
        // a new preview is built.
        if (roleResLoader != null)
        {
            roleResLoader.Stop();
            roleResLoader = null;
        }
        if (fakeSprite != null)
        {
            fakeSprite.Destroy();
        }
        if (mHorseLoader != null)
        {
            mHorseLoader.Stop();
            mHorseLoader = null;
        }
        // Clears AttribLabel1 to AttribLabel6 so no text from the previous view remains in the
        // view being drawn.
        for (int i = 1; i < 7; i++)
        {
            GetLabel("AttribLabel" + i, m_PanelAward).text = string.Empty;
        }
        if (PanelAwardType == 0)//翅膀福利
        {
            m_Title.text = Localization.Get("STR_ZHUANSHUCHIBANG26");//专属翅膀；
            m_NoLabel.gameObject.SetActive(false);
            m_UseBtn.gameObject.SetActive(true);
            m_CenterTexture.gameObject.SetActive(false);
            
            // The wear toggle is offered only when serverData shows the player's guild holding the
            // castle and the player's BHZhiWu is 1; everyone else sees the hidden button and a
            // notice label.
            if (serverData != null 
                && Global.Data.roleData.Faction > 0 
                && serverData.BHID == Global.Data.roleData.Faction
                && Global.Data.roleData.BHZhiWu == 1)
            {
                m_UseBtn.isEnabled = true;
                bool isTakeOnWing = WhetherTakeOnWing();
                m_UseBtn.Label.text = isTakeOnWing ? Localization.Get("STR_Tips_XieXia") : Localization.Get("STR_Tips_PeiDai");
                // The handler checks the function-open state, then rereads WhetherTakeOnWing at
                // press time, sending TakeOff when the wing is worn and TakeOn otherwise.
                m_UseBtn.MouseLeftButtonUp = sender =>
                {
                    if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.GamePayerRolePartChiBang, true))
                    {
                        return;
                    }
                    if (WhetherTakeOnWing())
                    {
                        RubiksCubeManager.CMD_SPR_BAG_REFRESH_GOODS_REQ_UpMsg(OperationType.TakeOff);
                    }
                    else
                    {
                        RubiksCubeManager.CMD_SPR_BAG_REFRESH_GOODS_REQ_UpMsg(OperationType.TakeOn);
                    }
                };
            }
            else
            {
                m_UseBtn.gameObject.SetActive(false);
                m_NoLabel.gameObject.SetActive(true);
                m_NoLabel.text = Localization.Get("STR_CHENGWEISHENYUANLUOLAN295");
            }
            // The wing's equipment properties fill the attribute labels through RefreshAttribute
            // when its goods config exists.
            GoodVO mGoodsData = ConfigVO<GoodVO>.Instance.GetData(KuaFuWingGoods.GoodsID);
            if (mGoodsData != null)
            {
                this.RefreshAttribute(mGoodsData);
            }
            m_AwardRole3DModal.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            var d = Global.Data.roleData;
            int nWeaponColorID = 0;

            // A one-item exterior list with the wing marked in use makes the preview show the
            // player's own model wearing that wing.
            GoodsData mExGoods = new GoodsData();
            mExGoods.GoodsID = KuaFuWingGoods.GoodsID;
            mExGoods.Using = 1;
            roleResLoader = UIHelper.LoadRoleRes(
                m_AwardRole3DModal,
                d.Occupation,
                d.RoleSex,
                Global.FormatRoleName(d.ZoneID, d.RoleName),
                d.GoodsDataList,
                null,
                d.MyWingData,
                d.RoleID,
                d.MyShieldData,
                d.RoleEquipPartDataDic,
                1.5f,
                nWeaponColorID,
                null,
                0,
                null,
                surfaceList: d.surfaceList,
                ExteriorList: new List<GoodsData>() { mExGoods }
                );
        }
        else if (PanelAwardType == 1)//称号
        {
            m_Title.text = Localization.Get("STR_ZHUANSHUCHENGHAO221");//专属称号；
            m_NoLabel.gameObject.SetActive(true);
            m_UseBtn.gameObject.SetActive(false);
            m_CenterTexture.gameObject.SetActive(true);
            m_AwardRole3DModal.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            ChengHaoVO vChengHaoVo = null;
            // A guild member with BHZhiWu 1 previews the title from luoLanTitle[1] and sees an
            // empty notice only if the guild holds the castle; everyone else previews
            // luoLanTitle[2].
            if (Global.Data.roleData.Faction > 0 && Global.Data.roleData.BHZhiWu == 1)
            {//会长
                if (serverData != null 
                    && Global.Data.roleData.Faction > 0 
                    && serverData.BHID == Global.Data.roleData.Faction)
                {
                    m_NoLabel.text = string.Empty;
                }
                else
                {
                    m_NoLabel.text = Localization.Get("STR_CHENGWEISHENYUANLUOLAN295");
                }
                //添加称号
                m_CenterTexture.URL = ChengHaoVO.GetTitleImgURL(luoLanTitle[1]);
                vChengHaoVo = ConfigVO<ChengHaoVO>.Instance.GetData(luoLanTitle[1]);
            }
            else
            {
                m_NoLabel.text = Localization.Get("STR_CHENGWEISHENYUANLUOLAN296");
                m_CenterTexture.URL = ChengHaoVO.GetTitleImgURL(luoLanTitle[2]);
                vChengHaoVo = ConfigVO<ChengHaoVO>.Instance.GetData(luoLanTitle[2]);
            }
            if (vChengHaoVo != null)
            {
                Dictionary<string, string> mProperty = vChengHaoVo.GetProperty();
                int n = 1;
                // Fills at most six labels: with eight properties, n runs 1 to 6, and the break
                // after the sixth stops the loop.
                foreach (var item in mProperty)
                {
                    GetLabel("AttribLabel" + n, m_PanelAward).text = "[8DACC8]" + item.Key + "：[-] " + item.Value;
                    n++;
                    if (n > 6)
                    {
                        break;
                    }
                }
            }

            var d = Global.Data.roleData;
            int nWeaponColorID = 0;
            roleResLoader = UIHelper.LoadRoleRes(m_AwardRole3DModal, d.Occupation, d.RoleSex, Global.FormatRoleName(d.ZoneID, d.RoleName), d.GoodsDataList, null, d.MyWingData, d.RoleID, d.MyShieldData, d.RoleEquipPartDataDic, 1.5f, nWeaponColorID, null, surfaceList: d.surfaceList);
        }
        else//buff
        {
            m_Title.text = Localization.Get("STR_QUANMINZENGYI28");//全民增益；
            m_NoLabel.gameObject.SetActive(true);
            m_UseBtn.gameObject.SetActive(false);
            m_CenterTexture.gameObject.SetActive(true);
            m_AwardRole3DModal.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            // The buff view uses the same leader test as the title view but only changes the
            // notice text; the buff shown does not depend on role.
            if (Global.Data.roleData.Faction > 0 && Global.Data.roleData.BHZhiWu == 1)
            {//会长
                if (serverData != null 
                    && Global.Data.roleData.Faction > 0 
                    && serverData.BHID == Global.Data.roleData.Faction)
                {
                    m_NoLabel.text = string.Empty;
                }
                else
                {
                    m_NoLabel.text = Localization.Get("STR_CHENGWEISHENYUANLUOLAN297");
                }
            }
            else
            {
                m_NoLabel.text = Localization.Get("STR_CHENGWEISHENYUANLUOLAN296");
            }
            // The buff comes from luoLanTitle[3] at level 1, and only AttribLabel1 receives its
            // tooltip.
            BuffInfoVO vBuffInfoVO = BuffInfoVO.GetBuffInfoVO(luoLanTitle[3], 1);
            if (vBuffInfoVO != null)
            {
                GetLabel("AttribLabel1", m_PanelAward).text = "[8DACC8]" + vBuffInfoVO.BuffTooltips + "[-] ";
            }
            var d = Global.Data.roleData;
            int nWeaponColorID = 0;
            roleResLoader = UIHelper.LoadRoleRes(m_AwardRole3DModal, d.Occupation, d.RoleSex, Global.FormatRoleName(d.ZoneID, d.RoleName), d.GoodsDataList, null, d.MyWingData, d.RoleID, d.MyShieldData, d.RoleEquipPartDataDic, 1.5f, nWeaponColorID, null, surfaceList: d.surfaceList);
        }
    }

    /// <summary>
    /// 翅膀加载成功
    /// </summary>
    private void OnWingsLoadCompleted(WingsLoadData data, GameObject go)
    {
        // Attaches a loaded wing under the named hang point of its parent; when the hang point is
        // missing, the loaded object is destroyed instead.
        if (!go)
            return;

        GameObject parent = U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
        if (null == parent)
        {
            GameObject.Destroy(go);
            return;
        }

        U3DUtils.AddChild(parent, go);
    }

    /// <summary>
    /// 显示翅膀属性
    /// </summary>
    /// <param name="vGoodVo"></param>
    private void RefreshAttribute(GoodVO vGoodVo)
    {
        // Walks the property array by index. Each non-zero value is named through its field
        // mapping; a field of Type 0 is shown as a percentage, so 0.25 becomes 25%, and other
        // values are shown as they are. The seventh non-zero property returns before writing, so
        // at most AttribLabel1 to AttribLabel6 are filled.
        int labelIndex = 0;
        var addProps = vGoodVo.EquipProps;
        if (addProps != null)
        {
            for (int i = 0; i < addProps.Length; i++)
            {
                if (addProps[i] != 0)
                {
                    var dict = ConfigVO<RoleTipVO>.Instance.GetData();
                    var zidaun = RoleTipVO.GetZiDuanById(i);
                    var propstr = "[8DACC8]" + RoleTipVO.GetNameByZiDuan(zidaun) + ":[-] ";
                    RoleTipVO vo = RoleTipVO.GetVoByZiDuan(zidaun);
                    if (vo != null && vo.Type == 0)
                    {
                        float val = (float)addProps[i];
                        propstr += (val * 100) + "%";
                    }
                    else
                    {
                        propstr += addProps[i];
                    }
                    labelIndex += 1;
                    if (labelIndex > 6)
                    {
                        return;
                    }
                    GetLabel("AttribLabel" + labelIndex, m_PanelAward).text = propstr;
                }
            }
        }
    }

    /// <summary>
    /// Wraps the loaded body in a sprite built from the player's data and removes its
    /// PlayRoleActions component.
    /// </summary>
    private void OnRoleLoadCallBack(RoleLoaderData data, GameObject go)
    {
        var d = Global.Data.roleData;
        fakeSprite = new OtherRoleSprite(d, true);
        fakeSprite.animator = go.GetComponent<Animator>();
        fakeSprite.BodyObject = go;
        PlayRoleActions playRoleActions = go.GetComponent<PlayRoleActions>();
        if (null != playRoleActions)
        {
            GameObject.Destroy(playRoleActions);
        }
    }

    /// <summary>
    /// Mounts the rider on a loaded horse: the horse goes under the popup model node and the rider
    /// under the horse's hang point. A missing hang point destroys the horse instead. The horse's
    /// particle systems are shrunk to 0.15 and given a renderer widget.
    /// </summary>
    private void OnHorseLoadCompleted(HorseLoadData data, GameObject go)
    {
        GameObject parent = U3DUtils.FindGameObjectByName(go, data.hangPointName);

        if (null == parent)
        {
            NGUITools.Destroy(go);
            return;
        }
        //设置马匹与role的层级关系parent属性，可设置人物的位置，Scale属性，
        UnityEngine.ParticleSystem[] particles = go.GetComponentsInChildren<UnityEngine.ParticleSystem>(true);

        for (int i = 0; i < particles.Length; ++i)
        {
            if (particles[i] != null)
            {
                particles[i].transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
                particles[i].gameObject.AddComponent<TMUIRendererWidget>();
            }
        }

        // The horse takes the rider's layer, so both render through the same camera setup.
        U3DUtils.ReplaceLayerInChildren(go, data.leader.layer);
        U3DUtils.AddChild(m_AwardRole3DModal.gameObject, go);
        U3DUtils.AddChild(parent, data.leader);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.Euler(0.0f, 130.0f, 0.0f);
        // The horse is placed at the node origin, turned 130 degrees about y and scaled by 150,
        // while the rider keeps unit scale and zero rotation under the hang point.
        go.transform.localScale = Vector3.one * 150.0f;
        data.leader.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));//坐骑
        data.leader.transform.localScale = Vector3.one;

        // Puts the horse animator in the stand pose by clearing the run, walk and ride skill
        // flags.
        Animator a = go.GetComponent<Animator>();
        a.SetBool("Run", false);
        a.SetBool("Walk", false);  //坐骑
        a.SetBool("Stand", true);
        a.SetBool("Ride_Skill", false);
    }

    /// <summary>
    /// 发放玩家每天领取奖励
    /// </summary>
    public void ShowEverDayAward()
    {
        // Reads reward rows keyed 1 to Count and adds icons only for rows whose Status equals the
        // player's BHZhiWu; when no row matches, the grid stays empty.
        var rewardInfo = ConfigVO<SiegeWarfareEveryDayAwardVO>.Instance.GetData();
        if (rewardInfo != null && rewardInfo.Count > 0)
        {
            for (int i = 1; i <= rewardInfo.Count; i++)
            {
                if (Global.Data.roleData.BHZhiWu == rewardInfo[i].Status)
                {
                    // Two fixed goods ids carry the row's DayExp and DayZhanGong counts, followed
                    // by one icon per goods parsed from DayGoods.
                    AddGoodsAward(m_AwardGrid, null, 7002, rewardInfo[i].DayExp);
                    AddGoodsAward(m_AwardGrid, null, 7013, rewardInfo[i].DayZhanGong);
                    List<GoodsData> gList = UIHelper.ParseRewardGoodsList(rewardInfo[i].DayGoods);
                    for (int n = 0; n < gList.Count; n++)
                    {
                        AddGoodsAward(m_AwardGrid, gList[n], 0, 0);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Adds one icon to the table. A null gd is replaced by new data built from goodsID and GCount.
    /// The click tip reads icon.goodsData when pressed, and the table is repositioned after every
    /// addition.
    /// </summary>
    public void AddGoodsAward(UITable table, GoodsData gd, int goodsID, int GCount)
    {
        GoodsIcon icon = GetGoodsIcon();
        if (gd == null)
        {
            MUDebug.Log("GoodsData == null");
            gd = new GoodsData();
            gd.GoodsID = goodsID;
            gd.GCount = GCount;
        }
        icon.goodsData = gd;
        icon.OnMouseButtonUp = (sender) =>
        {
            TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData);
        };
        icon.SetIconParent(table.transform);
        table.Reposition();
    }

    /// <summary>
    /// Applies a successful daily claim: it hides the reward panel, sets the stored isGetReward
    /// flag and disables the button the same way ShowCastleWarUI does for a taken reward;
    /// serverData must be set.
    /// </summary>
    public void GetDayAwardSuccessBack()
    {
        m_AwardPanel.SetActive(false);
        serverData.isGetReward = true;
        m_LingQu.Text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");//已发放
        m_LingQu.isEnabled = false;
    }

    #endregion 刷新相关

    /// <summary>
    /// Fires at most one countdown tick per frame whenever num reaches one second, then runs the
    /// push cooldown update every frame.
    /// </summary>
    public override void Update(float deltaTime)
    {
        num += deltaTime;

        if (num >= 1)
        {
            num -= 1;
            // The start counter only runs on a configured weekday; once it reaches zero, each tick
            // sets EnterBattle and the enter text.
            if (WhetherBattleDate)
            {
                if (lastOpenTime > 0)
                {
                    lastOpenTime--;
                }
                else
                {
                    ActivityState = RubiksCubeState.EnterBattle;
                    m_CastleWarBtnApply.Text = Localization.Get("STR_CHENGZHANJINRU5027");// "成战进入";
                }
            }
            // The end counter runs on any day. Because it is checked after the start counter, once
            // both are zero the go-to text is the one written last in the tick.
            if (lastOverTime > 0)
            {
                lastOverTime--;
            }
            else
            {
                m_CastleWarBtnApply.Text = Localization.Get("STR_QIANWANG78");//前往 
            }
            // The label shows the first case that holds, in this order: hand-in countdown, time to
            // start, time to end, hand-in open, and ended. Example: lastOpenTime 0 and
            // lastOverTime 600 outside hand-in show the time to end and set EnterBattle.
            if (ActivityState == RubiksCubeState.HandInBattle && HandInStartTime > 0)
            {
                HandInStartTime--;
                ShowTimeCount = Localization.Get("STR_LINGPAISHANGJIAOJIEZHI298") + UIHelper.FormatSecs1(HandInStartTime, "-");
            }
            else if (lastOpenTime > 0)
            {
                ShowTimeCount = Localization.Get("STR_JUHUODONGKAISHI277") + UIHelper.FormatSecs1(lastOpenTime, "-");
            }
            else if (lastOverTime > 0)
            {
                ActivityState = RubiksCubeState.EnterBattle;
                ShowTimeCount = Localization.Get("STR_JUHUODONGJIESHU278") + UIHelper.FormatSecs1(lastOverTime, "-");
            }
            else if (ActivityState == RubiksCubeState.HandInBattle)
            {
                ShowTimeCount = Localization.Get("STR_LINGPAIYIKAIQISHANG299") + ActivityVO.HuoDongTime + Localization.Get("STR_JIEZHI300");
            }
            else
            {
                ShowTimeCount = Localization.Get("STR_HUODONGYIJIESHU301") + ActivityVO.HuoDongTime; //"活动已结束|-|下次开启时间";
            }
        }

        this.UpdateQQPush(deltaTime);
    }

    /// <summary>
    /// Write-only property that routes the countdown text into the time value label.
    /// </summary>
    public string ShowTimeCount
    {
        set
        {
            m_CastleWarUITimeValue.text = value;
        }
    }

    #region QQ推送

    /// <summary>
    /// Resolves the push controls and binds the send button. The button's parent is shown and a
    /// push info request is sent only while QQ group push is open; otherwise the parent is hidden.
    /// </summary>
    private void InitQQPushComponent()
    {
        m_BtnQQPush = GetTMButton(n_BtnQQPush);
        m_CoolDownLb = GetLabel(n_CoolDownLb);
        m_RemindTimesLb = GetLabel(n_RemindTimesLb);
        m_CoolDownObj = GetGameObject(n_CoolDownObj);

        m_BtnQQPush.MouseLeftButtonUp = e =>
        {
            //发送QQ推送
            ShareManager.RequestSendQQPush(ShareManager.QQPushFunction.LuoLanChengZhan);
        };

        //推送按钮
        var pushButton = m_BtnQQPush.transform.parent.gameObject;
        if (ShareManager.IsQQGroupPushOpen)
        {
            ShareManager.RequestQQPushInfo(ShareManager.QQPushFunction.LuoLanChengZhan);
            pushButton.SetActive(true);
        }
        else
        {
            pushButton.SetActive(false);
        }
    }

    /// <summary> 更新QQ推送逻辑 </summary>
    /// <param name="deltaTime"></param>
    private void UpdateQQPush(float deltaTime)
    {
        //QQ群推送按钮冷却倒计时
        if (m_QQPushCountting)
        {
            // Refreshes the cooldown label about once per second while counting.
            m_QQPushTimeDelta += deltaTime;
            if (m_QQPushTimeDelta >= 1.0f)
            {
                m_QQPushTimeDelta = 0f;
                UpdateQQPushCoolDown();
            }
        }
    }

    /// <summary> 更新QQ推送冷却倒计时</summary>
    private void UpdateQQPushCoolDown()
    {
        TimeSpan ts;
        if (CheckQQPushCountDown(out ts))
        {
            // Shows the interval minus the elapsed time. With a 300 s interval and 120.5 s
            // elapsed, 179.5 is cast to 179.
            m_CoolDownLb.text = UIHelper.FormatSecs((long)(ShareManager.SEND_QQGROUPMSG_INTERVAL - (float)ts.TotalSeconds), "-");
        }
        else
        {
            HideQQPushCount();
        }
    }

    /// <summary> 判断是否倒计时</summary>
    /// <param name="ts"></param>
    /// <returns></returns>
    private bool CheckQQPushCountDown(out TimeSpan ts)
    {
        // Counts as cooling down while the elapsed seconds are at most the send interval, and
        // stops counting once they exceed it.
        ts = Global.GetCorrectDateTime() - m_LastSendTime;
        if (ts.TotalSeconds > ShareManager.SEND_QQGROUPMSG_INTERVAL)
        {
            return false;
        }
        return true;
    }

    /// <summary> 显示QQ推送冷却时间  </summary>
    private void ShowQQPushCount(bool updateImmediately = true)
    {
        // Turns on counting and the cooldown object; passing false delays the first label update
        // to the next one-second tick.
        m_QQPushCountting = true;
        m_CoolDownObj.SetActive(true);
        if (updateImmediately)
        {
            UpdateQQPushCoolDown();
        }
    }

    /// <summary> 隐藏QQ推送冷却时间  </summary>
    private void HideQQPushCount()
    {
        m_QQPushCountting = false;
        m_CoolDownObj.SetActive(false);
    }

    /// <summary> 服务器回馈QQ推送的数据    </summary>
    /// <param name="remindTimes"></param>
    /// <param name="lastSendTime"></param>
    public void RefreshQQPushInfo(int remindTimes, DateTime lastSendTime)
    {
        // Stores the server's last send time and starts the cooldown, which hides itself at once
        // when that time is already past the interval. The label shows the used count as the
        // maximum minus remindTimes, so a maximum of 5 with 2 remaining shows 3 of 5.
        m_LastSendTime = lastSendTime;
        ShowQQPushCount();
        var usedMaxTimes = ShareManager.GetQQGRoupPushMaxTimes(ShareManager.QQPushFunction.LuoLanChengZhan);
        m_RemindTimesLb.text = string.Format(Localization.Get("STR_SHIYONG242"), usedMaxTimes - remindTimes, usedMaxTimes);
    }
    #endregion

    private class ActionName
    {
        public string upperAnimName;
        public string lowerAnimName;
    }
}
