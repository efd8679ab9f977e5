/*
 * Drives the team panel that lists the current team's members and offers the leader and member
 * actions: editing, leaving, starting a fight, hurrying the leader, calling for recruits, and
 * auto-matching. After the layout loads, OnUILoadFinish collects the member slots from the grid
 * and calls SetTeamData, which fills the slots, the target and level labels, the button visibility
 * and the team experience bar from a CopyTeamData. Update repaints the hurry and call-up buttons
 * every frame from two static countdowns, which named one-second timers decrement. Most actions
 * are requests sent through TeamUIManager, and the panel's button layout reads that manager's
 * leader, target and match state.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using Server.Data;
using AldaRix.GameFramework.Logic;
using System;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;

/// <summary>
/// Window logic for the team display panel, registered under E_UIWindows_TeamNewShow at the
/// NormalTop window level.
/// </summary>
public class TeamShowUILogic : SelroRel
{
    #region Constants
    /// <summary>
    /// Hurry cooldown length, counted in ticks of a one-second timer, so the hurry button stays
    /// disabled for about 15 seconds.
    /// </summary>
    private static readonly int HURRY_UP_INTERVAL = 15;
    /// <summary>
    /// Name under which the hurry countdown timer is registered with DispatcherTimerDriver, so a
    /// later countdown reuses the existing timer.
    /// </summary>
    public static readonly string HurryUpCDTimerName = "TeamHurryUpCD"; 
	/// <summary>
	/// Call-up cooldown length, in ticks of the one-second timer that StartCallCountDown sets up.
	/// </summary>
	private static readonly int CALL_UP_INTERVAL = 20;
	
	public static readonly string CallUpCDTimerName = "TeamCallUpCD";
    #endregion

    #region UI define
    /// <summary>
    /// Each n_ name must match a child object in the layout loaded from UIConst.UI_TEAM_SHOW_PATH,
    /// because InitializeComponent resolves every widget by these names.
    /// </summary>
    protected const string n_CloseBtn = "CloseBtn";
	protected const string n_HelpBtn = "HelpBtn";
	protected const string n_EditBtn = "EditBtn";
	protected const string n_LeaveTeamBtn = "LeaveTeamBtn";
	protected const string n_StartFightBtn = "StartFightBtn";
	protected const string n_HurryBtn = "HurryBtn";
	protected const string n_TeamApplyBtn = "TeamApplyBtn";
	protected const string n_CallUpBtn = "CallUpBtn";
	protected const string n_AutoMatchBtn = "AutoMatchBtn";
	protected const string n_CancelMatchBtn = "CancelMatchBtn";
	protected const string n_TargetValLb = "TargetValLb";
	protected const string n_LvValLb = "LvValLb";
	protected const string n_ExpAddLb = "ExpAddLb";
	protected const string n_Slider = "Slider";
	protected const string n_GridObj = "GridObj";
	protected const string n_HelpPanel = "HelpPanel";
	protected const string n_Collider = "Collider";
	protected const string n_TopObj = "TopObj";

	protected TMButton m_CloseBtn = null;
	protected TMButton m_HelpBtn = null;
	protected TMButton m_EditBtn = null;
	protected TMButton m_LeaveTeamBtn = null;
	protected TMButton m_StartFightBtn = null;
	protected TMButton m_HurryBtn = null;
	protected TMButton m_TeamApplyBtn = null;
	protected TMButton m_CallUpBtn = null;
	protected TMButton m_AutoMatchBtn = null;
	protected TMButton m_CancelMatchBtn = null;
	protected UILabel m_TargetValLb = null;
	protected UILabel m_LvValLb = null;
	protected UILabel m_ExpAddLb = null;
	protected UISlider m_Slider = null;
	protected UIGrid m_GridObj = null;
	protected GameObject m_HelpPanel = null;
	protected GameObject m_Collider = null;
	protected GameObject m_TopObj = null;

    /// <summary>
    /// 组队玩家列表UI
    /// </summary>
    private List<TeamShowMemberItem> m_MembersItems = new List<TeamShowMemberItem>();
    #endregion

    #region Field
    /// <summary>
    /// Team data last passed to SetTeamData; the start-fight, auto-match and cancel-match handlers
    /// read it. specifyType below stays OutSide except in the special scenes that OnUILoadFinish
    /// maps, and in those scenes editing the team is refused.
    /// </summary>
    private CopyTeamData m_Data;
    /// <summary>
    /// Both countdowns are static, so a cooldown started in one panel instance carries over when
    /// the panel is closed and reopened, and the timers keep decrementing them while it is closed.
    /// </summary>
    public static int HurryUpCD = 0;
    public static int CallUpCD = 0;

    /// <summary>
    /// 特殊组队类型(不可修改)
    /// </summary>
    private TeamUIManager.TeamTargetType specifyType = TeamUIManager.TeamTargetType.OutSide;
    #endregion

    #region Life cycle
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_TeamNewShow;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// An already open panel is closed first, so reopening runs a full reload instead of stacking
    /// over the old state.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        
        base.Open();
        LoadUIByPath(UIConst.UI_TEAM_SHOW_PATH);
        OpenForm();
        //自动弹出组队相关:清除相关弹出事件缓存
        HintQueueUILogic hintQueueLogic = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
        if (hintQueueLogic != null)
        {
            hintQueueLogic.RemoveHint(HintQueueUILogic.HintTypes.TeamInvite, false);
            hintQueueLogic.RemoveHint(HintQueueUILogic.HintTypes.TeamRequest, false);
        }
    }

    public override void Close()
    {
        // Coroutines run on the panel object, so they are stopped before the base close tears it
        // down.
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }
    #endregion

    #region UI Widget
    /// <summary>
    /// If the layout failed to load, the window closes at once. Otherwise every named widget is
    /// looked up and its click handler wired, and a click on the collider hides the help panel that
    /// OnHelpBtnClick shows. The handlers dereference these fields, so every named child must exist
    /// in the layout.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

		m_CloseBtn = GetTMButton(n_CloseBtn);
		m_HelpBtn = GetTMButton(n_HelpBtn);
		m_EditBtn = GetTMButton(n_EditBtn);
		m_LeaveTeamBtn = GetTMButton(n_LeaveTeamBtn);
		m_StartFightBtn = GetTMButton(n_StartFightBtn);
		m_HurryBtn = GetTMButton(n_HurryBtn);
		m_TeamApplyBtn = GetTMButton(n_TeamApplyBtn);
		m_CallUpBtn = GetTMButton(n_CallUpBtn);
		m_AutoMatchBtn = GetTMButton(n_AutoMatchBtn);
		m_CancelMatchBtn = GetTMButton(n_CancelMatchBtn);
		m_TargetValLb = GetLabel(n_TargetValLb);
		m_LvValLb = GetLabel(n_LvValLb);
		m_ExpAddLb = GetLabel(n_ExpAddLb);
		m_Slider = GetSlider(n_Slider);
		m_GridObj = GetGrid(n_GridObj);
		m_HelpPanel = GetGameObject(n_HelpPanel);
		m_Collider = GetGameObject(n_Collider);
		m_TopObj = GetGameObject(n_TopObj);

		m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
		m_HelpBtn.MouseLeftButtonUp = OnHelpBtnClick;
		m_EditBtn.MouseLeftButtonUp = OnEditBtnClick;
		m_LeaveTeamBtn.MouseLeftButtonUp = OnLeaveTeamBtnClick;
		m_StartFightBtn.MouseLeftButtonUp = OnStartFightBtnClick;
		m_HurryBtn.MouseLeftButtonUp = OnHurryBtnClick;
		m_TeamApplyBtn.MouseLeftButtonUp = OnTeamApplyBtnClick;
		m_CallUpBtn.MouseLeftButtonUp = OnCallUpBtnClick;
		m_AutoMatchBtn.MouseLeftButtonUp = OnAutoMatchBtnClick;
		m_CancelMatchBtn.MouseLeftButtonUp = OnCancelMatchBtnClick;

		UIEventListener.Get(m_Collider).onClick = delegate(GameObject e)
        {
            m_HelpPanel.SetActive(false);
        };
    }

    /// <summary>
    /// The member slots are taken in the grid's child order, and slot 0 is the only one whose
    /// leader flag is turned on; SetTeamData depends on this order.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        int childCount = m_GridObj.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform child = m_GridObj.transform.GetChild(i);
            TeamShowMemberItem item = child.GetComponent<TeamShowMemberItem>();
            //设置队长标识
            item.leaderFlag.SetActive(i == 0);
            m_MembersItems.Add(item);
        }
        // SetTeamData closes the window when the current team data is null, but the steps below
        // still run.
        SetTeamData(Global.Data.CurrentCopyTeamData);
        UpdateHurryUpCD();
       
        // Only the listed scene classes change specifyType; in any other scene it keeps the
        // OutSide default.
        SceneUIClasses loc_sceneClass = Global.GetMapSceneUIClass(-1);
        SceneUIClasses sceneClass = loc_sceneClass;
        switch (sceneClass)
        {
            case SceneUIClasses.Demon:
                this.specifyType = TeamUIManager.TeamTargetType.DevilSquarl;
                break;
            case SceneUIClasses.BloodCastle:
                this.specifyType = TeamUIManager.TeamTargetType.BloodCastle;
                break;
            case SceneUIClasses.KaLiMaTemple:
                this.specifyType = TeamUIManager.TeamTargetType.KaLiMa;
                break;
            case SceneUIClasses.KFMiJiShouHuFuBen:
                this.specifyType = TeamUIManager.TeamTargetType.WolfSoul;
                break;
            case SceneUIClasses.GuZhanChang:
                this.specifyType = TeamUIManager.TeamTargetType.GuZhanChang;
                break;
            case SceneUIClasses.CoupleCultivateFlower:
                this.specifyType = TeamUIManager.TeamTargetType.CoupleCultivateFlower;
                break;
        }
        // The top section is shown only after the slots, data and special type are all set.
        m_TopObj.SetActive(true);
    }

   
    #endregion

    #region Update
    /// <summary>
    /// The cooldown labels are refreshed every frame because the timers change the static counters
    /// without notifying the panel.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        UpdateHurryUpCD();
    }

    /// <summary>
    /// A counter above zero shows the localized countdown text with the remaining seconds and
    /// disables the button. Zero or below restores the normal label and enables it. For example,
    /// HurryUpCD of 7 shows the format string filled with 7.
    /// </summary>
    private void UpdateHurryUpCD()
    {
        if (HurryUpCD > 0)
        {
            m_HurryBtn.Label.text = string.Format(Localization.Get("STR_CUICU6816"), HurryUpCD);
            m_HurryBtn.isEnabled = false;
        }
        else
        {
            m_HurryBtn.Label.text = Localization.Get("STR_CUICU1008");
            m_HurryBtn.isEnabled = true;
        }

        if (CallUpCD > 0)
        {
            m_CallUpBtn.Label.text = string.Format(Localization.Get("STR_ZHENGZHAODUIYOU6817"), CallUpCD);
            m_CallUpBtn.isEnabled = false;
        }
        else
        {
            m_CallUpBtn.Label.text = Localization.Get("STR_ZHENGZHAODUIYOU1009");
            m_CallUpBtn.isEnabled = true;
        }
    }
    #endregion

    #region Event
    private void OnCloseBtnClick(GameObject go)
    {
        Close();
    }

	private void OnHelpBtnClick(GameObject go)
	{
		m_HelpPanel.SetActive(true);
	}

	/// <summary>
	/// Only the leader may edit, and not while in one of the special scenes that OnUILoadFinish
	/// recognizes; either refusal shows a message and returns before the modify window opens.
	/// </summary>
	private void OnEditBtnClick(GameObject go)
	{
        if (!TeamUIManager.IsMeLeader)
        {
            Super.HintMainText(Localization.Get("STR_ZHIYOUDUICHANGCAIYOU5465"),
                                            0,
                                            MainHintLogic.HintIconType.Goods,
                                            -1,
                                            -1);
            return;
        }
        if (specifyType != TeamUIManager.TeamTargetType.OutSide)
        {
            Super.HintMainText(Localization.Get("STR_TESHUFUBENZHONGWU6818"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_TeamNewModify, true, false, true, true);
	}

    /// <summary>
    /// Leaving goes through a confirmation box, and the leave request is sent only from its confirm
    /// callback.
    /// </summary>
    private void OnLeaveTeamBtnClick(GameObject go)
    {
        string msg = Localization.Get("STR_SHIFOUQUEDINGLIKAI6819");
        TMUITool.MessageBox(msg, delegate(GameObject e) {
                        TeamUIManager.RequestLeaveTeam(true);
                    }, null, null, Localization.Get("STR_Common_Sure"), Localization.Get("STR_Common_Cancel"));
    }

    /// <summary>
    /// Checks run in order: the team data is present, the player is not already inside the target's
    /// activity scene, and the couple-flower target is neither forbidden nor locked. Only then does
    /// the member count decide between the solo confirmation and the full checks.
    /// </summary>
    private void OnStartFightBtnClick(GameObject go)
    {
        if (m_Data == null)
        {
            UnityEngine.Debug.LogError("组队数据为NULL");
            return;
        }

        #region 副本类型场景提示
        // A blood castle or devil square target cannot be started from inside that same activity
        // scene.
        if (TeamUIManager.CurTeamTarget == (int)TeamUIManager.TeamTargetType.BloodCastle)
        {
            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.BloodCastle)
            {
                Super.HintMainText(Localization.Get("STR_YIZAIHUODONGCHANGJING6820"),
                                                0,
                                                MainHintLogic.HintIconType.Goods,
                                                -1,
                                                -1);
                return;
            }
        }

        else if (TeamUIManager.CurTeamTarget == (int)TeamUIManager.TeamTargetType.DevilSquarl)
        {
            if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.Demon)
            {
                Super.HintMainText(Localization.Get("STR_YIZAIHUODONGCHANGJING6820"),
                                                0,
                                                MainHintLogic.HintIconType.Goods,
                                                -1,
                                                -1);
                return;
            }
        }

        else if (TeamUIManager.CurTeamTarget == (int)TeamUIManager.TeamTargetType.CoupleCultivateFlower)
        {
            //否开启情侣组队
            if (Global.IsForbidFun((int)ForbidOptions.CoupleTeam_Fight, false))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
                
            //没有开启情侣组队玩法检测
            if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.CoupleCultivateFlower))
            {
                Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
        }
        #endregion

        // A team with exactly one member gets a confirmation box whose callback requests entry
        // directly, so it skips the forbid, online and consume checks in
        // handlerStartFightBtnEvent.
        if (m_Data.TeamRoles.Count == 1)
        {
            
            string msg = Localization.Get("STR_DUIWUNEIZHIYOUYI6821");
                TMUITool.MessageBox(msg, delegate(GameObject obj) {
                    TeamUIManager.RequestConfirmEnter(TeamUIManager.NewTeamConfirmEnter.Yes);
                }, null , string.Empty, string.Empty);
            
        }
        else
        {
            handlerStartFightBtnEvent();
        }
    }

    /// <summary>
    /// startFightBtn按钮点击事件处理器(已检测队伍队长条件)
    /// </summary>
    private void handlerStartFightBtnEvent()
    {
       // The branch check compares the integer target against enum ranges, so it relies on
       // VocationBranch through FinalBranch and RebornBranch through RebornEliteBranch being
       // contiguous. This check stands on its own; the else-if chain below still runs for every
       // target. Any check that returns cancels the start request.
       if (((int)TeamUIManager.TeamTargetType.VocationBranch <= TeamUIManager.CurTeamTarget && (int)TeamUIManager.TeamTargetType.FinalBranch >= TeamUIManager.CurTeamTarget) 
            || ((int)TeamUIManager.TeamTargetType.RebornBranch <= TeamUIManager.CurTeamTarget && (int)TeamUIManager.TeamTargetType.RebornEliteBranch >= TeamUIManager.CurTeamTarget))
        {
            if (Global.IsForbidFun((int)ForbidOptions.TeamBranch, true))
            {
                return;
            }
        }
        
        if ((int)TeamUIManager.TeamTargetType.BloodCastle == TeamUIManager.CurTeamTarget)
        {
            if (Global.IsForbidFun((int)ForbidOptions.TeamBloodCastle, true))
            {
                return;
            }
        }
        else if ((int)TeamUIManager.TeamTargetType.DevilSquarl == TeamUIManager.CurTeamTarget)
        {
            if (Global.IsForbidFun((int)ForbidOptions.TeamDevilSquarl, true))
            {
                return;
            }
        }
        else if ((int)TeamUIManager.TeamTargetType.TopClimbingStarFus == TeamUIManager.CurTeamTarget)
        {
            if (Global.IsForbidFun((int)ForbidOptions.TeamTopClimbingStarFus, true))
            {
                return;
            }
        }
        else if ((int)TeamUIManager.TeamTargetType.TopClimbingGaia == TeamUIManager.CurTeamTarget)
        {
            if (Global.IsForbidFun((int)ForbidOptions.TeamTopClimbingGaia, true))
            {
                return;
            }
        }
        else if ((int)TeamUIManager.TeamTargetType.TopClimbingArten == TeamUIManager.CurTeamTarget)
        {
            if (Global.IsForbidFun((int)ForbidOptions.TeamTopClimbingArten, true))
            {
                return;
            }
        }
        else if ((int)TeamUIManager.TeamTargetType.TopClimbingTowerMystery == TeamUIManager.CurTeamTarget)
        {
            if (Global.IsForbidFun((int)ForbidOptions.TeamTopClimbingTowerMystery, true))
            {
                return;
            }
        }
        else if ((int)TeamUIManager.TeamTargetType.TeamLostTower == TeamUIManager.CurTeamTarget)
        {
            // This check passes false and shows its own not-open message, unlike the checks above
            // that pass true and show nothing here.
            if (Global.IsForbidFun((int)ForbidOptions.TeamTopClimbingLostTower, false))
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_NOOPEN"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
                return;
            }
			// A lost-tower team can start only when no member has OnlineState 0; the first such
			// member stops the request with a message.
			Server.Data.CopyTeamData tloc_CopyTeamData = Global.Data.CurrentCopyTeamData;
			for (int i_roleindex = 0; i_roleindex < tloc_CopyTeamData.TeamRoles.Count; i_roleindex++)
			{
				if (tloc_CopyTeamData.TeamRoles[i_roleindex].OnlineState == 0)
				{
					Super.HintMainText(Localization.Get("STR_DUIYOUYILIXIANWU330"),
									0,
									MainHintLogic.HintIconType.Goods,
									-1,
									-1);
					return;
				}
			}
        }
        else if ((int)TeamUIManager.TeamTargetType.CoupleCultivateFlower == TeamUIManager.CurTeamTarget)
        {
            //否开启情侣组队
            if (Global.IsForbidFun((int)ForbidOptions.CoupleTeam_Fight, false))
            {
                return;
            }

            Server.Data.CopyTeamData tloc_CopyTeamData = Global.Data.CurrentCopyTeamData;
            for (int i_roleindex = 0; i_roleindex < tloc_CopyTeamData.TeamRoles.Count; i_roleindex++)
            {
                if (tloc_CopyTeamData.TeamRoles[i_roleindex].OnlineState == 0)
                {
                    Super.HintMainText(Localization.Get("STR_DUIYOUYILIXIANWU330"),
                                    0,
                                    MainHintLogic.HintIconType.Goods,
                                    -1,
                                    -1);
                    return;
                }
            }
        }

        // Blood castle and devil square need the leader to pass a consume-goods dialog before
        // entry. A non-leader, or any other target, sends the confirm-enter request directly.
        if ((int)TeamUIManager.TeamTargetType.BloodCastle == TeamUIManager.CurTeamTarget ||
            (int)TeamUIManager.TeamTargetType.DevilSquarl == TeamUIManager.CurTeamTarget)
        {
            if (TeamUIManager.IsMeLeader)
            {
                // Every target other than DevilSquarl that reaches this point is BloodCastle, so
                // the ternary covers both cases.
                ActivityTeamType type = TeamUIManager.CurTeamTarget == (int)TeamUIManager.TeamTargetType.DevilSquarl ?
                                ActivityTeamType.DevilSquarl : ActivityTeamType.BloodCastle;
                TeamUIManager.ShowConsumeGoodDialog(type,
                    delegate(ActivityAllVO activityAllVo, byte actionEvent)
                    {
                        // Action events 1 and 3 confirm entry; 2 and 4 leave the team where it is.
                        switch (actionEvent)
                        {
                            case 1:
                                TeamUIManager
                                    .RequestConfirmEnter(TeamUIManager.NewTeamConfirmEnter.Yes);
                                break;
                            case 2:
                                //nothing to do
                                break;
                            case 3:
                                TeamUIManager
                                    .RequestConfirmEnter(TeamUIManager.NewTeamConfirmEnter.Yes);
                                break;
                            case 4:
                                //nothing to do
                                break;
                    }
                });
            }
            else
            {
                TeamUIManager.RequestConfirmEnter(TeamUIManager.NewTeamConfirmEnter.Yes);
            }
        }
        else
        {
            TeamUIManager.RequestConfirmEnter(TeamUIManager.NewTeamConfirmEnter.Yes);
        }
    }

    

	/// <summary>
	/// The early return makes repeat clicks during the cooldown do nothing, even though the button
	/// is also disabled then.
	/// </summary>
	private void OnHurryBtnClick(GameObject go)
	{
        if (HurryUpCD > 0)
        {
            return;
        }
        TeamUIManager.RequestLeaderHurryUp();
        StartCountDown();
	}

    /// <summary>
    /// 开始倒计时
    /// </summary>
    private void StartCountDown()
    {
        // The counter is set before the timer starts, so the next Update already shows the
        // disabled countdown label. The timer is looked up by name and created only if none is
        // registered. Tick is assigned rather than added to, so a reused timer still decrements
        // once per second.
        HurryUpCD = HURRY_UP_INTERVAL;
        DispatcherTimer timer = DispatcherTimerDriver.GetTimer(HurryUpCDTimerName);
        if (timer == null)
        {
            timer = new DispatcherTimer(HurryUpCDTimerName);
        }
        timer.Interval = TimeSpan.FromSeconds(1f);
        timer.Tick = HurryUpCDTick;
        timer.Start();

        Super.HintMainText(Localization.Get("STR_CUICUCHENGGONGQINGDENG6822"),
                                            0,
                                            MainHintLogic.HintIconType.Goods,
                                            -1,
                                            -1);
    }

    /// <summary>
    /// Runs once per timer interval. It does not stop at zero, so UpdateHurryUpCD treats any value
    /// of zero or below as ready.
    /// </summary>
    private void HurryUpCDTick(object sender, EventArgs args)
    {
        HurryUpCD--;
    }

    /// <summary>
    /// 开始召回对友倒计时
    /// </summary>
    private void StartCallCountDown()
    {
        // Same reuse-by-name pattern as StartCountDown, with a 20-tick cooldown and no success
        // message.
        CallUpCD = CALL_UP_INTERVAL;
        DispatcherTimer timer = DispatcherTimerDriver.GetTimer(CallUpCDTimerName);
        if (timer == null)
        {
            timer = new DispatcherTimer(CallUpCDTimerName);
        }
        timer.Interval = TimeSpan.FromSeconds(1f);
        timer.Tick = CallUpCDTick;
        timer.Start();
    }

    private void CallUpCDTick(object sender, EventArgs args) 
    {
        CallUpCD--;
    }

	private void OnTeamApplyBtnClick(GameObject go)
	{
		TMUITool.UI(E_UIWindows_Type.E_UIWindows_TeamNewApplyList, true, false, true, true, null);
	}

	private void OnCallUpBtnClick(GameObject go)
	{
        // The call-up is sent only when the team's target type has a TeamTargetListVO entry; the
        // displayed name comes from m_TargetValLb, which SetTargetData filled.
        TeamTargetListVO tTargetInfo = TeamTargetListVO.GetDataByType(Global.Data.CurrentCopyTeamData.TeamTargetType);
        if (tTargetInfo == null)
        {
            return;
        }
        string targetName = m_TargetValLb.text;
        long teamID = Global.Data.CurrentCopyTeamData.TeamID;

        // The message joins the coloured target name, the level range and a brace-wrapped token of
        // the form CallTeam_teamID,minLevel,maxLevel_End. For example, team 1001 with levels 10 to
        // 50 yields ｛CallTeam_1001,10,50_End｝, followed by the localized request text and ｛-｝.
        string teamName = TMTools.GetString("<font color=#52c5e1>【", targetName,
            "】</font>", Localization.Get("STR_KAIZUDENGJI6823"), "<font color=#52c5e1>【", Global.SetLevel(Global.Data.CurrentCopyTeamData.MinLevel, false, false),
            " - ",
            Global.SetLevel(Global.Data.CurrentCopyTeamData.MaxLvl, false, false), "】</font>", "｛", "CallTeam", "_", teamID, 
            ",", Global.Data.CurrentCopyTeamData.MinLevel, ",", Global.Data.CurrentCopyTeamData.MaxLvl, "_", "End", "｝", 
            Localization.Get("STR_SHENQINGRUDUI6824"), "｛-｝"
		);
		
		teamName = Global.ReplaceFilterFileds(teamName);
        //为了发送不出错：数据验证,【XXX】将其中的 '[' 和 ']' 去掉, 会造成前面和后面一样
        teamName = Global.StringReplaceAll(teamName, "【", "『");
        teamName = Global.StringReplaceAll(teamName, "】", "』");
        // The message goes to the world channel with the JoinParty state, sent under the player's
        // formatted role name.
        GameInstance.Game.SpriteSendChat((Byte)ENUM_ChatChannel.World, Global.FormatRoleName(Global.Data.roleData),
            string.Empty, teamName, ChatType.TextOrSymbol, ChatMsgState.JoinParty);
        Super.HintMainText(Localization.Get("STR_ZHENGZHAOCHENGGONG6825"),
                                            0,
                                            MainHintLogic.HintIconType.Goods,
                                            -1,
                                            -1);
        // The call-up cooldown starts only after the message is sent, so a missing target entry
        // does not cost a cooldown.
        StartCallCountDown();
       
	}

	private void OnAutoMatchBtnClick(GameObject go)
	{
        // A team already at TEAM_MAX_PLAYER members is refused with a message instead of a match
        // request.
        if (Global.Data.CurrentCopyTeamData != null && Global.Data.CurrentCopyTeamData.TeamRoles.Count >= TeamUIManager.TEAM_MAX_PLAYER)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANDUIWUYIMAN6826"),
                                            0,
                                            MainHintLogic.HintIconType.Goods,
                                            -1,
                                            -1);
            return;
        }
        // Matching is requested for the target type in m_Data. Cancel sends the same request with
        // NotMatch, and the button swap happens later in RefreshMatchState.
        TeamUIManager.RequestAutoMatchRole(m_Data.TeamTargetType,
			TeamUIManager.NewTeamAutoMatchState.Matching);
	}

    private void OnCancelMatchBtnClick(GameObject go)
	{
		TeamUIManager.RequestAutoMatchRole(m_Data.TeamTargetType,
			TeamUIManager.NewTeamAutoMatchState.NotMatch);
	}
    #endregion

    /// <summary>
    /// 更新组队经验
    /// </summary>
    public void UpdateTeamExp()
    {
        // Counts members only while a team exists; otherwise it shows an empty bar and the bonus
        // rate for zero members.
        int showerNum = 0;
        if (TeamUIManager.HasTeam)
        {
            showerNum = TeamUIManager.GetTeamNearMemberCount();
        }
        // The float cast keeps the fraction; integer division would give 0 until the team is full.
        // Two nearby members fill 2 / TEAM_MAX_PLAYER of the slider.
        m_Slider.value = (float)showerNum / TeamUIManager.TEAM_MAX_PLAYER;

        int expUpRate = TeamUIManager.GetTeamExpUpRate(showerNum);
        m_ExpAddLb.text = string.Format("+{0}%", expUpRate);
    }

	/// <summary>
	/// The data is stored before the null check, so a null call clears m_Data and closes the
	/// window.
	/// </summary>
	public void SetTeamData(CopyTeamData data)
	{
		m_Data = data;
        if (data == null)
        {
            Close();
            return;
        }

		// Slot 0 holds the leader. Members listed before the leader shift to index i+1 to keep
		// slot 0 free, and members after the leader use index i. For roles [A, Leader, B], A goes
		// to slot 1, the leader to slot 0 and B to slot 2. m_MembersItems must have at least as
		// many slots as this mapping reaches.
		bool bFoundLeader = false;
		for (int i = 0; i < data.TeamRoles.Count; i++)
		{
			if (data.TeamRoles[i].RoleID == data.LeaderRoleID)
			{
				m_MembersItems[0].SetData(data.TeamRoles[i]);
				m_MembersItems[0].leaderFlag.SetActive(true);
				bFoundLeader = true;
			}
			else
			{
                //预留一个显示队长的位置
                if (!bFoundLeader)
                {
                    m_MembersItems[i + 1].SetData(data.TeamRoles[i]);
                }
                else
                {
                    m_MembersItems[i].SetData(data.TeamRoles[i]);
                }
			}
            // The menu depth follows the role index rather than the slot that received the data,
            // which ends up covering the same slots 0 to Count-1.
            m_MembersItems[i].SetMenuDepth(aUIPanel.depth + 2);
		}
        // Slots from the member count onward are cleared with null, so members who left do not
        // linger on screen.
        for (int i = data.TeamRoles.Count; i < m_MembersItems.Count; i++)
        {
            m_MembersItems[i].SetData(null);
        }

		// The remaining refreshes depend on the new data being stored and on the manager's current
		// leader, target and apply list.
		SetTargetData(data.TeamTargetType, data.MinLevel, data.MaxLvl);
		RefreshApplyBtn();
		RefreshMatchState();
		UpdateTeamExp();
	}

	public void RefreshApplyBtn()
	{
        // The child named redPoint under the apply button must exist; it shows whenever
        // TeamUIManager holds at least one pending apply entry.
        Transform redPointTran = m_TeamApplyBtn.transform.FindChild("redPoint");
        redPointTran.gameObject.SetActive(TeamUIManager
            .TeamApplyRoleData != null && TeamUIManager.TeamApplyRoleData.Count > 0);
	}

    /// <summary>
    /// An unknown target leaves both labels unchanged. A target in a group shows Parent-Target,
    /// unless the parent entry is the target itself, in which case only its own name is shown.
    /// </summary>
    public void SetTargetData(int target, int minLv, int maxLv)
    {
        TeamTargetListVO tTargetInfo = TeamTargetListVO.GetDataByType(target);
        if (tTargetInfo != null)
        {
            string groupName = string.Empty;
            if (tTargetInfo.Group > 0)
            {
                TeamTargetListVO groupInfo = TeamTargetListVO.GetParentDataByGroupID(tTargetInfo.Group);
                if (groupInfo != null && groupInfo.ID != tTargetInfo.ID)
                {
                    groupName = groupInfo.NameWithoutParam;
                }
            }
            if (!string.IsNullOrEmpty(groupName))
            {
                groupName += "-";
            }
            m_TargetValLb.text = groupName + tTargetInfo.NameWithoutParam;
            m_LvValLb.text = string.Format(Localization.Get("STR_DENGJI455"),
                Global.SetLevel(minLv, true, true), Global.SetLevel(maxLv, true, true));
        }
    }

	/// <summary>
	/// The passed state is not read; RefreshMatchState takes the match state from TeamUIManager.
	/// </summary>
	public void SetMatchState(TeamUIManager.NewTeamAutoMatchState state)
	{
		RefreshMatchState();
	}

    /// <summary>
    /// Sets every action button's visibility from the leader flag, the current target and the
    /// scene. It then passes the match state to each member slot and repositions the enclosing grid
    /// so hidden buttons leave no gaps.
    /// </summary>
    private void RefreshMatchState()
    {
        bool isLeader = TeamUIManager.IsMeLeader;
        m_TeamApplyBtn.gameObject.SetActive(isLeader);
        m_CallUpBtn.gameObject.SetActive(isLeader);
        // Start fight is for the leader only and is hidden for the InSide, LostTower and
        // TowerMystery targets.
        m_StartFightBtn.gameObject.SetActive(isLeader &&
            TeamUIManager.CurTeamTarget != (int)TeamUIManager.TeamTargetType.InSide &&
            TeamUIManager.CurTeamTarget != (int)TeamUIManager.TeamTargetType.LostTower &&
            TeamUIManager.CurTeamTarget != (int)TeamUIManager.TeamTargetType.TowerMystery);
		// These two scene classes hide start fight regardless of the target, overriding the line
		// above.
		SceneUIClasses sceneClass = Global.GetMapSceneUIClass(-1);
		if(sceneClass == SceneUIClasses.LostTower || sceneClass == SceneUIClasses.ElementPracticeMap)
		{
			m_StartFightBtn.gameObject.SetActive(false);
		}
        // Hurry is for non-leaders only and is hidden for the InSide and LostTower targets.
        m_HurryBtn.gameObject.SetActive(!isLeader &&
            TeamUIManager.CurTeamTarget != (int)TeamUIManager.TeamTargetType.InSide &&
            TeamUIManager.CurTeamTarget != (int)TeamUIManager.TeamTargetType.LostTower);

        //失落之塔组队没有召唤队友按钮和自动匹配按钮
        if ((int)TeamUIManager.TeamTargetType.TeamLostTower == TeamUIManager.CurTeamTarget)
        {
            m_CallUpBtn.gameObject.SetActive(false);
            m_AutoMatchBtn.gameObject.SetActive(false);
            m_CancelMatchBtn.gameObject.SetActive(false);
        }
        else
        {
            //匹配按钮状态
            if (isLeader)
            {
                // A match state other than NotMatch or Matching leaves both match buttons as they
                // were.
                if (TeamUIManager.MatchState == TeamUIManager.NewTeamAutoMatchState.NotMatch)
                {
                    m_AutoMatchBtn.gameObject.SetActive(true);
                    m_CancelMatchBtn.gameObject.SetActive(false);
                }
                else if (TeamUIManager.MatchState == TeamUIManager.NewTeamAutoMatchState.Matching)
                {
                    m_AutoMatchBtn.gameObject.SetActive(false);
                    m_CancelMatchBtn.gameObject.SetActive(true);
                }
            }
            else
            {
                m_AutoMatchBtn.gameObject.SetActive(false);
                m_CancelMatchBtn.gameObject.SetActive(false);
            } 
        }
		
		
        // Every member slot gets the manager's match state, including empty slots cleared by
        // SetTeamData.
        for (int i = 0; i < m_MembersItems.Count; i++)
        {
            m_MembersItems[i].SetMatchState(TeamUIManager.MatchState);
        }

        // The grid is searched upward from the cancel-match button, and Reposition is skipped if
        // none is found.
        UIGrid grid = NGUITools.FindInParents<UIGrid>(m_CancelMatchBtn.gameObject);
        if (grid)
        {
            grid.Reposition();
        }
    }
}
