/*
 * Runs the task and team box on the main screen. Separate labels show the main, daily, WuZiCaiJi,
 * ZhanMengDaily, ShenYuanShangJin and ZhuanZhi tasks, pooled ZhiXian and XuanShang rows are cloned
 * into the same UITable, and two tab buttons swap that list for a team panel of member slots,
 * match state and exp bonus. RefreshTasks reads task data from Global.Data and TaskManager, fills
 * labels through SwitchToTask or AddWaitingTask, and stores the guide target via SetTargetPos in
 * fields that BodyClick later paths from. Most layout changes end by starting the delayed
 * SetReposition coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Server.Data;
using AldaRix.GameFramework.Logic;
using Server.Tools;

using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Common;
using AldaRix.Drawing;
/// <summary>
/// Other code reaches this window through the static Instance and through GameUIFrameLogic's
/// m_TaskBoxMiniUILogic, both set in OnUILoadFinish. Most handlers below assume InitializeComponent
/// has already cached the child widgets they touch, so calling them earlier would dereference null
/// fields.
/// </summary>
public class TaskBoxMiniUILogic : SelroRel
{
    #region SpriteName
    const string TaskBtn = "TaskBtn";
    const string TeamBtn = "TeamBtn";
    const string OtherTaskBak = "OtherTaskBak";
    const string Zhuanzhi = "Zhuanzhi";
    const string DescBtn = "DescBtn";
    const string CloseBtn = "CloseBtn";
    const string zhuanzhiinfo = "zhuanzhiinfo";
    /// <summary>
    /// The letter and bar in front of a label name are part of the child object's name and go to
    /// GetLabel unchanged. Pooled rows built later follow the same pattern (F| for ZhiXian, B| or
    /// C| for XuanShang), and their click handlers read the task id back as the second segment of a
    /// split on '|'.
    /// </summary>
    const string OtherTaskInfo = "B|OtherTaskInfo";
    const string MainTaskInfo = "A|MainTaskInfo";
    const string AnimMainTaskRect = "AnimMainTaskRect";
    const string Task = "Task";
    const string Team = "Team";
    const string member = "member";
    const string renwuwancheng = "renwuwancheng";
    const string newRenwumubiao = "RenWu_XinMuBiao_effect";
    const string memberList = "memberList";
    const string TaskScrollView = "TaskScrollView";
    const string TaskTable = "TaskTable";
    const string TaskTransform = "TaskTransform";
    const string MenuUI = "MenuUI";
    const string BackSprite = "BackSprite";
    #endregion

    #region 个人队伍

    /// <summary>
    /// Child names for the personal team panel; InitializeComponent resolves them and hooks the
    /// create-team and cancel-search buttons.
    /// </summary>
    protected const string n_TargetNameLb = "TargetNameLb";
    protected const string n_ExpAddLb = "ExpAddLb";
    protected const string n_ExpAddBar = "ExpAddBar";
    protected const string n_NoSearchingObj = "NoSearchingObj";
    protected const string n_SearchingObj = "SearchingObj";
    protected const string n_BtnCreateTeam = "BtnCreateTeam";
    protected const string n_BtnCancelSearch = "BtnCancelSearch";
    protected const string n_Slider = "Slider";

    #endregion

    #region 战盟日常
    const string ZhanMengRiCHangTaskInfo = "C|ZhanMengRiCHangTaskInfo";
    const string ZhanMengRiChangShuangBeiObj = "ZhanMengRiChangShuangBeiObj";
    #endregion

    #region 物资采集
    const string WuZiCaiJiTaskInfo = "D|WuZiCaiJiTaskInfo";
    #endregion

    #region
    const string ZMRCFXSpr = "ZMRCFXSpr";
    const string YinDaoJianTou = "YinDaoJianTou";
    #endregion

    #region 神渊商金
    const string ShenYuanShangJinTaskInfo = "E|ShenYuanShangJinTaskInfo";
    const string ShangJinDoubleTime = "ShangJinDoubleTime";
    #endregion 神渊商金
    /// <summary>
    /// Seconds that RefreshDelayMemberList waits before repositioning the member table; it is
    /// passed to WaitForSeconds, so 2 means two seconds.
    /// </summary>
    public const int Delay_Time = 2;

    #region 队伍成员
    const string level = "level";
    const string hpinfo = "hpinfo";
    const string memberName = "memberName";
    const string instate = "instate";
    const string leave = "leave";
    const string captain = "captain";
    /// <summary>
    /// Child of each member slot under which ClickMemberItem parents its popup menu. When a slot
    /// becomes empty, UpdateTeamPart and RefreshKuaFuTeamState destroy that child's children so no
    /// stale menu stays on an empty slot.
    /// </summary>
    protected const string n_menuPos = "menuPos";
    const string hpPt = "hpPt";
    /// <summary>
    /// Per-slot marker that RefreshFollowFight shows only on the member the player is currently
    /// following.
    /// </summary>
    protected const string n_FollowFightingObj = "FollowFightingObj";
    #endregion

    #region SpriteComponent
    /// <summary>
    /// Widget references stay null until InitializeComponent looks them up by the names above; the
    /// public ones are exposed outside the class.
    /// </summary>
    public UISprite m_TaskBtn = null;
    public UISprite m_TeamBtn = null;
    UISprite m_Zhuanzhi = null;
    UISprite m_DescBtn = null;
    public UISprite m_CloseBtn = null;
    /// <summary>
    /// Flipped vertically (scale y of -1) when the team tab is chosen in TeamBtnClickHandler, and
    /// set to Vector3.one by m_TaskBtnFunc and RefreshKuaFuState.
    /// </summary>
    UISprite m_BackSprite = null;

    UILabel m_zhuanzhiinfo = null;
    UILabel m_OtherTaskInfo = null;
    UILabel m_MainTaskInfo = null;

    /// <summary>
    /// Highlight around the main task entry, shown or hidden by ShowEffect(bool).
    /// </summary>
    GameObject m_AnimMainTaskRect = null;
    public GameObject m_Task = null;
    public GameObject m_Team = null;
    GameObject m_member = null;
    /// <summary>
    /// Task-complete effect. SetEffectEnable1(true) shows it and starts the ShowEffect coroutine,
    /// which hides it again 1.5 seconds later.
    /// </summary>
    GameObject m_renwuwancheng = null;
    /// <summary>
    /// New-objective effect; ShowNewTaskTarget turns it off and on to replay it, while SetVisible
    /// and OnEnalbeCallBack turn it off.
    /// </summary>
    GameObject m_newRenwumubiao = null;
    /// <summary>
    /// Fixed set of member slots. UpdateTeamPart and RefreshKuaFuTeamState fill them in child
    /// order, and the onCustomSort set in InitUIEvent moves the slot whose captain marker is active
    /// to the top.
    /// </summary>
    UITable m_memberList = null;
    UIScrollView m_TaskScrollView = null;
    /// <summary>
    /// Holds the task rows, including the clones made by both pools. hideInactive is turned on in
    /// InitializeComponent, so pooled rows that are switched off take no space when the table
    /// repositions.
    /// </summary>
    UITable m_TaskTable = null;
    /// <summary>
    /// Container that CloseTesk moves between x = -20 (open) and x = -310 (closed); RefreshButton
    /// snaps it to the same two positions without a tween.
    /// </summary>
    GameObject m_TaskTransform = null;
    GameObject m_MenuUI = null;

    #region 个人队伍
    protected UILabel m_TargetNameLb;
    protected UILabel m_ExpAddLb;
    protected GameObject m_ExpAddBar;
    protected GameObject m_NoSearchingObj;
    protected GameObject m_SearchingObj;
    protected GameObject m_BtnCreateTeam;
    protected GameObject m_BtnCancelSearch;
    /// <summary>
    /// Shows the share of team slots filled by nearby members; UpdateTeamExp sets it.
    /// </summary>
    protected UISlider m_Slider;
    #endregion

    #region 物资采集
    UILabel m_WuZiCaiJiTaskInfo = null;
    #endregion

    #region 战盟日常
    UILabel m_ZhanMengRiCHangTaskInfo = null;
    /// <summary>
    /// Share button for the ZhanMengDaily task. RefreshTasks shows it for the higher task qualities
    /// while ShareTimes is 0, and ZhanMengTaskFenXiangBack hides it once the share reply arrives.
    /// </summary>
    UISprite m_ZMRCFXSpr = null;
    /// <summary>
    /// Double-time marker that Update recomputes every frame from the ZMRWDoubleTimes window while
    /// the ZhanMengDaily label is active.
    /// </summary>
    GameObject m_ZhanMengRiChangShuangBeiObj = null;
    #endregion

    #region 引导箭头
    /// <summary>
    /// Guide arrow for a main task blocked by level. Any press on a task row hides it, and
    /// ShowYinDaoJianTou only calls SetActive when the state actually changes.
    /// </summary>
    GameObject m_YinDaoJianTou = null;
    /// <summary>
    /// Found by a literal child name in InitializeComponent. RefreshTasks shows it once when a main
    /// task's level limit has just been met, and ButtonClick(Main) hides it again.
    /// </summary>
    private GameObject m_mainTaskGuideArrow = null;
    #endregion

    #region 神渊商金
    UILabel m_ShenYuanShangJinTaskInfo = null;
    GameObject m_ShangJinDoubleTime = null;
    #endregion

    #endregion SpriteComponent

    #region VarIables

    /// <summary>
    /// Remembers that the last main-task refresh hit a level limit, so the first refresh after the
    /// role reaches that level can show m_mainTaskGuideArrow once and clear the flag.
    /// </summary>
    private bool m_isMainTaskLimitByLevel = false;

    /// <summary>
    /// showYinDaoFinish and breforeMainTaskId gate the level-limit guide arrow: RefreshTasks
    /// decides on the arrow only when no decision has been made yet or the main task id differs
    /// from the last one decided. AddWaitingTask checks only showYinDaoFinish.
    /// </summary>
    private bool showYinDaoFinish = false;
    private int breforeMainTaskId;
    /// <summary>
    /// True while BodyClick refreshes the task list, so that refresh does not start the guide click
    /// again.
    /// </summary>
    private bool m_bodyClickRefreshing = false;

    /// <summary>
    /// Start and end of the ZhanMengDaily double-time window, parsed in OnUILoadFinish from a value
    /// shaped like "H:M,H:M"; "12:30,14:00" gives 12, 30, 14 and 0. Update compares the clock
    /// against them.
    /// </summary>
    int _startHours = 0;
    int _startMinutes = 0;
    int _endHours = 0;
    int _endMinutes = 0;

    /// <summary>
    /// Called by CloseTesk, after the box is toggled, when the current scene is one of the listed
    /// instance scenes; while null nothing is called.
    /// </summary>
    public FuBenDelegate fuBenDelegate = null;
    public static TaskBoxMiniUILogic Instance;
    /// <summary>
    /// Scene class recorded by the last team or task tab click; OnCreateTeamBtnClick reads it to
    /// choose a copy id. SetVisible declares a local of the same name, so that method does not
    /// write this field.
    /// </summary>
    public static SceneUIClasses E_fubenType;



    /// <summary>
    /// Role id of the member whose menu was opened last, or -1; the description button does nothing
    /// while it is negative.
    /// </summary>
    private int curSelectRoleID = -1;
    /// <summary>
    /// TargetType, NpcID, TaskID, MapCode, ToPosX and ToPosY together form the current guide
    /// target. SetTargetPos writes all of them, BodyClick reads them to choose how to path, and -1
    /// marks an unset value. TargetType 2 is used for monsters, 3 for NPCs and 4 for item use,
    /// while 10001 and 10002 end the lookup early.
    /// </summary>
    private int TargetType = -1;
    public int TaskID = -1;
    private int _NpcID = -1;
    public int MapCode = -1;
    public int ToPosX = -1;
    public int ToPosY = -1;
    /// <summary>
    /// DoingTaskID of the task each label currently shows, or -1. RoadOtherTaskID is also set to 0
    /// while a daily task is only offered and not yet held, which sends ButtonClick into the same
    /// branch as a finished daily task.
    /// </summary>
    public int RoadMainTaskID = -1;
    public int RoadOtherTaskID = -1;
    public int WuZiCaiJiTaskID = -1;
    public int ZMRCTaskID = -1;
    public int SYSJTaskID = -1;
    /// <summary>
    /// TargetType1 of the main task from the last refresh; BodyClick uses the value 8 to choose
    /// EXTACTION_CAIJI instead of EXTACTION_KILLMONSTER when pathing to a monster target.
    /// </summary>
    private int nTaskType = -1;
    /// <summary>
    /// Task class the "other" label stands for; it starts as ChengJiu. RefreshTasks compares it
    /// with the class of each loaded task, and a click on the other label passes it to ButtonClick.
    /// </summary>
    private int _ActiveTaskClass = (int)TaskClasses.ChengJiu;
    /// <summary>
    /// Tween on the main task label; while it is enabled, Update invalidates the label every frame
    /// so it redraws during the motion.
    /// </summary>
    private TweenPosition m_MainTaskInfoTween = null;
    /// <summary>
    /// Set by OnEnalbeCallBack and cleared again by TweenFinish within the same call.
    /// </summary>
    private bool isShow = false;
    /// <summary>
    /// Per-kind completion flags. RefreshTasks sets them both when a task's target is met and when
    /// only a waiting task is offered, so ButtonClick paths to an NPC instead of running the task's
    /// own auto-path.
    /// </summary>
    private bool OtherTaskCompleted = false;
    private bool WuZiCaiJiTaskCompleted = false;
    private bool ZMRCTaskCompleted = false;
    private bool SYSJTaskCompleted = false;
    public enum OtherTaskType
    {
        RiChangTask, //日常
        ExpFuBen,    //经验副本
        EveryDayDo,  //每日必做
    }
    /// <summary>
    /// Chooses what the other label does when no daily task is running: RiChangTask is the normal
    /// daily case, ExpFuBen and EveryDayDo are the fallback entries RefreshTasks sets when no
    /// PaoHuan task can be done.
    /// </summary>
    public OtherTaskType CurrOtherTaskType = OtherTaskType.RiChangTask;
    /// <summary>
    /// Main label text captured at the end of each main-task refresh that reaches SwitchToTask.
    /// </summary>
    private string OldMainTaskInfoStr = "";
    /// <summary>
    /// Object pools for XuanShang and ZhiXian rows. Rows are reused by switching them off and on;
    /// the only removal is Close clearing xuanShangTaskList, which does not destroy the rows.
    /// </summary>
    private List<GameObject> xuanShangTaskList = new List<GameObject>();
    private List<GameObject> zhiXianTaskItemList = new List<GameObject>();
    //是否能点击任务框，关闭框
    private bool canhideClose = true;

    /// <summary>
    /// True while the task area is open. CloseTesk flips it, RefreshButton and ShowTaskList place
    /// the arrow from it, and m_TaskBtnFunc passes it to the KaLiMaTemple panel.
    /// </summary>
    public bool isOpenPanel = true;
    Dictionary<GameObject, float> leaveDict = new Dictionary<GameObject, float>();
    #endregion VarIables


    #region InheritMethods

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_TaskBox;
    }
    /// <summary>
    /// Registers this instance, reparents the panel under the stage, sets initial visibility and
    /// reads the double-time window. It calls GetComponent on m_MainTaskInfo, so
    /// InitializeComponent must already have cached that label.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_MainTaskInfoTween = m_MainTaskInfo.GetComponent<TweenPosition>();

        // loc below is the same object just stored, read back through GameUIFrameLogic.
        Instance = this;
        GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic = Instance;
        TaskBoxMiniUILogic loc = GameUIFrameLogic.GetInstance().m_TaskBoxMiniUILogic;

        // After moving the panel under NewStage, localScale is reset to one so the panel keeps
        // unit scale under its new parent.
        loc.aTmUIPanel.transform.parent = GameAppRoot.m_MainGame.NewStage.transform;
        loc.aTmUIPanel.transform.localScale = Vector3.one;
        {
            // Visible only in a NormalCopy scene or on a KuaFu map; both checks pass -1 as their
            // map argument.
            if ((Global.GetMapSceneUIClass(-1) == SceneUIClasses.NormalCopy) || Global.isKuaFuMap(-1, true))
            {
                loc.bSetVisible = true;
            }
            else
            {
                loc.bSetVisible = false;
            }
        }
        // Each of the four lines reads the param again and splits it at ',' then ':'. A value with
        // fewer parts makes the indexing throw and a non-number makes int.Parse throw. Example:
        // "20:00,21:30" gives start 20:00 and end 21:30.
        _startHours = int.Parse(ConfigSystemParam.GetSystemParamByName("ZMRWDoubleTimes", true).Split(',')[0].Split(':')[0]);
        _startMinutes = int.Parse(ConfigSystemParam.GetSystemParamByName("ZMRWDoubleTimes", true).Split(',')[0].Split(':')[1]);
        _endHours = int.Parse(ConfigSystemParam.GetSystemParamByName("ZMRWDoubleTimes", true).Split(',')[1].Split(':')[0]);
        _endMinutes = int.Parse(ConfigSystemParam.GetSystemParamByName("ZMRWDoubleTimes", true).Split(',')[1].Split(':')[1]);
        // On a KuaFu map where the ShenYuanShangJin task cannot be taken, this switches the box to
        // the team tab.
        RefreshKuaFuState();
    }

    /// <summary>
    /// Snaps the arrow button and task container to the layout for isOpenPanel without a tween:
    /// open puts the arrow at x 35 and the container at x -20, closed puts them at 333 and -310.
    /// MakePixelPerfect resizes the sprite after its image changes.
    /// </summary>
    public void RefreshButton()
    {
        if (isOpenPanel)//打开界面
        {
            m_CloseBtn.spriteName = "RenWuXinXi_JianTou";
            m_CloseBtn.MakePixelPerfect();
            m_CloseBtn.transform.localPosition = new Vector3(35, -67, 0);
            // The open layout also requires aTmUIPanel; the closed layout checks only the
            // container.
            if (aTmUIPanel != null && m_TaskTransform != null)
            {
                m_TaskTransform.transform.localPosition = new Vector3(-20, 160, 0);
            }
        }
        else
        {
            m_CloseBtn.spriteName = "RenWuJianTou";
            m_CloseBtn.MakePixelPerfect();
            m_CloseBtn.transform.localPosition = new Vector3(333, -67, 0);
            if (m_TaskTransform != null)
            {
                m_TaskTransform.transform.localPosition = new Vector3(-310, 160, 0);
            }
        }
    }
    /// <summary>
    /// Assigned as m_aTMPanel.Callback in InitializeComponent and acts only while that panel's
    /// object is active. It restarts the hide timer of a visible completion effect, turns off the
    /// new-objective effect, repositions the table if it has rows, resets the scroll view,
    /// reapplies the open or closed layout through TweenFinish and refreshes the team panel.
    /// </summary>
    void OnEnalbeCallBack()
    {
        if (m_aTMPanel && m_aTMPanel.gameObject.activeSelf)
        {
            if (aTmUIPanel.gameObject.activeInHierarchy && m_renwuwancheng.activeInHierarchy)
            {
                // The coroutine hides m_renwuwancheng after 1.5 seconds, so a completion effect
                // that was left visible is cleared after the panel comes back.
                StartCoroutine(ShowEffect(), "TaskBoxMiniUILogic.ShowEffect", false);
            }
            ShowNewTaskTarget(false);
            isShow = true;
            // Reposition is skipped for an empty table; the scroll view is reset either way.
            if (m_TaskTable != null && m_TaskTable.transform.childCount > 0)
            {
                m_TaskTable.Reposition();
            }
            m_TaskScrollView.ResetPosition();

            TweenFinish();
            UpdateTeamPart();
        }
    }

    /// <summary>
    /// RefreshButton runs on every call; isShow only decides whether the flag gets cleared.
    /// </summary>
    private void TweenFinish()
    {
        RefreshButton();

        if (!isShow)
        {
            return;
        }

        isShow = false;
    }
    /// <summary>
    /// In a NormalCopy scene a request to show is dropped before reaching the base class, while a
    /// request to hide goes through. Every call that reaches the base also turns off the
    /// new-objective effect.
    /// </summary>
    protected override void SetVisible(bool bVisible)
    {
        SceneUIClasses E_fubenType = Global.GetMapSceneUIClass();
        if (E_fubenType == SceneUIClasses.NormalCopy)
        {
            if (bVisible)
            {
                return;
            }
        }

        base.SetVisible(bVisible);

        SetEffectEnable(false);
        ShowNewTaskTarget(false);
    }

    /// <summary>
    /// Resolves every child widget by name, then wires events. The two activity tip handlers
    /// registered here are unregistered in Close. hideInactive is turned on so inactive pooled rows
    /// are skipped when the table repositions. The team button sprite starts empty, so the task tab
    /// appears selected. InitUIEvent and RefreshTasks run after all lookups because they use the
    /// cached fields, and the last two lines tie aTmUIPanel to SetEffectEnable and m_aTMPanel to
    /// OnEnalbeCallBack.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        m_TaskBtn = GetSprite(TaskBtn);
        m_TeamBtn = GetSprite(TeamBtn);
        m_Zhuanzhi = GetSprite(Zhuanzhi);
        m_DescBtn = GetSprite(DescBtn);
        m_CloseBtn = GetSprite(CloseBtn);
        m_BackSprite = GetSprite(BackSprite);

        m_zhuanzhiinfo = GetLabel(zhuanzhiinfo);
        m_OtherTaskInfo = GetLabel(OtherTaskInfo);
        m_MainTaskInfo = GetLabel(MainTaskInfo);

        m_AnimMainTaskRect = GetGameObject(AnimMainTaskRect);
        m_Task = GetGameObject(Task);
        m_Team = GetGameObject(Team);
        m_member = GetGameObject(member);
        m_renwuwancheng = GetGameObject(renwuwancheng);
        m_newRenwumubiao = GetGameObject(newRenwumubiao);
        m_memberList = GetTable(memberList);
        m_TaskScrollView = GetUIScrollView(TaskScrollView);
        m_TaskTable = GetTable(TaskTable);
        m_TaskTransform = GetGameObject(TaskTransform);
        m_MenuUI = GetGameObject(MenuUI);

        #region 个人队伍
        m_TargetNameLb = GetLabel(n_TargetNameLb);
        m_ExpAddLb = GetLabel(n_ExpAddLb);
        m_ExpAddBar = GetGameObject(n_ExpAddBar);
        m_NoSearchingObj = GetGameObject(n_NoSearchingObj);
        m_SearchingObj = GetGameObject(n_SearchingObj);
        m_BtnCreateTeam = GetGameObject(n_BtnCreateTeam);
        m_BtnCancelSearch = GetGameObject(n_BtnCancelSearch);
        m_Slider = GetSlider(n_Slider);

        UIEventListener.Get(m_BtnCreateTeam).onClick = OnCreateTeamBtnClick;
        UIEventListener.Get(m_BtnCancelSearch).onClick = OnCancelSearchClick;

        m_TaskTable.hideInactive = true;

        ActivityTipManager.RegActivityTipItem((int)Active_EventType.TeamIcon, TeamActivityTipEventHandler);
        ActivityTipManager.RegActivityTipItem((int)Active_EventType.TeamIcon_MemberOffline, TeamMemberOfflineActivityTip);
        #endregion
        
        #region 物资采集
        m_WuZiCaiJiTaskInfo = GetLabel(WuZiCaiJiTaskInfo);
        #endregion

        #region 战盟日常
        m_ZhanMengRiCHangTaskInfo = GetLabel(ZhanMengRiCHangTaskInfo);
        m_ZMRCFXSpr = GetSprite(ZMRCFXSpr);
        m_YinDaoJianTou = GetGameObject(YinDaoJianTou);
        m_ZhanMengRiChangShuangBeiObj = GetGameObject(ZhanMengRiChangShuangBeiObj);
        #endregion

        #region 主任务引导箭头
        m_mainTaskGuideArrow = GetGameObject("MainTask_YinDaoJianTou");
        #endregion

        #region 神渊商金
        m_ShenYuanShangJinTaskInfo = GetLabel(ShenYuanShangJinTaskInfo);
        m_ShangJinDoubleTime = this.GetGameObject(ShangJinDoubleTime);
        #endregion

        UIEventListener.Get(m_CloseBtn.gameObject).onClick = CloseTesk;
        m_TeamBtn.spriteName = String.Empty;
        InitUIEvent();
        RefreshTasks();

        ShowEffect(true);
        aTmUIPanel.Callback = SetEffectEnable;
        m_aTMPanel.Callback = delegate (bool show) { OnEnalbeCallBack(); };
    }
    //对于按钮打开界面 写在界面上面去
    private void TeamActivityTipEventHandler(int type, ActivityTipItem args)
    {
        // Shows or hides the DuiWuTips child under the team button to match the tip's IsActive; if
        // that child does not exist nothing happens.
        Transform child = m_TeamBtn.transform.FindChild("DuiWuTips");
        if (child != null)
        {
            child.gameObject.SetActive(args.IsActive);
        }
    }

    private void TeamMemberOfflineActivityTip(int type, ActivityTipItem args)
    {
    }

    /// <summary>
    /// Used as aTmUIPanel.Callback. It never shows the completion effect itself: on true, while the
    /// panel object is active, it only starts the 1.5-second coroutine that hides it.
    /// </summary>
    public void SetEffectEnable(bool b)
    {
        if (b && aTmUIPanel.gameObject.activeSelf)
        {
            StartCoroutine(ShowEffect(), "TaskBoxMiniUILogic.ShowEffect", false);
        }
    }
    /// <summary>
    /// Shows or hides the task-complete effect. On true, while the panel is active in the
    /// hierarchy, the ShowEffect coroutine hides it again after 1.5 seconds; if the panel is
    /// inactive the effect stays until another call hides it.
    /// </summary>
    public void SetEffectEnable1(bool b)
    {
        m_renwuwancheng.SetActive(b);
        if (b && aTmUIPanel.gameObject.activeInHierarchy)
        {
            StartCoroutine(ShowEffect(), "TaskBoxMiniUILogic.ShowEffect", false);
        }
       
    }

    /// <summary>
    /// Parameterless overload used as the hide timer; ShowEffect(bool) further down is a different
    /// method that toggles m_AnimMainTaskRect.
    /// </summary>
    private IEnumerator ShowEffect()
    {
        yield return new WaitForSeconds(1.5f);
        SetEffectEnable1(false);
    }

    /// <summary>
    /// Turning the object off before on replays the effect even if it was already active; with show
    /// false it is only hidden, and a missing effect object is ignored.
    /// </summary>
    public void ShowNewTaskTarget(bool show = true)
    {
        if (m_newRenwumubiao != null)
        {
            if (show )
            {
                m_newRenwumubiao.SetActive(false);
                m_newRenwumubiao.SetActive(true);
            }
            else
            {
                m_newRenwumubiao.SetActive(false);
            }
               
            
        }
    }

    /// <summary>
    /// Waits 0.4 seconds so rows switched on or off and new label text are in place before the
    /// table repositions, then resets the scroll view and refreshes its panel to match the new
    /// layout.
    /// </summary>
    private IEnumerator SetReposition()
    {
        yield return new WaitForSeconds(0.4f);
        m_TaskTable.Reposition();
        m_TaskScrollView.ResetPosition();
        m_TaskScrollView.panel.Refresh();
    }

    /// <summary>
    /// Click handler of the arrow button. While canhideClose is true it toggles between closed
    /// (container tweens to x -310 in 0.1 seconds and ShowTaskList runs when the tween ends) and
    /// open (container placed at x -20). Outside that check, in the listed instance scenes
    /// fuBenDelegate is called on every click.
    /// </summary>
    public void CloseTesk(GameObject obj)
    {
        if (canhideClose) 
        {
            if (isOpenPanel)
            {
                // Begin reuses or adds a TweenPosition on the container. Because isOpenPanel
                // starts true, the first click takes this branch, so the component exists by the
                // time the open branch fetches it with GetComponent.
                TweenPosition F = TweenPosition.Begin(m_TaskTransform.gameObject, 0.1f, new Vector3(-310, 160f, 0));
                m_CloseBtn.gameObject.transform.localRotation = new Quaternion();
                // The last argument makes the callback one-shot, so each close adds ShowTaskList
                // for a single run.
                EventDelegate.Add(F.onFinished, ShowTaskList, true);
                m_CloseBtn.spriteName = "RenWuJianTou";
                m_CloseBtn.MakePixelPerfect();
                //刷新（布局位置有问题）
                m_TaskTable.enabled = false;
                m_TaskTable.enabled = true;
                isOpenPanel = false;
                // The member description button is hidden whenever the box closes.
                if (m_DescBtn.gameObject.activeSelf)
                {
                    m_DescBtn.gameObject.SetActive(false);
                }
                //播放声音
                RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Menu_Back");

            }
            else
            {
                // from and to are the same open position, so playing the tween places the
                // container at x -20 at once rather than sliding it; the arrow is moved to x 35
                // directly below.
                TweenPosition F = m_TaskTransform.gameObject.GetComponent<TweenPosition>();
                F.from = new Vector3(-20, 160f, 0);
                F.to = new Vector3(-20, 160f, 0);
                F.PlayForward();

                m_CloseBtn.gameObject.transform.localPosition = new Vector3(35, -67, 0);
                m_CloseBtn.gameObject.transform.localRotation = new Quaternion();
                m_CloseBtn.spriteName = "RenWuXinXi_JianTou";
                m_CloseBtn.MakePixelPerfect();
                m_TaskTable.enabled = false;
                m_TaskTable.enabled = true;
                isOpenPanel = true;
                //播放声音
                RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Menu_Spread");

            }
        }
        // Read again here because this part runs on every click, even when canhideClose blocked
        // the toggle above.
        SceneUIClasses curSceneType = Global.GetMapSceneUIClass();
        if (curSceneType == SceneUIClasses.BloodCastle
           || curSceneType == SceneUIClasses.Demon
           || curSceneType == SceneUIClasses.KFMiJiShouHuFuBen
           || curSceneType == SceneUIClasses.KaLiMaTemple
           || curSceneType == SceneUIClasses.GuZhanChang
           || curSceneType == SceneUIClasses.BossFamily
           || curSceneType == SceneUIClasses.LuoLanChengZhan
           || curSceneType == SceneUIClasses.ZhanMengJingjiChang
           || curSceneType == SceneUIClasses.TieXueLuJing
           || curSceneType == SceneUIClasses.HuanYingSiYuan
           || curSceneType == SceneUIClasses.LostTower
           || curSceneType == SceneUIClasses.DragonBattle
           || curSceneType == SceneUIClasses.TeamAltar
           || curSceneType == SceneUIClasses.CoupleCultivateFlower
           || LostCityInfoUILogic.InLostCity(curSceneType))
        {
            if (fuBenDelegate != null)
            {
                fuBenDelegate();
            }
        }
     }
    /// <summary>
    /// Runs once after the close tween ends: it moves the arrow to x 333 only if the box is still
    /// closed, then starts the delayed reposition.
    /// </summary>
    void ShowTaskList()
    {
        if (!isOpenPanel) {
            m_CloseBtn.gameObject.transform.localPosition = new Vector3(333, -67, 0);
        }
        StartCoroutine(SetReposition(), "TaskBoxMiniUILogic.SetReposition", false);
        EventDelegate.Remove(aTmUIPanel.gameObject.GetComponent<TweenPosition>().onFinished, ShowTaskList);

        EventDelegate.Remove(aTmUIPanel.gameObject.GetComponent<TweenPosition>().onFinished, TweenFinish);
    }

    /// <summary>
    /// Reopening an already open window runs Close first, which clears the XuanShang pool list and
    /// unregisters the activity tips, before the base class opens again and the prefab at
    /// UI_MAIN_LEFT_BOX_PATH loads; RefreshTeamYeQian then sets the member count on the team tab.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_MAIN_LEFT_BOX_PATH);
        OpenForm();
        RefreshTeamYeQian();
    }
    /// <summary>
    /// Clears the XuanShang pool list without destroying its rows, closes the base window and
    /// unregisters the two tip handlers registered in InitializeComponent. Instance is assigned
    /// this again, so the static keeps pointing at this object after closing.
    /// </summary>
    public override void Close()
    {
        xuanShangTaskList.Clear();
        base.Close();
        Instance = this;

        ActivityTipManager.UnRegActivityTipItem((int)Active_EventType.TeamIcon, TeamActivityTipEventHandler, true);
        ActivityTipManager.UnRegActivityTipItem((int)Active_EventType.TeamIcon_MemberOffline, TeamMemberOfflineActivityTip, true);
    }

    //界面层级
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    /// <summary>
    /// Null-safe toggle of the level-limit arrow; it calls SetActive only when the requested state
    /// differs from the current one.
    /// </summary>
    public void ShowYinDaoJianTou(bool show)
    {
        if (m_YinDaoJianTou != null)
        {
            if (show != m_YinDaoJianTou.activeSelf)
            {
                m_YinDaoJianTou.gameObject.SetActive(show);
            }
        }
    }

    //界面按钮事件
    private void InitUIEvent()
    {
        //主线任务
        UIEventListener.Get(m_MainTaskInfo.gameObject).onClick += (obj) =>
        {
            // InitUIEvent runs once from InitializeComponent. Several handlers below use +=, so a
            // second call would add duplicates, while those using = replace any earlier handler. A
            // click on the main label starts main-task guidance through ButtonClick.
            ButtonClick(TaskClasses.Main);
        };

        // onPress fires with b true on press and false on release: the ChooseSprite child follows
        // the press state, and the guide arrow is hidden on both.
        UIEventListener.Get(m_MainTaskInfo.gameObject).onPress += (obj, b) => {
            ShowYinDaoJianTou(false);
            m_MainTaskInfo.transform.FindChild("ChooseSprite").gameObject.SetActive(b);
        };

        //其他任务
        UIEventListener.Get(m_OtherTaskInfo.gameObject).onClick += (obj) =>
        {
            // The other label passes the class stored in _ActiveTaskClass, which ButtonClick
            // handles in its final daily-task branch.
            ButtonClick((TaskClasses)_ActiveTaskClass);
        };

        UIEventListener.Get(m_OtherTaskInfo.gameObject).onPress += (obj, b) => {
            ShowYinDaoJianTou(false);
            m_OtherTaskInfo.transform.FindChild("ChooseSprite").gameObject.SetActive(b);
        };

        //物资采集
        UIEventListener.Get(m_WuZiCaiJiTaskInfo.gameObject).onClick += (obj) =>
        {
            ButtonClick(TaskClasses.WuZiCaiJi);
        };

        UIEventListener.Get(m_WuZiCaiJiTaskInfo.gameObject).onPress += (obj, b) => {
            ShowYinDaoJianTou(false);
            m_WuZiCaiJiTaskInfo.transform.FindChild("ChooseSprite").gameObject.SetActive(b);
        };

        //战盟日常
        UIEventListener.Get(m_ZhanMengRiCHangTaskInfo.gameObject).onClick += (obj) =>
        {
            ButtonClick(TaskClasses.ZhanMengDaily);
        };

        UIEventListener.Get(m_ZhanMengRiCHangTaskInfo.gameObject).onPress += (obj, b) => {
            ShowYinDaoJianTou(false);
            m_ZhanMengRiCHangTaskInfo.transform.FindChild("ChooseSprite").gameObject.SetActive(b);
        };

        // The share sprite asks the server to share the current ZhanMengDaily task;
        // ZhanMengTaskFenXiangBack hides the sprite when the reply arrives.
        UIEventListener.Get(m_ZMRCFXSpr.gameObject).onClick += (obj) =>
        {
            FenXiangZhanMengRiChangTask();
        };

        // Task tab button; m_TaskBtnFunc switches back from the team panel or, when the task panel
        // is already showing, opens the full task window.
        UIEventListener.Get(m_TaskBtn.gameObject).onClick = (s) =>
        {
            m_TaskBtnFunc();
        };

        UIEventListener.Get(m_ShenYuanShangJinTaskInfo.gameObject).onClick = (s) =>
        {
            ButtonClick(TaskClasses.ShenYuanShangJin);
        };
        UIEventListener.Get(m_TeamBtn.gameObject).onClick = OnTeamBtnClick;

        // The ZhuanZhi label paths to the held ZhuanZhi task; if none is held any more, the click
        // hides the label and its icon instead.
        UIEventListener.Get(m_zhuanzhiinfo.gameObject).onClick = (s) =>
        {
            TaskData taskdata = null;
            Super.FindHavingMainTask((int)TaskClasses.ZhuanZhi, out taskdata);
            if (taskdata != null)
            {
                Super.ProccessAutoTaskFindRoad(taskdata.DoingTaskID, false, false);
            }
            else
            {
                m_Zhuanzhi.gameObject.SetActive(false);
                m_zhuanzhiinfo.gameObject.SetActive(false);
            }
        };

        // Requests the selected member's attributes; curSelectRoleID comes from the last member
        // menu that was opened.
        UIEventListener.Get(m_DescBtn.gameObject).onClick = (s) =>
        {
            if (curSelectRoleID < 0)
                return;

            GameInstance.Game.SpriteGetOtherAttrib(curSelectRoleID, false, -1);
        };

        // Puts a slot whose captain child is active first: a captain on the left returns -1, a
        // captain only on the right returns 1, and any other pair returns 0.
        m_memberList.onCustomSort = (Transform a, Transform b) =>
        {
            return GetGameObject(captain, a.gameObject).activeSelf ? -1 : GetGameObject(captain, b.gameObject).activeSelf ? 1 : 0;
        };
        // Only the left item is checked, so the ZhuanZhi row returns -1 when it is the first
        // argument and every other pair compares equal.
        m_TaskTable.onCustomSort = (Transform a, Transform b) =>
        {
            return a.gameObject == m_zhuanzhiinfo.gameObject ? -1 : 0;
        };
    }


    /// <summary>
    /// 组队
    /// </summary>
    public void TeamBtnClickHandler(bool openUI)
    {
        // Switches the box to the team tab and, when openUI is true, may also open a team window.
        // It needs role data; the current map's config row is looked up only for a non-negative
        // map code.
        if (Global.Data == null || Global.Data.roleData == null)
            return;

        SettingMapVO mapVO = null;
        if (Global.Data.roleData.MapCode >= 0)
        {
            mapVO = ConfigVO<SettingMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
        }

        // Maps whose config ID is 2000 or 2010 refuse the team tab with a hint and change nothing.
        if (mapVO.ID == 2000 || mapVO.ID == 2010)
        {
            Super.HintMainText(Localization.Get("STR_XINSHOUFUBENWUFA6751"));
            return;
        }
        // Mirrors the background for the team tab; m_TaskBtnFunc sets it back to unit scale.
        m_BackSprite.transform.localScale = new Vector3(1, -1, 1);
        // Stored in the static field so OnCreateTeamBtnClick can read the scene from the last tab
        // click.
        E_fubenType = Global.GetMapSceneUIClass();
        // In these scenes the team tab is only allowed when a copy team already exists.
        if (E_fubenType == SceneUIClasses.TieXueLuJing || E_fubenType == SceneUIClasses.DragonBattle || E_fubenType == SceneUIClasses.HuanYingSiYuan || LostCityInfoUILogic.InLostCity(E_fubenType) || E_fubenType == SceneUIClasses.PKKing)
        {
            if (Global.Data.CurrentCopyTeamData == null)
            {
                Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUYUN6493"));
                return;
            }
        }
        // Hides the current scene's own info panel, when that window is open, before the team
        // panel is shown; m_TaskBtnFunc shows the same panels again. LuoLanChengZhan refuses the
        // switch with a hint and leaves the tabs unchanged.
        switch (E_fubenType)
        {
            case SceneUIClasses.BloodCastle:
                YongZheTaskLogic YongZheTaskRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YongZheTask) as YongZheTaskLogic;
                //关闭浴血boss界面
                if (YongZheTaskRef != null && YongZheTaskRef.isOpen())
                {
                    YongZheTaskRef.m_InfoPanel.SetActive(false);
                }
                break;
            case SceneUIClasses.Demon:
                EMoGuangChangInfoLogic EmoGuangChangInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_EMoGuangChangInfo) as EMoGuangChangInfoLogic;
                //关闭恶魔广场界面
                if (EmoGuangChangInfoRef != null && EmoGuangChangInfoRef.isOpen())
                {
                    EmoGuangChangInfoRef.m_InfoPanel.SetActive(false);
                }
                break;
            case SceneUIClasses.KaLiMaTemple:
                JuQingFuBenTaskLogic JuQingFuBenTaskRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JuQingFuBenTaskLogic) as JuQingFuBenTaskLogic;
                //关闭玛雅神殿界面
                if (JuQingFuBenTaskRef != null && JuQingFuBenTaskRef.isOpen())
                {
                    JuQingFuBenTaskRef.m_InfoPanel.SetActive(false);
                }
                break;
            case SceneUIClasses.GuZhanChang:
                EMoFightingInfoLogic EmoFightingInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_EMoFightingInfo) as EMoFightingInfoLogic;
                //关闭恶魔广场界面
                if (EmoFightingInfoRef != null && EmoFightingInfoRef.isOpen())
                {
                    EmoFightingInfoRef.m_InfoPanel.SetActive(false);
                }
                break;
            case SceneUIClasses.ZhanMengJingjiChang:
                FightTeamArenaInfoLogic FightTeamArenaInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FightTeamArenaInfoUI) as FightTeamArenaInfoLogic;
                //关闭竞技场界面
                if (FightTeamArenaInfoRef != null && FightTeamArenaInfoRef.isOpen())
                {
                    FightTeamArenaInfoRef.m_InfoPanel.SetActive(false);
                }
                break;
            case SceneUIClasses.CoupleCultivateFlower:
               CoupleCultivateFubenUILogic SearchBloomingFlowerInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_CultivateFlowersTaskLogic) as CoupleCultivateFubenUILogic;
                //关闭夫妻副本界面
                if (SearchBloomingFlowerInfoRef != null && SearchBloomingFlowerInfoRef.isOpen())
                {
                    SearchBloomingFlowerInfoRef.SetInfoPanelVisible(false);
                }
                break;
            case SceneUIClasses.LuoLanChengZhan:
                Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUYUN6493"));
                return;
            case SceneUIClasses.DragonBattle:
                DragonBattleInfoLogic DragonBattleInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_DragonBattleInfo) as DragonBattleInfoLogic;
                //关闭龙城攻防战信息界面
                if (DragonBattleInfoRef != null && DragonBattleInfoRef.isOpen())
                {
                    DragonBattleInfoRef.SetInfoPanelVisible(false);
                }
                break;
            case SceneUIClasses.HuanYingSiYuan:
                HuanYingSiYuanInfoLogic HuanYingSiYuanInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HuanYingSiYuanInfo) as HuanYingSiYuanInfoLogic;
                //关闭幻影寺院信息界面
                if (HuanYingSiYuanInfoRef != null && HuanYingSiYuanInfoRef.isOpen())
                {
                    HuanYingSiYuanInfoRef.SetInfoPanelVisible(false);
                }
                break;
            case SceneUIClasses.LostTower:
                LostTowerInfoUILogic LostTowerInfoUILogicRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LostTowerInfo) as LostTowerInfoUILogic;
                //关闭封魔战场界面
                if (LostTowerInfoUILogicRef != null && LostTowerInfoUILogicRef.isOpen())
                {
                    LostTowerInfoUILogicRef.SetInfoPanelVisible(false);
                }
                break;
            case SceneUIClasses.ShuiJingHuanJing:
                ShuiJingHuanJingTaskLogic ShuiJingHuanJingTaskLogicRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_XinChenTask) as ShuiJingHuanJingTaskLogic;
                //关闭水晶幻境界面
                if (ShuiJingHuanJingTaskLogicRef != null && ShuiJingHuanJingTaskLogicRef.isOpen())
                {
                    ShuiJingHuanJingTaskLogicRef.m_InfoPanel.SetActive(false);
                }
                break;
            case SceneUIClasses.ElementPracticeMap:
                ElementPracticeTaskUILogic ElementPracticeTaskUILogicRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ElementPracticeTask) as ElementPracticeTaskUILogic;
                if (ElementPracticeTaskUILogicRef != null && ElementPracticeTaskUILogicRef.isOpen())
                {
                    ElementPracticeTaskUILogicRef.SetDetailInfoPanelState(false);
                }
                break;

            case SceneUIClasses.KFMiJiShouHuFuBen:
                ZuduiFubenDamageBox KeaFuMiJiShouHuInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ZuDuiDamageBox) as ZuduiFubenDamageBox;
                //关闭跨服密集信息界面
                if (KeaFuMiJiShouHuInfoRef != null && KeaFuMiJiShouHuInfoRef.isOpen())
                {
                    if (KeaFuMiJiShouHuInfoRef.g_ParUI != null)
                    {
                        KeaFuMiJiShouHuInfoRef.g_ParUI.SetActive(false);//关闭野外boss已经个人伤害排名
                    }
                }

                break;
            // BossFamily falls through to TeamAltar, so both hide the BossJiTan info panel.
            case SceneUIClasses.BossFamily:/*开启全民寄坛副本界面按钮*/
            case SceneUIClasses.TeamAltar:
                BossJiTanInfoLogic BossJiTanInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BossJiTanInfo) as BossJiTanInfoLogic;
                //关闭全民寄坛界面
                if (BossJiTanInfoRef != null && BossJiTanInfoRef.isOpen())
                {
                    BossJiTanInfoRef.SetInfoPanelVisible(false);
                }
                break;
            // TieXueLuJing has two info windows, and both are hidden.
            case SceneUIClasses.TieXueLuJing:
                WangZheXiaGuInfo WangZheXiaGuInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WangZheXiaGuInfo) as WangZheXiaGuInfo;
                //关闭王者峡谷界面
                if (WangZheXiaGuInfoRef != null && WangZheXiaGuInfoRef.isOpen())
                {
                    WangZheXiaGuInfoRef.SetInfoPanelVisible(false);
                }
                TieXueLuJingInfoLogic TieXueLuJingInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TieXueLuJingInfo) as TieXueLuJingInfoLogic;
                //关闭铁血峡谷界面
                if (TieXueLuJingInfoRef != null && TieXueLuJingInfoRef.isOpen())
                {
                    TieXueLuJingInfoRef.SetInfoPanelVisible(false);
                }
                break;
            default:
                break;
        }

        // Tab visuals: the team button gets the selected sprite and a plain label, the task button
        // loses its sprite and its label gets a gradient. m_TaskBtnFunc applies the mirror image
        // of these settings.
        RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Window_OpenTeam");
        m_TaskBtn.spriteName = String.Empty;
        m_TeamBtn.spriteName = "RenWuAnNiu";
        // Both tab labels are taken from the first child of each button, which must carry a
        // UILabel or the property writes below throw.
        var label = m_TaskBtn.transform.GetChild(0).GetComponent<UILabel>();
        label.applyGradient = true;
        label.gradientTop = TMUITool.HexToColorEx(0xffffff);
        label.gradientBottom = TMUITool.HexToColorEx(0xA8B5C5);
        label.color = TMUITool.HexToColorEx(0xffffff);

        var tlabel = m_TeamBtn.transform.GetChild(0).GetComponent<UILabel>();
        tlabel.applyGradient = false;
        tlabel.color = TMUITool.HexToColorEx(0xffffff);

        // With no team the target list window opens. With a team, the team window opens only if
        // the team panel was already showing, because m_Team is activated further down: the first
        // click just switches tabs and the second opens the window.
        if (openUI)
        {
            // In these four scenes no window opens and a hint is shown instead, but the tab still
            // switches below.
            if (E_fubenType != SceneUIClasses.TieXueLuJing && E_fubenType != SceneUIClasses.DragonBattle
                && E_fubenType != SceneUIClasses.HuanYingSiYuan && E_fubenType != SceneUIClasses.KFMiJiShouHuFuBen)
            {
                if (Global.Data.CurrentCopyTeamData == null)
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_TeamNewTargetList, true, false, true, true, null);
                }
                else if (m_Team.activeSelf)
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_TeamNewShow, true, false, true, true, null);
                }
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_FUBENNEIWUFAZUO328"));
            }
        }


        // Panels switch after the window logic, then the team panel is filled from current team
        // data.
        m_Task.SetActive(false);
        m_Team.SetActive(true);

        UpdateTeamPart();
    }

    /// <summary>
    /// The team tab click always takes the window path (openUI true).
    /// </summary>
    private void OnTeamBtnClick(GameObject go)
    {
        TeamBtnClickHandler(true);
    }

    //主要业务函数
    public void m_TaskBtnFunc()
    {
        // && binds tighter than ||, so on a KuaFu map the task tab is refused either when
        // ShenYuanShangJin data exists and FinishTimes has reached DayMaxNum, or when function 352
        // is forbidden. Example: DayMaxNum "5" with FinishTimes 5 refuses; FinishTimes 4 passes.
        if (Global.isKuaFuMap(-1, false) && TaskManager.SYSJTaskData != null && TaskManager.SYSJTaskData.FinishTimes >= int.Parse(KFTaskConfigsVO.GetParamsByName("DayMaxNum"))
            || Global.isKuaFuMap(-1, false) && Global.IsForbidFun(352))
        {
            Super.HintMainText(Localization.Get("STR_SHENYUANWEIMIANZHONGREN6752"));
            return;
        }

        m_BackSprite.transform.localScale = Vector3.one;
        E_fubenType = Global.GetMapSceneUIClass();
        // Most scenes re-show the info panel hidden by TeamBtnClickHandler. GuZhanChang instead
        // hides its panel and then acts like the default case: if the task panel is already
        // showing the full task window opens, otherwise the task panel is shown.
        switch (E_fubenType)
        {
            case SceneUIClasses.BloodCastle:
                YongZheTaskLogic YongZheTaskRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YongZheTask) as YongZheTaskLogic;
                //开启浴血boss界面
                if (YongZheTaskRef != null && YongZheTaskRef.isOpen())
                {
                    YongZheTaskRef.m_InfoPanel.SetActive(true);
                }
                break;
            case SceneUIClasses.Demon:
                EMoGuangChangInfoLogic EmoGuangChangInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_EMoGuangChangInfo) as EMoGuangChangInfoLogic;
                //开启恶魔广场界面
                if (EmoGuangChangInfoRef != null && EmoGuangChangInfoRef.isOpen())
                {
                    EmoGuangChangInfoRef.m_InfoPanel.SetActive(true);
                }
                break;
            case SceneUIClasses.KaLiMaTemple:
                JuQingFuBenTaskLogic JuQingFuBenTaskRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JuQingFuBenTaskLogic) as JuQingFuBenTaskLogic;
                //开启玛雅神殿界面
                if (JuQingFuBenTaskRef != null && JuQingFuBenTaskRef.isOpen())
                {
                    JuQingFuBenTaskRef.m_InfoPanel.SetActive(true);
                    // The KaLiMaTemple panel is also told whether the box is open, so it can
                    // adjust to it.
                    JuQingFuBenTaskRef.RefreshVisibleByTaskBoxMiniUI(isOpenPanel);
                }
                break;
            case SceneUIClasses.GuZhanChang:
                EMoFightingInfoLogic EmoFightingInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_EMoFightingInfo) as EMoFightingInfoLogic;
                //关闭恶魔广场界面
                if (EmoFightingInfoRef != null && EmoFightingInfoRef.isOpen())
                {
                    EmoFightingInfoRef.m_InfoPanel.SetActive(false);
                }

                m_TaskBtn.transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("STR_TASKMINI_TASKLABEL");
                this.ShowYinDaoJianTou(false);
                if (m_Task.activeSelf)
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, true, false, false, true, null);
                }
                else
                {
                    m_Task.SetActive(true);
                }
                break;
            case SceneUIClasses.ZhanMengJingjiChang:
                FightTeamArenaInfoLogic FightTeamArenaInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FightTeamArenaInfoUI) as FightTeamArenaInfoLogic;
                //开启竞技场界面
                if (FightTeamArenaInfoRef != null && FightTeamArenaInfoRef.isOpen())
                {
                    FightTeamArenaInfoRef.m_InfoPanel.SetActive(true);
                }
                break;
            case SceneUIClasses.CoupleCultivateFlower:
                CoupleCultivateFubenUILogic SearchBloomingFlowerInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_CultivateFlowersTaskLogic) as CoupleCultivateFubenUILogic;
                //开启夫妻副本界面
                if (SearchBloomingFlowerInfoRef != null && SearchBloomingFlowerInfoRef.isOpen())
                {
                    SearchBloomingFlowerInfoRef.SetInfoPanelVisible(true);
                }
                break;
            case SceneUIClasses.LuoLanChengZhan:
                CastleWarInfoUILogic CastleWarInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CastleWarInfoUI) as CastleWarInfoUILogic;
                //开启攻城战信息界面
                if (CastleWarInfoRef != null && CastleWarInfoRef.isOpen())
                {
                    CastleWarInfoRef.m_InfoPanel.SetActive(true);
                }
                break;
            case SceneUIClasses.HuanYingSiYuan:
                HuanYingSiYuanInfoLogic HuanYingSiYuanInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HuanYingSiYuanInfo) as HuanYingSiYuanInfoLogic;
                //开启幻影寺院信息界面
                if (HuanYingSiYuanInfoRef != null && HuanYingSiYuanInfoRef.isOpen())
                {
                    HuanYingSiYuanInfoRef.SetInfoPanelVisible(true);
                }
                break;
            case SceneUIClasses.ShuiJingHuanJing:
                ShuiJingHuanJingTaskLogic ShuiJingHuanJingTaskLogicRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_XinChenTask) as ShuiJingHuanJingTaskLogic;
                //开启水晶幻境界面
                if (ShuiJingHuanJingTaskLogicRef != null && ShuiJingHuanJingTaskLogicRef.isOpen())
                {
                    ShuiJingHuanJingTaskLogicRef.m_InfoPanel.SetActive(true);
                }
                break;
            case SceneUIClasses.ElementPracticeMap:
                ElementPracticeTaskUILogic ElementPracticeTaskUILogicRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ElementPracticeTask) as ElementPracticeTaskUILogic;
                if (ElementPracticeTaskUILogicRef != null && ElementPracticeTaskUILogicRef.isOpen())
                {
                    ElementPracticeTaskUILogicRef.SetDetailInfoPanelState(true);
                }
                break;
            case SceneUIClasses.KFMiJiShouHuFuBen:
                ZuduiFubenDamageBox KeaFuMiJiShouHuInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_ZuDuiDamageBox) as ZuduiFubenDamageBox;
                //开启跨服密集信息界面
                if (KeaFuMiJiShouHuInfoRef != null && KeaFuMiJiShouHuInfoRef.isOpen())
                {
                    if (KeaFuMiJiShouHuInfoRef.g_ParUI != null)
                    {
                        KeaFuMiJiShouHuInfoRef.g_ParUI.SetActive(true);//开启个人伤害排名
                    }
                }
                break;
            case SceneUIClasses.BossFamily:/*开启全民寄坛副本界面按钮*/
            case SceneUIClasses.TeamAltar:
                BossJiTanInfoLogic BossJiTanInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_BossJiTanInfo) as BossJiTanInfoLogic;
                //开启全民寄坛界面
                if (BossJiTanInfoRef != null && BossJiTanInfoRef.isOpen())
                {
                    BossJiTanInfoRef.SetInfoPanelVisible(true);
                }
                break;
            case SceneUIClasses.TieXueLuJing:
                WangZheXiaGuInfo WangZheXiaGuInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_WangZheXiaGuInfo) as WangZheXiaGuInfo;
                //开启王者峡谷界面
                if (WangZheXiaGuInfoRef != null && WangZheXiaGuInfoRef.isOpen())
                {
                    WangZheXiaGuInfoRef.SetInfoPanelVisible(true);
                }
                TieXueLuJingInfoLogic TieXueLuJingInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TieXueLuJingInfo) as TieXueLuJingInfoLogic;
                //开启铁血峡谷界面
                if (TieXueLuJingInfoRef != null && TieXueLuJingInfoRef.isOpen())
                {
                    TieXueLuJingInfoRef.SetInfoPanelVisible(true);
                }
                break;
            case SceneUIClasses.DragonBattle:
                DragonBattleInfoLogic DragonBattleInfoRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_DragonBattleInfo) as DragonBattleInfoLogic;
                //开启龙城攻防战信息界面
                if (DragonBattleInfoRef != null && DragonBattleInfoRef.isOpen())
                {
                    DragonBattleInfoRef.SetInfoPanelVisible(true);
                }
                break;
            case SceneUIClasses.LostTower:
                LostTowerInfoUILogic LostTowerInfoUILogicRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LostTowerInfo) as LostTowerInfoUILogic;
                //开启封魔战场界面
                if (LostTowerInfoUILogicRef != null && LostTowerInfoUILogicRef.isOpen())
                {
                    LostTowerInfoUILogicRef.SetInfoPanelVisible(true);
                }
                break;
            // LostCity and its numbered variants share one info window. The local declared in this
            // case is reused by the later cases, because all sections of a switch share one scope.
            case SceneUIClasses.LostCity:
                LostCityInfoUILogic LostCityInfoUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_LostCityInfo) as LostCityInfoUILogic;
                if (LostCityInfoUILogic != null && LostCityInfoUILogic.isOpen())
                {
                    LostCityInfoUILogic.SetInfoPanelVisible(true);
                }
                break;
            case SceneUIClasses.LostCity1:
                 LostCityInfoUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_LostCityInfo) as LostCityInfoUILogic;
                if (LostCityInfoUILogic != null && LostCityInfoUILogic.isOpen())
                {
                    LostCityInfoUILogic.SetInfoPanelVisible(true);
                }
                break;
            case SceneUIClasses.LostCity2:
                 LostCityInfoUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_LostCityInfo) as LostCityInfoUILogic;
                if (LostCityInfoUILogic != null && LostCityInfoUILogic.isOpen())
                {
                    LostCityInfoUILogic.SetInfoPanelVisible(true);
                }
                break;
            case SceneUIClasses.LostCity3:
                 LostCityInfoUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_LostCityInfo) as LostCityInfoUILogic;
                if (LostCityInfoUILogic != null && LostCityInfoUILogic.isOpen())
                {
                    LostCityInfoUILogic.SetInfoPanelVisible(true);
                }
                break;
            case SceneUIClasses.LostCity4:
                 LostCityInfoUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_LostCityInfo) as LostCityInfoUILogic;
                if (LostCityInfoUILogic != null && LostCityInfoUILogic.isOpen())
                {
                    LostCityInfoUILogic.SetInfoPanelVisible(true);
                }
                break;
            default:
                {
                    m_TaskBtn.transform.GetChild(0).GetComponent<UILabel>().text = Localization.Get("STR_TASKMINI_TASKLABEL");
                    this.ShowYinDaoJianTou(false);
                    if (m_Task.activeSelf)
                    {
                        TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, true, false, false, true, null);
                    }
                    else
                    {
                        m_Task.SetActive(true);
                    }
                }
                break;
        }

        // Mirror of the tab visuals set in TeamBtnClickHandler: the task button now carries the
        // selected sprite.
        m_TaskBtn.spriteName = "RenWuAnNiu";
        m_TeamBtn.spriteName = String.Empty;

        var tlabel = m_TeamBtn.transform.GetChild(0).GetComponent<UILabel>();
        tlabel.applyGradient = true;
        tlabel.gradientTop = TMUITool.HexToColorEx(0xffffff);
        tlabel.gradientBottom = TMUITool.HexToColorEx(0xA8B5C5);
        tlabel.color = TMUITool.HexToColorEx(0xffffff);

        var label = m_TaskBtn.transform.GetChild(0).GetComponent<UILabel>();
        label.applyGradient = false;
        label.color = TMUITool.HexToColorEx(0xffffff);

        // The delayed reposition starts only while the panel is active in the hierarchy.
        m_Team.SetActive(false);
        if (aTmUIPanel != null && aTmUIPanel.gameObject.activeInHierarchy)
        {
            StartCoroutine(SetReposition(), "TaskBoxMiniUILogic.SetReposition", false);
        }
    }

    #region 队伍成员相关

    /// <summary>
    /// Separate entry point that does the same as UpdateTeamPart.
    /// </summary>
    public void RefreshTeamList()
    {
        UpdateTeamPart();
    }

    /// <summary>
    /// Repositions the member table after Delay_Time seconds.
    /// </summary>
    private IEnumerator RefreshDelayMemberList()
    {
        yield return new WaitForSeconds(Delay_Time);
        m_memberList.Reposition();
    }
    //点击队员
    private void ClickMemberItem(GameObject go)
    {
        // Opens the context menu for a member slot; nothing happens without a team or in the four
        // scenes where team actions are blocked.
        if (!TeamUIManager.HasTeam)
        {
            return;
        }

        var evtScene = Global.GetMapSceneUIClass();
        if (evtScene == SceneUIClasses.TieXueLuJing || evtScene == SceneUIClasses.DragonBattle || evtScene == SceneUIClasses.HuanYingSiYuan || evtScene == SceneUIClasses.KFMiJiShouHuFuBen)
        {
            return;
        }

        // SetTeamMember names each slot after its role id and an empty slot "-1", so an empty slot
        // parses to -1, finds no member and hides the description button. A name that is not a
        // number makes int.Parse throw.
        int roleId = int.Parse(go.name);
        curSelectRoleID = roleId;

        var tmd = roleId > 0 ? TeamUIManager.GetCopyMemberTeamData(roleId) : null;
        if (tmd == null)
        {
            m_DescBtn.gameObject.SetActive(false);
            curSelectRoleID = -1;
            return;
        }

        // The menu is placed under the slot's menuPos child at depth 2900.
        Transform parent = GetGameObject(n_menuPos, go).transform;
        int depth = 2900;

        // followFightingWithMember is true only while following this member. With FollowAutoFight
        // it decides which of the first two entries stops following: following this member with
        // FollowAutoFight true makes entry 1 stop it, while entry 2 would restart it with
        // FollowAutoFight false.
        bool followFightingWithMember = Global.Data.AutoFightData.FollowFighting && Global.Data.AutoFightData.FollowRoleID == roleId;
        bool followAutoFight = Global.Data.AutoFightData.FollowAutoFight;
        // The leader gets five entries for another member, keys 3 and 4 calling
        // RequestChangeLeader and RequestKickOutTeam and key 5 the flower window; for the player's
        // own slot leader and member get the same two entries.
        if (TeamUIManager.IsMeLeader)
        {
            if (roleId == Global.Data.RoleID)
            {
                var dic = new Dictionary<int, string>
                {
                    {1,Localization.Get("STR_FASONGZUOBIAO6753")},
                    {2,Localization.Get("STR_LIKAIDUIWU1005")},
                };

                // Key 1 posts the player's position to chat, key 2 asks to leave the team.
                TMUITool.ShowMenuWidget(dic, (int key) =>
                {
                    if (key == 1)
                    {
                        SendZuoBiao();
                    }
                    else if (key == 2)
                    {
                        TeamUIManager.RequestLeaveTeam();
                    }
                }, parent, depth, false);
            }
            else
            {
                var dic = new Dictionary<int, string>
                {
                    { 1, (followFightingWithMember && followAutoFight) ? Localization.Get("STR_QUXIAOGENZHAN6755") : Localization.Get("STR_GENSUIZHANDOU6756")},
                    {2,(followFightingWithMember && !followAutoFight) ? Localization.Get("STR_QUXIAOGENSUI6757") : Localization.Get("STR_GENSUIQIANWANG6758") },
                    {3,Localization.Get("STR_YIJIAODUICHANG6759")},
                    {4,Localization.Get("STR_TICHUDUIWU3913")},
                    {5,Localization.Get("STR_ZENGSONGXIANHUA46")},
                };

                TMUITool.ShowMenuWidget(dic, (int key) =>
                {
                    if (key == 1)
                    {
                        // Key 1: if already following this member with FollowAutoFight, following
                        // stops; otherwise the member must be online, and FollowAutoFight is set
                        // to true before StartAutoFollowFight so the follow starts in that mode.
                        if (followFightingWithMember && followAutoFight)//跟斩模式
                        {
                            Global.Data.GameScene.StopAutoFollowFight();
                        }
                        else//追随
                        {
                            if (tmd.OnlineState != (int)OnlineStates.ONLINE)//对方离线
                            {
                                Super.HintMainText(Localization.Get("STR_DUIFANGYILIXIANWU450"));
                                return;
                            }

                            Global.Data.AutoFightData.FollowAutoFight = true;
                            var map = tmd.MapCode;

                            Global.Data.GameScene.StartAutoFollowFight(roleId);
                        }
                    }
                    else if (key == 2)
                    {
                        // Key 2 mirrors key 1 with FollowAutoFight false.
                        if (followFightingWithMember && !followAutoFight)//跟随模式
                        {
                            Global.Data.GameScene.StopAutoFollowFight();
                        }
                        else//跟斩
                        {
                            if (tmd.OnlineState != (int)OnlineStates.ONLINE)//对方离线
                            {
                                Super.HintMainText(Localization.Get("STR_DUIFANGYILIXIANWU451"));
                                return;
                            }
                            Global.Data.AutoFightData.FollowAutoFight = false;
                            var map = tmd.MapCode;
                            Global.Data.GameScene.StartAutoFollowFight(roleId);
                        }
                    }

                    // Keys 3 to 5 form a separate if chain after the key 1 and 2 chain; a single
                    // key value still runs only one branch.
                    if (key == 3)
                    {
                        TeamUIManager.RequestChangeLeader(roleId);
                    }
                    else if (key == 4)
                    {
                        TeamUIManager.RequestKickOutTeam(roleId);
                    }
                    else if (key == 5)
                    {
                        // Flowers need the member online, the Flower function open and a
                        // ZhanMengLingDi or NormalCopy scene; the flower window then opens and, if
                        // it reports open, targets this member. KuaFu maps and other scenes get
                        // different hints.
                        if (tmd.OnlineState != (int)OnlineStates.ONLINE)//对方离线
                        {
                            Super.HintMainText(Localization.Get("STR_DUIFANGYILIXIANWU506"));
                            return;
                        }
                        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Flower, false, false))
                        {
                            Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"));
                            return;
                        }
                        if (Global.GetMapSceneUIClass() == SceneUIClasses.ZhanMengLingDi || Global.GetMapSceneUIClass() == SceneUIClasses.NormalCopy)
                        {
                            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FlowerUI, true, false, true, true, null);
                            FlowerUILogic flowerBlessMemberOut = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FlowerUI) as FlowerUILogic;
                            if (flowerBlessMemberOut != null && flowerBlessMemberOut.isOpen())
                            {
                                flowerBlessMemberOut.InitTargetData(tmd.RoleID);
                            }
                        }
                        else if (Global.isKuaFuMap(-1, true))
                        {
                            Super.HintMainText(Localization.Get("STR_WUFAZAIKUAFUSHI335"));
                            return;
                        }

                        else
                        {
                            Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUYUN155"));
                            return;
                        }
                    }
                }, parent, depth, false);
            }
        }
        else
        {
            // Non-leaders get the same self menu; for other members they get three entries, with
            // key 3 as the flower entry instead of the leader actions.
            if (roleId == Global.Data.RoleID)
            {
                var dic = new Dictionary<int, string>
                {
                    {1,Localization.Get("STR_FASONGZUOBIAO6753")},
                    {2,Localization.Get("STR_LIKAIDUIWU1005")},
                };

                TMUITool.ShowMenuWidget(dic, (int key) =>
                {
                    if (key == 1)
                    {
                        SendZuoBiao();
                    }
                    else if (key == 2)
                    {
                        TeamUIManager.RequestLeaveTeam();
                    }
                }, parent, depth, false);
            }
            else
            {
                var dic = new Dictionary<int, string>
                {
                    { 1, (followFightingWithMember && followAutoFight) ? Localization.Get("STR_QUXIAOGENZHAN6755") : Localization.Get("STR_GENSUIZHANDOU6756")},
                    {2,(followFightingWithMember && !followAutoFight) ? Localization.Get("STR_QUXIAOGENSUI6757") : Localization.Get("STR_GENSUIQIANWANG6758") },
                    {3,Localization.Get("STR_ZENGSONGXIANHUA46")},
                };

                TMUITool.ShowMenuWidget(dic, (int key) =>
                {
                    if (key == 1)
                    {
                        if (followFightingWithMember && followAutoFight)//跟斩模式
                        {
                            Global.Data.GameScene.StopAutoFollowFight();
                        }
                        else//追随
                        {
                            if (tmd.OnlineState != (int)OnlineStates.ONLINE)//对方离线
                            {
                                Super.HintMainText(Localization.Get("STR_DUIFANGYILIXIANWU450"));
                                return;
                            }

                            Global.Data.AutoFightData.FollowAutoFight = true;
                            var map = tmd.MapCode;

                            Global.Data.GameScene.StartAutoFollowFight(roleId);
                        }
                    }
                    else if (key == 2)
                    {
                        if (followFightingWithMember && !followAutoFight)//跟随模式
                        {
                            Global.Data.GameScene.StopAutoFollowFight();
                        }
                        else//跟斩
                        {
                            if (tmd.OnlineState != (int)OnlineStates.ONLINE)//对方离线
                            {
                                Super.HintMainText(Localization.Get("STR_DUIFANGYILIXIANWU451"));
                                return;
                            }

                            Global.Data.AutoFightData.FollowAutoFight = false;
                            var map = tmd.MapCode;
                            Global.Data.GameScene.StartAutoFollowFight(roleId);
                        }
                    }

                    else if (key == 3)
                    {
                        if (tmd.OnlineState != (int)OnlineStates.ONLINE)//对方离线
                        {
                            Super.HintMainText(Localization.Get("STR_DUIFANGYILIXIANWU506"));
                            return;
                        }
                        if (!GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.Flower, false, false))
                        {
                            Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"));
                            return;
                        }
                        if (Global.GetMapSceneUIClass() == SceneUIClasses.ZhanMengLingDi || Global.GetMapSceneUIClass() == SceneUIClasses.NormalCopy)
                        {
                            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FlowerUI, true, false, true, true, null);
                            FlowerUILogic flowerBlessMemberIn = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FlowerUI) as FlowerUILogic;
                            if (flowerBlessMemberIn != null && flowerBlessMemberIn.isOpen())
                            {
                                flowerBlessMemberIn.InitTargetData(tmd.RoleID);
                            }
                        }
                        else if (Global.isKuaFuMap(-1, true))
                        {
                            Super.HintMainText(Localization.Get("STR_WUFAZAIKUAFUSHI335"));
                            return;
                        }
                        else
                        {
                            Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUYUN155"));
                            return;
                        }
                    }
                }, parent, depth, false);
            }
        }
    }

    /// <summary>
    /// Teleports to a map. Allowed only from NormalCopy or ZhanMengLingDi scenes; while
    /// CloseLianZhanGuWu is set only map codes 10, 11, 20 and 21 pass, and a ChuanGong action
    /// blocks it.
    /// </summary>
    private void TransToMap(int mapCode)
    {
        if (Global.GetMapSceneUIClass() != SceneUIClasses.NormalCopy &&
            Global.GetMapSceneUIClass() != SceneUIClasses.ZhanMengLingDi)
        {
            return;
        }

        if (Global.CloseLianZhanGuWu == true)
        {
            if (10 != mapCode && 11 != mapCode && 20 != mapCode && 21 != mapCode)
            {
                Super.HintMainText(Localization.Get("STR_DITUSHANGWEIKAIFANG2250"));
                return;
            }
        }
        if (PlayZone.GetInstance().scene.Leader.Action == GActions.ChuanGong)
        {
            Super.HintMainText(Localization.Get("STR_ZHENGZAILINGHUNCHUANDAO2251"));
            return;
        }

        SettingMapVO mapVO = ConfigVO<SettingMapVO>.Instance.GetData(mapCode);
        // Cost defaults to 2000 when the map has no config row, otherwise ShiJieChuanSong. A VIP
        // level at or above the VIPChuanSong param skips the money check. Example: no row, VIP
        // below the param and Money1 1500 gives the money hint.
        int needMoney = 2000;
        if (mapVO != null)
        {
            needMoney = mapVO.ShiJieChuanSong;
        }

        string spareInt16 = ConfigSystemParam.GetSystemParamByName("VIPChuanSong", true);
        bool useVip = VipManager.GetVIPLeve() >= Convert.ToInt32(spareInt16);

        if (!useVip && needMoney > Global.Data.roleData.Money1)
        {
            Super.HintMainText(Localization.Get("STR_JINBIBUZUGENSUI6762"));
            return;
        }

        // OnPreChangeMap returning true stops the teleport here.
        if (PlayZone.OnPreChangeMap(mapCode, 0))
            return;

        // Travelling to the current map is refused with a hint.
        if (Global.Data.roleData.MapCode == mapCode)
        {
            Super.HintMainText(TMUITool.GetStringByLocalization("STR_MA_SAME_MAP"));
            return;
        }

        GameInstance.Game.SpriteGotToMap(mapCode);
    }

    /// <summary>
    /// Posts the player's map and position to chat as a link; only Normal map types are allowed.
    /// </summary>
    private void SendZuoBiao()
    {
        if (ConfigMap.GetMapType(Global.Data.roleData.MapCode) != MapTypes.Normal)
        {
            Super.HintMainText(Localization.Get("STR_CHANGGUIDITUCAIKE5538"));
            return;
        }

        String mapName = SettingMapVOLogic.GetMapNameByCode(Global.Data.roleData.MapCode);

        Transform getPlayZone = null;
        if (null == getPlayZone)
        {
            GameObject getCurObject = Global.Data.GameScene.Leader.The3DGameObject;
            getPlayZone = (null != getCurObject) ? getCurObject.transform : null;
        }
        string zuobiao_str = string.Empty;
        if (null != getPlayZone)
        {
            // Display coordinates come from the leader's 3D object, x and z truncated to int and
            // padded to two digits: 7.9 becomes "07" and 123.4 becomes "123". Without that object
            // the text stays empty.
            zuobiao_str = TMTools.GetString(string.Empty, string.Format("{0:d2}", (int)getPlayZone.localPosition.x ), ",", string.Format("{0:d2}", (int)getPlayZone.localPosition.z ));
        }

        string str_mapname = string.Format(TMTools.GetString("【", mapName, "：", zuobiao_str, "】"));

        // The link part carries the leader's Coordinate, which is separate from the 3D position
        // shown in the text.
        Point pt = Global.Data.GameScene.Leader.Coordinate;
        // Example before filtering: map 3 at (2400, 1800) gives "｛Map_3|2400|1800_End｝" followed
        // by the colored map text and a closing "｛-｝".
        var tempParams = TMTools.GetString("｛", "Map", "_", Global.Data.roleData.MapCode, "|", pt.X, "|", pt.Y, "_", "End", "｝", "{00FF00}", str_mapname, "{-}", "｛-｝");
        tempParams = Global.ReplaceFilterFileds(tempParams);
        // After the filter pass, 【 and 】 in the text are replaced by 『 and 』.
        tempParams = Global.StringReplaceAll(tempParams, "【", "『");
        tempParams = Global.StringReplaceAll(tempParams, "】", "』");

        // Sent with 4 as the channel argument and the formatted role name as sender.
        GameInstance.Game.SpriteSendChat(4, Global.FormatRoleName(Global.Data.roleData), string.Empty, tempParams, ChatType.TextOrSymbol, ChatMsgState.None, string.Empty, 0f);
    }

    /// <summary>
    /// Fills one member slot. A null member shows an empty slot: its icon is released and its
    /// cached openid cleared, the leave label shows the matching text or nothing, the content is
    /// hidden and the slot is named "-1". Otherwise the slot is named after the role id that
    /// ClickMemberItem parses.
    /// </summary>
    private void SetTeamMember(GameObject go, CopyTeamMemberData tmd, TeamUIManager.NewTeamAutoMatchState matchState = TeamUIManager.NewTeamAutoMatchState.NotMatch)
    {
        var content = GetGameObject(instate, go);
        ShowNetImage textureICon = GetNetImage("iconImg", go);
        var empty = GetGameObject(leave, go).GetComponent<UILabel>();

        if (tmd == null)
        {
            if (textureICon)
            {
                textureICon.ReleaseImage();
                Global.SetParamOb<string>(textureICon.gameObject, string.Empty);
            }
            empty.gameObject.SetActive(true);
            // Only the two match states listed set the text; any other state keeps what the label
            // already had.
            switch (matchState)
            {
                case TeamUIManager.NewTeamAutoMatchState.NotMatch:
                    empty.text = string.Empty;
                    break;
                case TeamUIManager.NewTeamAutoMatchState.Matching:
                    empty.text = Localization.Get("STR_ZHENGZAIPIPEIZHONG702");
                    break;
            }
            content.SetActive(false);
            go.name = "-1";
            return;
        }

        empty.text = string.Empty;
        content.SetActive(true);

        // CurrentCopyTeamData is read without a null check; both callers pass member data taken
        // from it.
        GetGameObject(captain, go).SetActive(tmd.RoleID == Global.Data.CurrentCopyTeamData.LeaderRoleID);

        go.name = tmd.RoleID.ToString();
        bool dead = tmd.NewCurrentLifeV <= 0;
        bool far = tmd.MapCode != Global.Data.roleData.MapCode;
        bool isSelf = tmd.RoleID == Global.Data.RoleID;

        var label_name = GetLabel(memberName, go);
        var label_level = GetLabel(level, go);
        var label_hp = GetLabel(hpinfo, go);
        var elementIcon = GetSprite("YsIcon", go);
        var hpBar = GetUIProgressBar(hpPt, go);
        if (textureICon != null)
        {
            // The openid last loaded is cached on the icon object, so the head image reloads only
            // when the openid changes; an empty openid reloads on every refresh.
            string checkopenid = Global.GetParamOb<string>(textureICon.gameObject);
            if (string.IsNullOrEmpty(tmd.openid) || !string.Equals(tmd.openid, checkopenid))
            {
                SetHeadIconTex(textureICon.gameObject, Global.CalcOriginalOccupationID(tmd.Occupation), tmd.openid, tmd.headIconURL, 45, 45, 3, false, true, false);
                Global.SetParamOb<string>(textureICon.gameObject, tmd.openid);
            }
        }

        label_name.text = tmd.RoleName;
        // Levels below 400 show as a plain level; from 400 on, the level is split into a DaShi
        // part shown through GetLaDingNum and a normal part.
        if (tmd.Level < 400)
        {
            label_level.text = string.Format(Localization.Get("STR_JI1986"), tmd.Level);
        }
        else
        {
            label_level.text = string.Format(Localization.Get("STR_DASHIJI452"), Global.GetLaDingNum(Global.GetDaShiLevel(tmd.Level)), Global.GetNormalLevel(tmd.Level));
        }
        // HP text is "current/max", for example "3200/5000", or a localized text when current HP
        // is 0 or less.
        label_hp.text = dead ? Localization.Get("STR_YIZHONGSHANG507") : tmd.NewCurrentLifeV + "/" + tmd.NewMaxLifeV;

        var farObj = GetGameObject("far", go);
        UISprite spHp = null;
        label_name.color = isSelf ? TMUITool.HexToColorEx(0x7AE47A) : TMUITool.HexToColorEx(0x8DACC8);
        if ((hpBar != null) && hpBar.foregroundWidget)
        {
            spHp = hpBar.foregroundWidget.GetComponent<UISprite>();
        }
        var deadObj = GetGameObject("dead", go);
        deadObj.SetActive(dead);

        // OffLine grays the HP bar and icon; FarAway keeps colors but shows the far marker; Near
        // shows neither. Any other result leaves them as they were.
        var distanceResult = TeamUIManager.GetTeamPlayerDistance(tmd.RoleID);
        switch (distanceResult)
        {
            case TeamUIManager.TeamDistanceType.OffLine:
                if (spHp) spHp.GrayScale = true;
                if (textureICon != null) textureICon.ToGrayBitmap = true;
                farObj.SetActive(false);
                break;
            case TeamUIManager.TeamDistanceType.Near:
                if (spHp) spHp.GrayScale = false;
                if (textureICon != null) textureICon.ToGrayBitmap = false;
                farObj.SetActive(false);
                break;
            case TeamUIManager.TeamDistanceType.FarAway:
                if (spHp) spHp.GrayScale = false;
                if (textureICon != null) textureICon.ToGrayBitmap = false;
                farObj.SetActive(true);
                break;
        }
        if (hpBar != null)
        {
            // Example: 3200 of 5000 gives 0.64. The division is done in float, so a max of 0 gives
            // infinity or NaN instead of an exception.
            hpBar.value = (float)tmd.NewCurrentLifeV / tmd.NewMaxLifeV;
        }

        GameObject obj_captain = GetGameObject(captain, go);
        UISprite sprite = obj_captain.GetComponent<UISprite>();
        // Alpha 1 or 0.01 follows the same leader test as the captain object's active state set
        // above.
        if (tmd.RoleID == Global.Data.CurrentCopyTeamData.LeaderRoleID)
        {
            sprite.alpha = 1;
        }
        else
        {
            sprite.alpha = 0.01f;
        }

        if (elementIcon != null)
        {
            bool isElementGuardOpened = false;
            string iconSpriteName = string.Empty;
            int elementGoodsId = 0;
            // The player's own slot reads ElementGuardGoodsId from local role data, others from
            // the team member data; a matching GuardAndSoulStoneVO row shows the icon for its
            // element type, and no row hides the icon.
            if (Global.Data.roleData != null && tmd.RoleID == Global.Data.roleData.RoleID)
            {
                elementGoodsId = Global.Data.roleData.ElementGuardGoodsId;
            }
            else
            {
                elementGoodsId = tmd.ElementGuardGoodsId;
            }

            var guardElementRef = ConfigVO<GuardAndSoulStoneVO>.Instance.GetData(elementGoodsId);
            if (guardElementRef != null)
            {
                isElementGuardOpened = true;
                iconSpriteName = RoleTipVO.GetElementPropIconName((ElementPorpType)guardElementRef.ElementType);
            }

            if (elementIcon != null)
            {
                if (isElementGuardOpened == false)
                {
                    ShowHideTool.SetObjEnable(elementIcon.gameObject, false);
                }
                else
                {
                    elementIcon.spriteName = iconSpriteName;
                    elementIcon.MakePixelPerfect();
                    ShowHideTool.SetObjEnable(elementIcon.gameObject, true);
                }
            }
        }

        // = replaces the handler, so repeated refreshes do not stack clicks.
        UIEventListener.Get(go).onClick = ClickMemberItem;

        // Updates this slot's follow marker from the same member data.
        RefreshFollowFight(go, tmd);
    }
    #endregion


    int NpcID
    {
        get { return _NpcID; }
        set { _NpcID = value; }
    }


    public void ShowWuZiCaijiTask()
    {
    }
    /// <summary>
    /// 支线任务显示对象池
    /// </summary>
    /// <returns></returns>
    GameObject ZhiXianTaskPool()
    {
        // Reuses the first inactive row; otherwise clones m_MainTaskInfo as a new child of the
        // task table, hides its TeXiaoObj child and keeps it in the pool. Every row handed out is
        // active.
        GameObject Obj = null;

        for (int i = 0; i < zhiXianTaskItemList.Count; i++)
        {
            if (zhiXianTaskItemList[i].activeSelf == false)
            {
                zhiXianTaskItemList[i].SetActive(true);
                return zhiXianTaskItemList[i];
            }
        }
        Obj = NGUITools.AddChild(m_TaskTable.gameObject, m_MainTaskInfo.gameObject);
        //隐藏特效物体
        Obj.transform.FindChild("TeXiaoObj").gameObject.SetActive(false);
        zhiXianTaskItemList.Add(Obj);
        Obj.SetActive(true);
        return Obj;
    }
    /// <summary>
    /// 显示子任务完成界面特效
    /// </summary>
    /// <param name="taskId"></param>
    public void ShowZhiXianTaskFinishTeXiao(int taskId)
    {
         // taskId is not read; every call shows the task-complete effect for 1.5 seconds.
         SetEffectEnable1(true);
    }
    /// <summary>
    /// 初始化支线任务（在界面显示内容）
    /// </summary>
    public void InitZhiXianTask()
    {
        //跨服地图不显示支线任务
        if(Global.isKuaFuMap(-1, true))
        {
            // On KuaFu maps the ZhiXian rows are left exactly as they were.
            return;
        }
        //先隐藏面板下所有子任务物体
        for (int i = 0; i < zhiXianTaskItemList.Count; i++)
        {
            // Every pooled row is switched off first; only tasks still NoFinish get a row back, so
            // finished or removed tasks disappear from the list.
            zhiXianTaskItemList[i].SetActive(false);
        }
        //判断支线任务不为空
        if (TaskManager.ZhiXianTaskDataList != null)
        {
            for (int i = 0; i < TaskManager.ZhiXianTaskDataList.Count; i++)
            {
                // Tasks without a ZhiXianVO row are skipped.
                if (ZhiXianVO.GetData(TaskManager.ZhiXianTaskDataList[i].TaskId) == null) continue;
                //判断支线任务状态是否可领取或完成
                if (TaskManager.ZhiXianTaskDataList[i].Status == (int)TaskManager.ZhiXianTaskState.NoFinish)
                {
                    //从对象池取出任务对象并赋值
                    ZhiXianVO zxVO = ZhiXianVO.GetData(TaskManager.ZhiXianTaskDataList[i].TaskId);
                    GameObject Item = ZhiXianTaskPool();
                    // Row names carry the id after "F|"; completed rows use "F|0" plus the id, so
                    // id 25 gives "F|025", which ClickZhiXianTaskItem still parses as 25.
                    Item.name = "F|" + TaskManager.ZhiXianTaskDataList[i].TaskId;
                    //如果任务进度大于等于目标次数，说明任务完成，显示已完成特效。否则，显示未完成并显示任务次数
                    if (TaskManager.GetTaskOverValue(zxVO.ChengJiuType) >= zxVO.NeedValue)
                    {
                        // Progress at or above NeedValue marks the row completed and shows
                        // YiWanChengLabel.
                        Item.name = "F|0" + TaskManager.ZhiXianTaskDataList[i].TaskId;
                        GameObject YiWanChengLabel = Item.transform.FindChild("YiWanChengLabel").gameObject;
                        YiWanChengLabel.SetActive(true);
                        // Progress is capped at NeedValue before formatting into TasDes: progress
                        // 7 with NeedValue 5 shows 5 and 5. An empty TasDes leaves only the name
                        // line.
                        Item.GetComponent<UILabel>().text = Localization.Get("STR_ZHIXIAN6764") + zxVO.TaskName + "[-]\n" + (!string.IsNullOrEmpty(zxVO.TasDes) ?
                        string.Format(zxVO.TasDes, TaskManager.GetTaskOverValue(zxVO.ChengJiuType) <= zxVO.NeedValue ?
                        TaskManager.GetTaskOverValue(zxVO.ChengJiuType) : zxVO.NeedValue, zxVO.NeedValue) : "");
                        
                    }
                    else
                    {
                        GameObject YiWanChengLabel = Item.transform.FindChild("YiWanChengLabel").gameObject;
                        YiWanChengLabel.SetActive(false);
                        Item.GetComponent<UILabel>().text = Localization.Get("STR_ZHIXIAN6764") + zxVO.TaskName + "[-]\n" + (!string.IsNullOrEmpty(zxVO.TasDes) ? 
                        string.Format(zxVO.TasDes, TaskManager.GetTaskOverValue(zxVO.ChengJiuType) <= zxVO.NeedValue ?
                        TaskManager.GetTaskOverValue(zxVO.ChengJiuType) : zxVO.NeedValue, zxVO.NeedValue) : "");
                    }
                    //添加点击事件
                    UIEventListener.Get(Item).onClick = ClickZhiXianTaskItem;
                    // Pressing a row hides the guide arrow and shows the row's ChooseSprite while
                    // held.
                    UIEventListener.Get(Item).onPress += (ob, b) => {
                        ShowYinDaoJianTou(false);
                        ob.transform.FindChild("ChooseSprite").gameObject.SetActive(b);
                    };
                }
            }
        }
        //刷新布局
        if (aTmUIPanel != null && aTmUIPanel.gameObject.activeInHierarchy)
        {
            StartCoroutine(SetReposition(), "TaskBoxMiniUILogic.SetReposition", false);
        }
    }
    /// <summary>
    /// 点击支线任务
    /// </summary>
    /// <param name="obj"></param>
    public void ClickZhiXianTaskItem(GameObject obj)
    {
        // Handles a click on a ZhiXian row: blocked during ChuanGong, otherwise finds the task by
        // the id in the row name. A finished task claims its award; an unfinished one opens a
        // window (ZhiXianType 1) or paths to a monster (ZhiXianType 0).
        if (PlayZone.GetInstance().scene != null
            && PlayZone.GetInstance().scene.Leader != null
            && PlayZone.GetInstance().scene.Leader.RoleAction != null
            && PlayZone.GetInstance().scene.Leader.RoleAction.GetCurrentState() == ActionState.ChuanGong
            )
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANZHENGZAICHUANDAO2254"));
            return;
        }
        //判断点击任务的名称是否为空
        if (obj != null)
        {
            // The second segment of the row name is the id, with a leading 0 on completed rows.
            int id = int.Parse(obj.name.Split('|')[1]);
            //从表中获取任务数据
            ZhiXianVO zxVO = ZhiXianVO.GetData(id);
            if (zxVO != null && TaskManager.ZhiXianTaskDataList != null)
            {
                for (int i = 0; i < TaskManager.ZhiXianTaskDataList.Count; i++)
                {
                    //判断点击任务ID是否匹配正在进行的任务表中ID
                    if (zxVO.ID == TaskManager.ZhiXianTaskDataList[i].TaskId)
                    {
                        //如果任务完成值大于等于目标完成次数，则发送领奖请求，并播放完成声音
                        if (zxVO.NeedValue <= TaskManager.GetTaskOverValue(zxVO.ChengJiuType))
                        {
                            // Completion is checked again against the live value, so the award
                            // request and sound depend on current progress rather than on how the
                            // row looks.
                            GameInstance.Game.GetZhiXianTaskAward(zxVO.ID);
                            RalroTia.RalroTiaManager.Instance.PlaySound("HUD_Game_QuestComplete");
                        }
                        else
                        {
                            //根据任务表中跳转类型跳转
                            TaskManager.CurrDoTask = TaskClasses.ZhiXian;
                            // UserHelpManager gets the click first; its result only matters on the
                            // window-jump path below.
                            bool bHandle = UserHelpManager.Instance.OnClickChildTask(zxVO.ID);
                            if (zxVO.ZhiXianType == 1)//界面跳转
                            {
                                // In ZhanMengLingDi, task 4100 only sends the leave message and
                                // stops.
                                if (Global.GetMapSceneUIClass() == SceneUIClasses.ZhanMengLingDi
                                    && zxVO.ID == 4100)
                                {
                                    SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_LEAVEHOME, Global.Data.roleData.RoleID.ToString());
                                    return;
                                }
                                else if (!bHandle)
                                {
                                    // Task types 70, 150 and 151 need a faction: with Faction 0 or
                                    // less the FightTeamCreate window opens instead of the
                                    // TaskLink window.
                                    if (zxVO.TaskType == 70 || zxVO.TaskType == 150 || zxVO.TaskType == 151)
                                    {
                                        //判断是否加入战盟
                                        if (Global.Data.roleData.Faction <= 0)
                                        {
                                            TMUITool.UI(E_UIWindows_Type.E_UIWindows_FightTeamCreate, true, true, true, true, null);
                                        }
                                        else
                                        {
                                            //已加入则跳转指定界面
                                            TMUITool.UI((E_UIWindows_Type)zxVO.TaskLink, true, true, true, true, null);
                                        }
                                    }
                                    else
                                    {
                                        //开启其他界面
                                        E_UIWindows_Type eUIWindowType = (E_UIWindows_Type)zxVO.TaskLink;
                                        // TaskLink is cast to a window type; for the BaseFuBen
                                        // window, SelfTarget converted to int is passed to
                                        // SetItemPosition.
                                        TMUITool.UI(eUIWindowType, true, true, true, true, null);
                                        //开启乌合之众界面时,并跳转至指定页面
                                        if (eUIWindowType == E_UIWindows_Type.E_UIWindows_BaseFuBenUIlogic && FuBenBaseUILogic.Instance != null)
                                        {
                                            int itemTag = Convert.ToInt32(zxVO.SelfTarget);
                                            FuBenBaseUILogic.Instance.SetItemPosition(itemTag);
                                        }
                                    }
                                }
                            }
                            else if (zxVO.ZhiXianType == 0)//寻路跳转类型
                            {
                                // TmpZhiXianTaskId records the task being pathed to.
                                Global.TmpZhiXianTaskId = id;
                                //如果当前地图为战盟领地则发包退出战盟地图再传送
                                if (Global.GetMapSceneUIClass() == SceneUIClasses.ZhanMengLingDi)
                                {
                                    // In ZhanMengLingDi the player leaves first, and pathing runs
                                    // from the loading window's finish callback, which reads the
                                    // config again by id. If the loading window is not found, the
                                    // code continues to the direct pathing below.
                                    SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_LEAVEHOME, Global.Data.roleData.RoleID.ToString());
                                    LoadingMapUILogic loadingMap = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoadingMapUI) as LoadingMapUILogic;
                                    if (loadingMap != null)
                                    {
                                        loadingMap.SetFinishCallBack(() =>
                                        {
                                            ZhiXianVO zxvo = ZhiXianVO.GetData(id);
                                            Point pt;
                                            int mapCode = 0;
                                            // The first comma part of SelfTarget is the monster
                                            // id, also stored as TargetNpcID; a point with -1
                                            // means no such monster on MapCode1 and shows an error
                                            // box.
                                            pt = ConfigMap.GetMonsterPointByID(zxvo.MapCode1,int.Parse(zxvo.SelfTarget.Split(',')[0]));
                                            mapCode = zxvo.MapCode1;
                                            Global.Data.TargetNpcID = int.Parse(zxvo.SelfTarget.Split(',')[0]);
                                            if (pt.X == -1 || pt.Y == -1)
                                            {
                                                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute(Localization.Get("STR_LUJINGXINXIGESHI2884")), 0, -1, -1, 0, 10000);
                                            }
                                            else if (Global.GetMapSceneUIClass() == SceneUIClasses.NormalCopy)
                                            {
                                                // Pathing starts only from a NormalCopy scene; other
                                                // scenes get a hint.
                                                Global.Data.GameScene.AutoFindRoad(mapCode, pt, 0, ExtActionTypes.EXTACTION_KILLMONSTER);
                                            }
                                            else
                                            {
                                                Super.HintMainText(Localization.Get("STR_DANGQIANDITUBUNENG6280"));
                                            }
                                        });
                                        return;
                                    }
                                }
                                int roadMapCode = 0;
                                Point pos;
                                //获取任务数据
                                pos = ConfigMap.GetMonsterPointByID(zxVO.MapCode1, int.Parse(zxVO.SelfTarget.Split(',')[0]));
                                roadMapCode = zxVO.MapCode1;
                                Global.Data.TargetNpcID = int.Parse(zxVO.SelfTarget.Split(',')[0]);
                                //目标坐标无效
                                if (pos.X == -1 || pos.Y == -1)
                                {
                                    GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute(Localization.Get("STR_LUJINGXINXIGESHI2884")), 0, -1, -1, 0, 10000);
                                }
                                else if (Global.GetMapSceneUIClass() == SceneUIClasses.NormalCopy)
                                {
                                    Global.Data.GameScene.AutoFindRoad(roadMapCode, pos, 0, ExtActionTypes.EXTACTION_KILLMONSTER);
                                }
                                else
                                {
                                    Super.HintMainText(Localization.Get("STR_DANGQIANDITUBUNENG6280"));
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same pooling as ZhiXianTaskPool, for XuanShang rows.
    /// </summary>
    GameObject XuanShangTaskPool()
    {
        GameObject Obj = null;

        for (int i = 0; i < xuanShangTaskList.Count; i++)
        {
            if (xuanShangTaskList[i].activeSelf == false)
            {
                xuanShangTaskList[i].SetActive(true);
                return xuanShangTaskList[i];
            }
        }

        Obj = NGUITools.AddChild(m_TaskTable.gameObject, m_MainTaskInfo.gameObject);
        Obj.transform.FindChild("TeXiaoObj").gameObject.SetActive(false);
        xuanShangTaskList.Add(Obj);
        Obj.SetActive(true);
        return Obj;
    }

    /// <summary>
    /// Rebuilds the XuanShang rows from TaskManager.XuanShangTaskData: every pooled row is hidden,
    /// then each accepted task in progress whose counter is still below its target gets a row.
    /// </summary>
    public void InitXuanShangTask()
    {
        for (int i = 0; i < xuanShangTaskList.Count; i++)
        {
            xuanShangTaskList[i].SetActive(false);
        }

        if (TaskManager.XuanShangTaskData != null && TaskManager.XuanShangTaskData.RewardTaskDataList != null)
        {
            for (int i = 0; i < TaskManager.XuanShangTaskData.RewardTaskDataList.Count; i++)
            {
                XuanShangTaskVO XSVO = XuanShangTaskVO.GetXSTaskVO(TaskManager.XuanShangTaskData.RewardTaskDataList[i].TaskId);
                bool isShow = false;

                if (XSVO != null)
                {
                    // Type 1 tasks have an owner and helpers. The owner's row stays while
                    // DoingTaskVal1 is below the second comma part of SelfTarget, a helper's while
                    // DoingTaskVal2 is below the second part of HelpTarget; other types use
                    // SelfTarget only. Example: SelfTarget "1001,10" with DoingTaskVal1 7 shows,
                    // 10 hides.
                    if (XSVO.XuanShangType == 1)
                    {
                        {
                            if (TaskManager.XuanShangTaskData.RewardTaskDataList[i].RoleId == Global.Data.RoleID)
                            {
                                if (TaskManager.XuanShangTaskData.RewardTaskDataList[i].DoingTaskVal1 < Int32.Parse(XSVO.SelfTarget.Split(',')[1]))
                                {
                                    isShow = true;
                                }
                            }
                            else
                            {
                                if (TaskManager.XuanShangTaskData.RewardTaskDataList[i].DoingTaskVal2 < Int32.Parse(XSVO.HelpTarget.Split(',')[1]))
                                {
                                    isShow = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (TaskManager.XuanShangTaskData.RewardTaskDataList[i].DoingTaskVal1 < Int32.Parse(XSVO.SelfTarget.Split(',')[1]))
                        {
                            isShow = true;
                        }
                        else
                        {
                            isShow = false;
                        }
                    }
                }

                //存在悬赏任务&&是否接取&&为在做状态
                if (TaskManager.XuanShangTaskData.RewardTaskDataList[i].IsAccess == 1 && TaskManager.XuanShangTaskData.RewardTaskDataList[i].TaskStatus == 0)
                {
                    // Only tasks with IsAccess 1 and TaskStatus 0 reach this point, and only if
                    // the counter test above allowed it.
                    if (isShow)
                    {
                        if (XSVO == null)
                        {
                            continue;
                        }

                        GameObject Item = XuanShangTaskPool();

                        // B| for type 1 and C| for others; ClickXuanShangTask reads the id the
                        // same way for both.
                        if (XSVO.XuanShangType == 1)
                        {
                            Item.name = "B|" + TaskManager.XuanShangTaskData.RewardTaskDataList[i].TaskId.ToString();
                        }
                        else
                        {
                            Item.name = "C|" + TaskManager.XuanShangTaskData.RewardTaskDataList[i].TaskId.ToString();
                        }

                        // Type 0 formats TaskDis with DoingTaskVal1. Other types split TaskDis at
                        // '|': part 1 with DoingTaskVal1 for the owner, part 0 with the helper
                        // prefix and DoingTaskVal2 for helpers.
                        if (XSVO.XuanShangType == 0)
                        {
                            Item.GetComponent<UILabel>().text = Localization.Get("STR_XUANSHANGRENWU6765") + string.Format(XSVO.TaskDis, TaskManager.XuanShangTaskData.RewardTaskDataList[i].DoingTaskVal1);
                        }
                        else
                        {
                            if (TaskManager.XuanShangTaskData.RewardTaskDataList[i].RoleId == Global.Data.RoleID)
                            {
                                Item.GetComponent<UILabel>().text = Localization.Get("STR_XUANSHANGRENWU6765") + string.Format(XSVO.TaskDis.Split('|')[1], TaskManager.XuanShangTaskData.RewardTaskDataList[i].DoingTaskVal1);
                            }
                            else
                            {
                                Item.GetComponent<UILabel>().text = Localization.Get("STR_ZHUZHANRENWU6766") + string.Format(XSVO.TaskDis.Split('|')[0], TaskManager.XuanShangTaskData.RewardTaskDataList[i].DoingTaskVal2);
                            }
                        }

                        UIEventListener.Get(Item).onClick = ClickXuanShangTask;
                    }
                }
            }

            // Runs whenever the task data exists, even if no row changed.
            StartCoroutine(SetReposition(), "TaskBoxMiniUILogic.SetReposition", false);
        }
    }

    /// <summary>
    /// Finds the owner of the clicked task by matching the id from the row name against the reward
    /// list, first match wins, and hands the task id and owner to XuanShangTaskUILogic.DOTask; an
    /// owner id of 0 means no match and nothing happens.
    /// </summary>
    private void ClickXuanShangTask(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        XuanShangTaskVO XSVO = XuanShangTaskVO.GetXSTaskVO(int.Parse(obj.transform.name.Split('|')[1]));

        if (XSVO == null)
        {
            return;
        }

        int RoleId = 0;
        if (obj != null)
        {
            for (int i = 0; i < TaskManager.XuanShangTaskData.RewardTaskDataList.Count; i++)
            {
                if (Int32.Parse(obj.transform.name.Split('|')[1]) == TaskManager.XuanShangTaskData.RewardTaskDataList[i].TaskId)
                {
                    RoleId = TaskManager.XuanShangTaskData.RewardTaskDataList[i].RoleId;
                    break;
                }
            }
        }
        if (RoleId != 0)
        {
            XuanShangTaskUILogic.DOTask(XSVO.ID, RoleId);
        }
    }


    #endregion InheritMethods

    #region CustomMethods
    /// <summary>
    /// Shows or hides the main task highlight; a missing object is ignored.
    /// </summary>
    public void ShowEffect(bool flag)
    {
        if (null != m_AnimMainTaskRect)
        {
            m_AnimMainTaskRect.SetActive(flag);
        }
    }

    /// <summary>
    /// 任务开启系统开关
    /// </summary>
    /// <param name="gongnengId">功能ID</param>
    /// <returns></returns>
    bool TaskIsOpen(GongNengIDs gongnengId)
    {
        // When TaskSystemOpenParam00001 is "1" the check goes through UIHelper and the hint text
        // it returns is discarded; any other value uses GongnengYugaoMgr directly.
        bool isOpened = false;
        if (ConfigSystemParam.GetSystemParamByName("TaskSystemOpenParam00001") == "1")
        {
            string noUse;
            isOpened = UIHelper.IsGongNengOpenedOrHint(gongnengId, false, out noUse);
        }
        else
        {
            isOpened = GongnengYugaoMgr.IsGongNengOpened(gongnengId, false);
        }
        return isOpened;
    }
    /// <summary>
    /// 刷新任务显示
    /// </summary>
    /// <param name="newTaskID">传的任务ID</param>
    /// <param name="triggerType"></param>
    public void RefreshTasks(int newTaskID = -1, int triggerType = -1)
    {
        // Rebuilds the task labels. With newTaskID below 0 it decides visibility and loads data
        // for every task kind; otherwise it loads only the kind of that task and returns early for
        // kinds it does not show. The second half renders each kind whose data was loaded,
        // refreshes the ZhuanZhi label and repositions. triggerType 1 lets a completed main task
        // play the completion effect.
        bool bzhuanzhiactive = m_zhuanzhiinfo.gameObject.activeSelf;
        bool bOtherTaskactive = m_OtherTaskInfo.gameObject.activeSelf;

        // Defaults for the two out values; CanDoPaoHuanTask overwrites both.
        int RunningChangeLifeTaskIndex = 0;
        int RunningChangeLifeTaskTotal = 10;

        TaskData taskdata = null;
        TaskData otherTaskData = null;
        TaskData wuZiCaiJiTaskData = null;
        TaskData ZhanMengRiChangTaskData = null;
        TaskData ShenYuanShangJinData = null;

        //非刷新任务 
        if (newTaskID < 0)
        {
            //赋值任务数据
            if (Global.Data.roleData.TaskDataList == null)
            {
                // With no task list the next main task is offered as a waiting task; the same
                // happens below when no main task is held, so both can run in one call.
                AddWaitingTask(TaskClasses.Main);
            }
            //找到未完成主线对任务的数据
            Super.FindHavingMainTask((int)TaskClasses.Main, out taskdata);

            if (taskdata == null)
            {
                AddWaitingTask(TaskClasses.Main);
            }

            //任务类型为8 为日常任务

            if (_ActiveTaskClass == (int)TaskClasses.ChengJiu && !Global.isKuaFuMap(-1, true))
            {
                // Daily label, outside KuaFu maps: hidden if the function is closed; shown when a
                // PaoHuan task can be done, and if none is held yet it shows the waiting text with
                // OtherTaskCompleted true and RoadOtherTaskID 0; otherwise it falls back to the
                // exp instance entry, then the MeiRiBiZuo entry, or stays hidden.
                CurrOtherTaskType = OtherTaskType.RiChangTask;
                if (!TaskIsOpen(GongNengIDs.RiChangRenWu))
                {
                    m_OtherTaskInfo.gameObject.SetActive(false);
                    RoadOtherTaskID = -1;
                }
                else if (TaskManager.CanDoPaoHuanTask(_ActiveTaskClass, out RunningChangeLifeTaskIndex, out RunningChangeLifeTaskTotal))
                {
                    m_OtherTaskInfo.gameObject.SetActive(true);

                    #region
                    if (RunningChangeLifeTaskIndex <= RunningChangeLifeTaskTotal)
                    {
                        Super.FindHavingMainTask(_ActiveTaskClass, out otherTaskData);

                        if (otherTaskData == null)
                        {
                            AddWaitingTask(TaskClasses.DailyTask);
                            OtherTaskCompleted = true;
                            // 0 instead of -1 sends a later click into ButtonClick's first daily
                            // branch, which heads for NPC 119 by pathing or by clicking it.
                            RoadOtherTaskID = 0;
                        }
                    }
                    #endregion
                }
                else
                {
                    RoadOtherTaskID = -1;
                    m_OtherTaskInfo.gameObject.SetActive(false);
                    // The exp instance entry is offered only while that instance is not complete
                    // and its function is open.
                    if (!Global.IsExpFuBenComplete() && GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.JingYanFuben,false,false))
                    {
                        CurrOtherTaskType = OtherTaskType.ExpFuBen;
                        m_OtherTaskInfo.gameObject.SetActive(true);
                        OtherTaskCompleted = false;
                        m_OtherTaskInfo.GetComponent<TextBlock>().Text = Localization.Get("STR_JINGYANFUBENDIANJI6767");
                    }
                    else if(GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.MeiRiBiZuo,false,false))
                    {
                        CurrOtherTaskType = OtherTaskType.EveryDayDo;
                        m_OtherTaskInfo.gameObject.SetActive(true);
                        OtherTaskCompleted = false;
                        m_OtherTaskInfo.GetComponent<TextBlock>().Text = Localization.Get("STR_MEIRIBIZUODIANJI6768");
                    }
                }
            }
            //任务类型为12 为日常任务 物资采集
            if (Global.Data.roleData.TaskDataList == null || TaskManager.GetTaskDataByTaskType((int)TaskClasses.WuZiCaiJi) == null)
            {
                // WuZiCaiJi with no task held: the label shows the waiting text when the function
                // is open, the task can be taken and the map is not KuaFu, and
                // WuZiCaiJiTaskCompleted true makes a click path to NPC 33.
                if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.WuZiCaiJi) && Global.CanGetWuZiCaiJiTask&&!Global.isKuaFuMap(-1, true))
                {
                    wuZiCaiJiTaskData = TaskManager.GetTaskDataByTaskType((int)TaskClasses.WuZiCaiJi);
                    m_WuZiCaiJiTaskInfo.gameObject.SetActive(true);
                    AddWaitingTask(TaskClasses.WuZiCaiJi);
                    WuZiCaiJiTaskCompleted = true;

                }
                else
                {
                    m_WuZiCaiJiTaskInfo.gameObject.SetActive(false);
                }
            }
            else if (!Global.isKuaFuMap(-1, true)) //跨服地图，不显示
            {
                // A held WuZiCaiJi task is loaded here for rendering below.
                TaskData taskdataWUZI = TaskManager.GetTaskDataByTaskType((int)TaskClasses.WuZiCaiJi);
                wuZiCaiJiTaskData = taskdataWUZI;
                m_WuZiCaiJiTaskInfo.gameObject.SetActive(true);
            }
            //神渊商金任务
            if (!Global.IsForbidFun(352))
            {
                // ShenYuanShangJin, unless function 352 is forbidden: without a task the label
                // shows only while daily runs remain, for example DayMaxNum 5 and FinishTimes 3
                // leave 2.
                if (TaskManager.GetTaskDataByTaskType((int)TaskClasses.ShenYuanShangJin) == null)
                {
                    m_ShenYuanShangJinTaskInfo.gameObject.SetActive(false);
                    if (TaskManager.SYSJTaskData != null && Int32.Parse(KFTaskConfigsVO.GetParamsByName("DayMaxNum")) - TaskManager.SYSJTaskData.FinishTimes > 0)
                    {
                        m_ShenYuanShangJinTaskInfo.gameObject.SetActive(true);
                        AddWaitingTask(TaskClasses.ShenYuanShangJin);
                    }
                }
                else
                {
                    m_ShenYuanShangJinTaskInfo.gameObject.SetActive(true);
                    TaskData taskdataSYSJ = TaskManager.GetTaskDataByTaskType((int)TaskClasses.ShenYuanShangJin);
                    ShenYuanShangJinData = taskdataSYSJ;
                }
            }
            //战盟日常任务
            if (TaskManager.GetTaskDataByTaskType((int)TaskClasses.ZhanMengDaily) == null&&!Global.isKuaFuMap(-1, true))
            {
                // ZhanMengDaily with no task, outside KuaFu maps: only faction members with the
                // function open see the waiting text, and only while the daily count is below
                // ZhanMengRiChangTimes. Once the count is used up the cached ZhanMengTaskList is
                // dropped and the share hint removed.
                m_ZMRCFXSpr.gameObject.SetActive(false);
                m_ZhanMengRiCHangTaskInfo.gameObject.SetActive(false);
                if (Global.Data.roleData.Faction > 0 && TaskIsOpen(GongNengIDs.ZhanMengRiChang))
                {
                    if (Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ZhanMengDailyCount) < int.Parse(ConfigSystemParam.GetSystemParamByName("ZhanMengRiChangTimes")))
                    {
                        m_ZhanMengRiCHangTaskInfo.gameObject.SetActive(true);
                        AddWaitingTask(TaskClasses.ZhanMengDaily);
                        ZMRCTaskCompleted = true;
                    }
                    else
                    {
                        m_ZhanMengRiCHangTaskInfo.gameObject.SetActive(false);
                        TaskManager.ZhanMengTaskList = null;
                        HintQueueUILogic hintUIInstance = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
                        if (hintUIInstance != null)
                        {
                            hintUIInstance.RemoveHint(HintQueueUILogic.HintTypes.ZhanMengTaskFenXiang);
                        }
                    }
                }
            }
            else if (!Global.isKuaFuMap(-1, true))//跨服地图，不显示
            {
                TaskData taskdataZMRC = TaskManager.GetTaskDataByTaskType((int)TaskClasses.ZhanMengDaily);
                ZhanMengRiChangTaskData = taskdataZMRC;
                m_ZhanMengRiCHangTaskInfo.gameObject.SetActive(true);

                #region 红图标显示
                // Quality picks the share sprite: the two red values hide it, the three orange
                // values show it, and any other value leaves it as it was.
                switch (taskdataZMRC.Quality)
                {
                    case (int)ZhanMengTaskImg.ZMTASK_RED_NULL:
                    case (int)ZhanMengTaskImg.ZMTASK_RED:
                        {
                            m_ZMRCFXSpr.gameObject.SetActive(false);
                        }
                        break;
                    case (int)ZhanMengTaskImg.ZMTASK_ORANGE:
                    case (int)ZhanMengTaskImg.ZMTASK_ORANGE_RED_EX:
                    case (int)ZhanMengTaskImg.ZMTASK_ORANGE_RED_EXED:
                        {
                            m_ZMRCFXSpr.gameObject.SetActive(true);
                        }
                        break;
                }
                #endregion
            }
        }
        else
        {
            // Single-task mode: only the kind of newTaskID is loaded. A task id with no TaskVO row
            // returns at once.
            TaskData tmpTaskData = TaskManager.GetTaskDataByID(newTaskID);
            //任务表中ID为任务类表中的表ID 即ID序列
            TaskVO taskVO = ConfigVO<TaskVO>.Instance.GetData(newTaskID);
            if (taskVO == null)
            {
                return;
            }

            if (taskVO.TaskClass == (int)TaskClasses.Main)
            {
                taskdata = tmpTaskData;
            }
            else if (taskVO.TaskClass == (int)TaskClasses.ChengJiu)
            {
                otherTaskData = tmpTaskData;
            }
            //转职任务在下方统一刷新
            else if (taskVO.TaskClass == (int)TaskClasses.ZhuanZhi)
            {
            }
            //任务列表类型12为物资采集
            else if (taskVO.TaskClass == (int)TaskClasses.WuZiCaiJi)
            {
                wuZiCaiJiTaskData = tmpTaskData;
            }
            //任务列表中的类型为13
            else if (taskVO.TaskClass == (int)TaskClasses.ShenYuanShangJin)
            {
                ShenYuanShangJinData = tmpTaskData;
            }
            else if (taskVO.TaskClass == (int)TaskClasses.ZhanMengDaily)
            {
                ZhanMengRiChangTaskData = tmpTaskData;
                #region 红图标显示

                if (tmpTaskData != null)
                {
                    switch (tmpTaskData.Quality)
                    {
                        case (int)ZhanMengTaskImg.ZMTASK_RED_NULL:
                        case (int)ZhanMengTaskImg.ZMTASK_RED:
                            {
                                m_ZMRCFXSpr.gameObject.SetActive(false);
                            }
                            break;
                        case (int)ZhanMengTaskImg.ZMTASK_ORANGE:
                        case (int)ZhanMengTaskImg.ZMTASK_ORANGE_RED_EX:
                        case (int)ZhanMengTaskImg.ZMTASK_ORANGE_RED_EXED:
                            {
                                m_ZMRCFXSpr.gameObject.SetActive(true);
                                UserHelpManager.Instance.OnZhanMengChange();
                            }
                            break;
                    }
                }
                #endregion
            }
            else
            {
                // Classes not listed return without touching the labels or the layout.
                return;
            }
        }

        // KuaFu maps hide the main label, and the main block below is skipped there too.
        if (Global.isKuaFuMap(-1, true))//跨服地图显示逻辑
        {
            m_MainTaskInfo.gameObject.SetActive(false);
        }
        
        if (taskdata != null && !Global.isKuaFuMap(-1, true))
        {
            RoadMainTaskID = taskdata.DoingTaskID;
            TaskVO taskVO = ConfigVO<TaskVO>.Instance.GetData(taskdata.DoingTaskID);
            string taskTitle = taskVO.Title;
            int taskType = taskVO.TaskClass;
            // Saved for BodyClick, which picks the pathing action from it.
            nTaskType = taskVO.TargetType1;
            string TaskClassStr = Super.GetTaskClassName(taskType);
            //判断任务目标是否完成
            bool taskComplete = Super.JugeTaskTargetComplete(taskVO, 1, taskdata.DoingTaskVal1);
            string taskInfo = string.Empty;

            //有连锁对任务等级和转生
            int limitLVL = taskVO.LimitLevel;
            int limitZS = taskVO.LimitZhuanSheng;
            //判断任务的限制等级是否大于当前等级
            if (taskVO.LimitLevel > Global.Data.roleData.Level)
            {
                // The level-limit text in taskInfo is what later decides the level-limited
                // display.
                m_isMainTaskLimitByLevel = true;
                taskInfo += string.Format(Localization.Get("STR_DENGJIDADAOHOU457"), Global.SetLevel(taskVO.LimitLevel));
            }
            else if (m_isMainTaskLimitByLevel)
            {
                // First refresh after the limit is met: the main guide arrow appears once and the
                // level arrow is hidden.
                m_mainTaskGuideArrow.SetActive(true);
                this.m_isMainTaskLimitByLevel = false;
                this.ShowYinDaoJianTou(false);
            }
            //等级不足时显示等级限制信息
            if (!string.IsNullOrEmpty(taskInfo))
            {
                //如果主线任务还没有引导
                if (!this.showYinDaoFinish || this.breforeMainTaskId != taskdata.DoingTaskID)
                {
                    // Task ids listed in TaskLimitGuide get no arrow; others do, and so does every
                    // task when the list is empty. Example: a list holding 1203 and 1307 keeps the
                    // arrow hidden for task 1203.
                    int[] limitGuide = ConfigSystemParam.GetSystemParamIntArrayByName("TaskLimitGuide");
                    if (limitGuide != null && limitGuide.Length > 0)
                    {
                        if (Array.IndexOf(limitGuide, taskdata.DoingTaskID) >= 0)
                        {
                            this.ShowYinDaoJianTou(false);
                        }
                        else
                        {
                            this.ShowYinDaoJianTou(true);
                        }
                    }
                    else
                    {
                        this.ShowYinDaoJianTou(true);
                    }
                    // Recording the decision with the task id stops the arrow from being decided
                    // again on every refresh of the same task.
                    this.showYinDaoFinish = true;
                    this.breforeMainTaskId = taskdata.DoingTaskID;
                }
                // The label is replaced here; if the task is also unfinished, the block below
                // rebuilds the same text for SwitchToTask.
                m_MainTaskInfo.GetComponent<TextBlock>().Text = TMTools.GetString("[e3a64e]", Super.GetTypeStr(taskVO), taskVO.Title, "[-]", string.Format(Localization.Get("STR_DENGJIDADAOHOUJIE453"), Global.SetLevel(taskVO.LimitLevel)));
            }

            bool flagCanCompleteTask = true;
            if (!taskComplete)
            {
                //计算任务是否超时
                bool flagTaskTimout = false;
                // Taketime is in seconds while elapsed time is in milliseconds: Taketime 600 fails
                // the task once 600000 ms have passed since AddDateTime. A value of 0 or less
                // disables the check.
                int expiredTime = taskVO.Taketime;
                if (expiredTime > 0)			//大于0的时候判断是否大于超时时间
                {
                    if (Global.GetCorrectLocalTime() - taskdata.AddDateTime >= expiredTime * 1000)
                    {
                        flagTaskTimout = true;
                        taskInfo += StringUtil.substitute(Global.GetLang("{0}{1}"), taskTitle, Global.GetColorStringForNGUIText("FF0000", Localization.Get("STR_SHIBAI6770")));
                    }
                }
                //计算时效任务是否超时
                //时效任务是否开放
                string startTime = taskVO.PubStartTime;
                string endTime = taskVO.PubEndTime;
                // Both publish times must be set; outside that window the task is shown as failed.
                if (!System.String.IsNullOrEmpty(startTime) && !System.String.IsNullOrEmpty(endTime))
                {
                    double Now = Global.GetCorrectLocalTime();
                    double START_MILISEC = startTime.SafeConvertToTicks();
                    double END_MILISEC = endTime.SafeConvertToTicks();
                    if ((Now < START_MILISEC || Now > END_MILISEC))
                    {
                        flagTaskTimout = true;
                        taskInfo += StringUtil.substitute(Global.GetLang("{0}{1}"), taskTitle, Global.GetColorStringForNGUIText("FF0000", Localization.Get("STR_SHIBAI6770")));
                    }
                }

                // A failed task shows only the failure text and skips SwitchToTask and the rest of
                // the main block.
                if (flagTaskTimout)
                {
                    m_MainTaskInfo.GetComponent<TextBlock>().Text = taskInfo + "[-]";
                    flagCanCompleteTask = false;
                }
            }

            if (flagCanCompleteTask)
            {
                if (!taskComplete)
                {
                    if (!string.IsNullOrEmpty(taskInfo))
                    {
                        taskInfo = TMTools.GetString("[e3a64e]", Super.GetTypeStr(taskVO), taskVO.Title, "[-]", string.Format(Localization.Get("STR_DENGJIDADAOHOUJIE453"), Global.SetLevel(taskVO.LimitLevel)));
                    }
                    else
                    {
                        // GetTaskInfoPartStr also updates the guide target for main tasks.
                        taskInfo += GetTaskInfoPartStr(taskdata, taskVO, 1);
                    }
                }
                //任务完成
                else
                {
                    //触发任务指示ICON
                    if (triggerType == 1 && taskVO.TargetType1 != 0)
                    {
                        // triggerType 1 plays the completion effect unless the task's TargetType1
                        // is 0.
                        SetEffectEnable1(true);
                    }
                    // A completed task guides to its destination NPC when the description is not
                    // empty and the NPC has a name.
                    taskInfo += Super.GetTaskDestNPCDesc(taskVO, true);
                    if (taskInfo.Length > 0) //完成对任务NPC
                    {
                        string TaskDestNPCName = Super.GetTaskDestNPCName(taskVO);

                        if (string.Empty != TaskDestNPCName)
                        {
                            int targetType = -1;
                            int mapCode = -1;
                            int targetID = -1;
                            Super.GetTaskDestNPCID(taskVO, ref mapCode, ref targetType, ref targetID);
                            SetTargetPos(targetType, taskdata.DoingTaskID, targetID, mapCode);
                        }
                    }

                    if (taskVO.TaskClass == (int)(TaskClasses.ChengJiu))
                    {
                        OtherTaskCompleted = true;
                    }
                    //引导
                    if (Global.Data.roleData.IsFlashPlayer >= (int)FlashPlayer.FlashPlayers
                            && taskdata.DoingTaskID >= 101
                            && taskdata.DoingTaskID <= 105
                            && !PlayZone.GetInstance().gameGuideLogic.bSetVisible
                            && TaskManager.CurrDoTask == TaskClasses.Main
                            && !m_bodyClickRefreshing
                        )
                    {
                        // Auto-guide for tasks 101 to 105 of players with IsFlashPlayer at or
                        // above FlashPlayers, while the game guide is hidden and the main task is
                        // current. m_bodyClickRefreshing blocks it when BodyClick itself called
                        // RefreshTasks, which would otherwise loop from BodyClick to RefreshTasks
                        // and back.
                        BodyClick();
                    }
                }
                // taskInfo replaces the main label, and the result is kept in OldMainTaskInfoStr.
                SwitchToTask(TaskID, taskInfo, triggerType);
                OldMainTaskInfoStr = m_MainTaskInfo.GetComponent<TextBlock>().Text;

            }
        }
        else
        {
            // With no main task held, the task after the last completed one (or FirstMainTaskID
            // when none is completed) decides the message: a NextTask of 0 or less shows a final
            // localized message.
            int currTaskId = Global.Data.roleData.CompletedMainTaskID;
            if (currTaskId <= 0)
            {
                currTaskId = (int)ConfigSystemParam.GetSystemParamIntByName("FirstMainTaskID");
            }

            TaskVO taskvo = ConfigVO<TaskVO>.Instance.GetData(currTaskId);
            if (taskvo != null)
            {
                int nextTasKId = taskvo.NextTask;
                if (nextTasKId <= 0)
                {
                    m_MainTaskInfo.GetComponent<TextBlock>().Text = Localization.Get("STR_GONGXININWANCHENGQUAN464");
                }
            }
        }
        if(!Global.IsForbidFun(352))
        {
            if (ShenYuanShangJinData != null)
            {
                // A KuaFu condition request is sent on every refresh that has ShenYuanShangJin
                // data.
                GameInstance.Game.SendRequestKuaFuCondition();
                SYSJTaskID = ShenYuanShangJinData.DoingTaskID;
                SYSJTaskCompleted = false;
                TaskVO taskVO = ConfigVO<TaskVO>.Instance.GetData(ShenYuanShangJinData.DoingTaskID);
                bool taskComplete = Super.JugeTaskTargetComplete(taskVO, 1, ShenYuanShangJinData.DoingTaskVal1);
                string taskInfo = string.Empty;
                // YiWanChengLabel marks the task as done and follows taskComplete.
                GameObject YiWanChengLabel = m_ShenYuanShangJinTaskInfo.transform.FindChild("YiWanChengLabel").gameObject;
                if (!taskComplete)
                {
                    taskInfo += GetOtherTaskInfoPartStr(ShenYuanShangJinData, taskVO, 1);
                    YiWanChengLabel.SetActive(false);
                }
                //任务完成
                else
                {
                    SYSJTaskCompleted = true;
                    taskInfo += Super.GetTaskDestNPCDesc(taskVO, true);
                    YiWanChengLabel.SetActive(true);
                }

                SwitchToTask(TaskID, taskInfo, triggerType, TaskClasses.ShenYuanShangJin);
            } 
            else if (TaskManager.GetTaskDataByTaskType((int)TaskClasses.ShenYuanShangJin) == null)
            {
                // Same remaining-runs test as above; with none left the label is hidden and
                // RefreshKuaFuState may move a KuaFu map to the team tab.
                if (TaskManager.SYSJTaskData != null && Int32.Parse(KFTaskConfigsVO.GetParamsByName("DayMaxNum")) > TaskManager.SYSJTaskData.FinishTimes)
                {
                    GameInstance.Game.SendRequestKuaFuCondition();
                    m_ShenYuanShangJinTaskInfo.gameObject.SetActive(true);
                    AddWaitingTask(TaskClasses.ShenYuanShangJin);
                    GameObject YiWanChengLabel = m_ShenYuanShangJinTaskInfo.transform.FindChild("YiWanChengLabel").gameObject;
                    YiWanChengLabel.gameObject.SetActive(false);
                } else
                {
                    m_ShenYuanShangJinTaskInfo.gameObject.SetActive(false);
                    GameObject YiWanChengLabel = m_ShenYuanShangJinTaskInfo.transform.FindChild("YiWanChengLabel").gameObject;
                    YiWanChengLabel.gameObject.SetActive(false);
                    RefreshKuaFuState();
                }
            }
        }
        if (ZhanMengRiChangTaskData != null&&!Global.isKuaFuMap(-1, true))
        {
            ZMRCTaskID = ZhanMengRiChangTaskData.DoingTaskID;
            ZMRCTaskCompleted = false;
            TaskVO taskVO = ConfigVO<TaskVO>.Instance.GetData(ZhanMengRiChangTaskData.DoingTaskID);
            bool taskComplete = Super.JugeTaskTargetComplete(taskVO, 1, ZhanMengRiChangTaskData.DoingTaskVal1);
            string taskInfo = string.Empty;
            if (!taskComplete)
            {
                taskInfo += GetOtherTaskInfoPartStr(ZhanMengRiChangTaskData, taskVO, 1);
            }
            //任务完成
            else
            {
                ZMRCTaskCompleted = true;
                taskInfo += Super.GetTaskDestNPCDesc(taskVO, true);
                TaskData ttaskData = TaskManager.GetTaskDataByTaskType((int)TaskClasses.ZhanMengDaily);
                // ZMRCTaskCompleted was just set, so this runs when no ZhanMengDaily task is found
                // by type or the current task kind is ZhanMengDaily. It paths to the destination
                // NPC of a finished task, or NPC 232, but only when already on that NPC's map.
                if (ttaskData == null || (ZMRCTaskCompleted && ZMRCTaskID != -1 && TaskManager.CurrDoTask == TaskClasses.ZhanMengDaily))
                {
                    int autoTaskID = -1;
                    //NPC内容
                    TaskVO taskVOT = null;
                    if (ttaskData != null)
                    {
                        taskVOT = ConfigVO<TaskVO>.Instance.GetData(ttaskData.DoingTaskID);
                    }
                    NPCInfoVO npcVO = null;
                    int NPCID = 0;
                    if (taskVOT != null && ttaskData != null && Super.JugeTaskComplete(taskVOT, ttaskData.DoingTaskVal1))
                    {
                        npcVO = ConfigVO<NPCInfoVO>.Instance.GetData(taskVOT.DestNPC);
                        NPCID = (int)taskVOT.DestNPC;
                    }
                    else
                    {
                        npcVO = ConfigVO<NPCInfoVO>.Instance.GetData(232);
                        NPCID = 232;
                    }
                    if (npcVO != null)
                    {
                        Point pt;
                        pt = ConfigMap.GetNPCPointByID(npcVO.MapCode,NPCID);
                        Global.Data.TargetNpcID = NPCID;
                        // autoTaskID stays -1, so step is 0 and the path stops at distance 2.
                        int step = (autoTaskID == 60900) ? 30 : 0;
                        if (npcVO.MapCode == Global.Data.roleData.MapCode)
                        {
                            Global.Data.GameScene.AutoFindRoad(npcVO.MapCode, pt, step + 2, ExtActionTypes.EXTACTION_NPCDLG);
                        }
                    }
                }
            }
            SwitchToTask(TaskID, taskInfo, triggerType, TaskClasses.ZhanMengDaily);
            // The share sprite shows for qualities from ZMTASK_ORANGE up until the task has been
            // shared once.
            if (ZhanMengRiChangTaskData.Quality >= (int)ZhanMengTaskImg.ZMTASK_ORANGE)
            {
                if (ZhanMengRiChangTaskData.ShareTimes > 0)
                {
                    m_ZMRCFXSpr.gameObject.SetActive(false);
                }
                else
                {
                    m_ZMRCFXSpr.gameObject.SetActive(true);
                    UserHelpManager.Instance.OnZhanMengChange();
                }
            }
            else
            {
                m_ZMRCFXSpr.gameObject.SetActive(false);
            }
        }
        if (wuZiCaiJiTaskData != null && !Global.isKuaFuMap(-1, true))
        {
            WuZiCaiJiTaskID = wuZiCaiJiTaskData.DoingTaskID;
            WuZiCaiJiTaskCompleted = false;
            TaskVO taskVO = ConfigVO<TaskVO>.Instance.GetData(wuZiCaiJiTaskData.DoingTaskID);
            bool taskComplete = Super.JugeTaskTargetComplete(taskVO, 1, wuZiCaiJiTaskData.DoingTaskVal1);
            string taskInfo = string.Empty;
            if (!taskComplete)
            {
                taskInfo += GetOtherTaskInfoPartStr(wuZiCaiJiTaskData, taskVO, 1);
            }
            //任务完成
            else
            {
                WuZiCaiJiTaskCompleted = true;
                taskInfo += Super.GetTaskDestNPCDesc(taskVO, true);
            }
            SwitchToTask(TaskID, taskInfo, triggerType, TaskClasses.WuZiCaiJi);
        }
        if (otherTaskData != null && !Global.isKuaFuMap(-1, true))
        {
            RoadOtherTaskID = otherTaskData.DoingTaskID;
            OtherTaskCompleted = false;
            TaskVO taskVO = ConfigVO<TaskVO>.Instance.GetData(otherTaskData.DoingTaskID);
            bool taskComplete = Super.JugeTaskTargetComplete(taskVO, 1, otherTaskData.DoingTaskVal1);
            string taskInfo = string.Empty;
            // A task of another class returns from RefreshTasks here, skipping the ZhuanZhi label
            // and the reposition below.
            if (_ActiveTaskClass != taskVO.TaskClass)
                return;
            if (!taskComplete)
            {
                taskInfo += GetOtherTaskInfoPartStr(otherTaskData, taskVO, 1);
            }
            //任务完成
            else
            {
                OtherTaskCompleted = true;
                taskInfo += Super.GetTaskDestNPCDesc(taskVO, true);
            }

            SwitchToTask(TaskID, taskInfo, triggerType, TaskClasses.DailyTask);

        }

        // ZhuanZhi is refreshed from held task data in both modes.
        TaskData transportTaskdata = null;
        Super.FindHavingMainTask((int)TaskClasses.ZhuanZhi, out transportTaskdata);
        if (transportTaskdata == null)
        {
            m_zhuanzhiinfo.gameObject.SetActive(false);
        }
        else
        {
            string taskInfo = string.Empty;
            TaskVO taskvo = ConfigVO<TaskVO>.Instance.GetData(transportTaskdata.DoingTaskID);

            m_zhuanzhiinfo.gameObject.SetActive(true);

            bool taskComplete = Super.JugeTaskTargetComplete(taskvo, 1, transportTaskdata.DoingTaskVal1);
            if (!taskComplete)
            {
                taskInfo += GetTaskInfoPartStr(transportTaskdata, taskvo, 1);
            }
            else
            {
                taskInfo += Super.GetTaskDestNPCDesc(taskvo, true);
            }
            // ZhuanZhi text is written straight to its UILabel rather than through SwitchToTask.
            m_zhuanzhiinfo.text = taskInfo;
        }

        // The delayed reposition starts only while the panel is active in the hierarchy.
        if (aTmUIPanel != null && aTmUIPanel.gameObject.activeInHierarchy)
        {
            StartCoroutine(SetReposition(), "TaskBoxMiniUILogic.SetReposition", false);
        }
    }

    /// 切换任务的显示类型，如果是转职武器任务，则显示转职任务，否则只显示普通任务类型
    void SwitchToTask(int taskID, string newTaskStr, int trigerType = -1, TaskClasses tasktype = TaskClasses.Main)
    {
        // Writes the text into the label for tasktype, with Main as the default. Any class not
        // listed, DailyTask in RefreshTasks, goes to the other label and resets CurrOtherTaskType
        // to RiChangTask so a click follows the daily path again.
        if (tasktype == TaskClasses.Main)
        {
            m_MainTaskInfo.GetComponent<TextBlock>().text = newTaskStr;
        }
        else if (tasktype == TaskClasses.WuZiCaiJi)
        {
            m_WuZiCaiJiTaskInfo.GetComponent<TextBlock>().text = newTaskStr;
        }
        else if (tasktype == TaskClasses.ZhanMengDaily)
        {
            m_ZhanMengRiCHangTaskInfo.GetComponent<TextBlock>().text = newTaskStr;
        }
        else if (tasktype == TaskClasses.ShenYuanShangJin)
        {
            m_ShenYuanShangJinTaskInfo.GetComponent<TextBlock>().text = newTaskStr;
        }
        else
        {
            CurrOtherTaskType = OtherTaskType.RiChangTask;
            m_OtherTaskInfo.GetComponent<TextBlock>().text = newTaskStr;
        }
    }

    /// 在没有任务除当前任务的情况下，添加下一个任务
    bool AddWaitingTask(TaskClasses taskClass)
    {
        // Shows the next task of a class as a waiting entry. FindNextTask returning null leaves
        // the labels untouched and returns false; every other case returns true.
        int taskID = 0;
        TaskVO taskVO = Super.FindNextTask(taskClass);
        if (taskVO == null)
        {
            return false;
        }
        //任务列表为主线任务
        if (taskClass == TaskClasses.Main)
        {
            // Main: the label shows the level-limit text if the role is too low, otherwise where
            // to accept the task; when it has text and the source NPC has a name, the guide target
            // is set to that NPC with task id 0, so BodyClick does not stop at TaskID < 0.
            m_MainTaskInfo.GetComponent<TextBlock>().Text = null;
            string str = string.Empty;
            int limitLVL = taskVO.LimitLevel;
            int limitZS = taskVO.LimitZhuanSheng;
            if (taskVO.LimitLevel > Global.Data.roleData.Level)
            {
                str += string.Format(Localization.Get("STR_DENGJIDADAOHOU457"), Global.SetLevel(taskVO.LimitLevel));
            }
            if (!String.IsNullOrEmpty(str))
            {
                // Unlike RefreshTasks, only showYinDaoFinish is checked, and nothing here sets it
                // back to false, so this path shows the arrow at most once.
                if (!this.showYinDaoFinish)
                {
                    ShowYinDaoJianTou(true);
                    this.showYinDaoFinish = true;
                }
                m_MainTaskInfo.GetComponent<TextBlock>().Text = Global.GetColorStringForNGUIText("e3a64e", String.Concat(Super.GetTypeStr(taskVO), taskVO.Title)) + String.Format(Localization.Get("STR_DENGJIDADAOHOUJIE453"), Global.SetLevel(taskVO.LimitLevel));
            }
            else
            {
                m_MainTaskInfo.GetComponent<TextBlock>().Text = Super.GetTaskSourceNPCDesc(taskVO);
            }
            if (m_MainTaskInfo.GetComponent<TextBlock>().Text.Length > 0)
            {
                string TaskSourceNPCName = Super.GetTaskSourceNPCName(taskVO);
                if (string.Empty != TaskSourceNPCName)
                {
                    int targetType = -1;
                    int mapCode = -1;
                    int targetID = -1;
                    Super.GetTaskSourceNPCID(taskVO, out mapCode, out targetType, out targetID);
                    SetTargetPos(targetType, taskID, targetID, mapCode);
                }
            }
        }
        //任务列表日常任务
        else if (taskClass == TaskClasses.DailyTask)
        {
            CurrOtherTaskType = OtherTaskType.RiChangTask;
            m_OtherTaskInfo.GetComponent<TextBlock>().Text = Super.GetTaskSourceNPCDesc(taskVO);
        }

        else if (taskClass == TaskClasses.WuZiCaiJi)
        {
            m_WuZiCaiJiTaskInfo.GetComponent<TextBlock>().Text = Super.GetTaskSourceNPCDesc(taskVO);
        }
        else if (taskClass == TaskClasses.ZhanMengDaily)
        {
            m_ZhanMengRiCHangTaskInfo.GetComponent<TextBlock>().Text = Super.GetTaskSourceNPCDesc(taskVO);
        }
        else if (taskClass == TaskClasses.ShenYuanShangJin)
        {
            // ShenYuanShangJin uses two fixed localized lines instead of an NPC description.
            m_ShenYuanShangJinTaskInfo.GetComponent<TextBlock>().Text = string.Format("{0}\n{1}", Localization.Get("STR_SHANGJINSHENYUANSHANGJIN329"), Localization.Get("STR_DIANJIJIEQUSHANGJIN236"));
        }
        return true;
    }
    /// <summary>
    /// 通过任务表中ID获取相应信息
    /// </summary>
    /// <param name="taskVO"> 任务表ID</param>
    /// <returns> 行的数据</returns>
    string GetTaskSourceNPCDesc(TaskVO taskVO)
    {
        // Builds the accept text from the source NPC's map name and name. For DailyTask-class
        // tasks it returns empty and clicks NPC 119 when there is no daily record or its RecNum is
        // 0. A SourceNPC of -1 or an unknown NPC also returns empty.
        string str = string.Empty;
        //获得任务表中来源NPCID
        int NPCid = (int)taskVO.SourceNPC;
        if (NPCid != -1)
        {
            //NPC表中行数据
            NPCInfoVO npcVO = ConfigVO<NPCInfoVO>.Instance.GetData(NPCid);
            if (npcVO != null)
            {
                //获取相应数据
                string mapName = Super.EncodingTaskDescMapName(npcVO.MapCode);
                string strNPCName = Super.EncodingTaskDescSName(npcVO.SName);
                //日常任务类型为8 跳到NPCID119
                if (taskVO.TaskClass == (int)TaskClasses.DailyTask)
                {
                    //从任务列表中任务类型为8的任务
                    DailyTaskData taskData = TaskManager.FindDailyTaskDataByTaskClass((int)TaskClasses.DailyTask);

                    if (taskData == null || taskData.RecNum == 0)
                    {
                        PlayZone.GetInstance().ClickNPC(119);
                    }

                }
                else
                {
                    str = StringUtil.substitute(Localization.Get("STR_QUZHAOJIEQU4846"), mapName, strNPCName);
                }
            }
        }
        return str;
    }


    /// <summary>
    /// 此处逻辑为显示界面左侧任务描述内容比如：杀怪或采集
    /// </summary>
    /// <param name="taskData">任务数据</param>
    /// <param name="taskVO">任务的表</param>
    /// <param name="TargetID">任务ID</param>
    /// <returns></returns>
    string GetTaskInfoPartStr(TaskData taskData, TaskVO taskVO, int TargetID)
    {
        // Builds the target text for a task: GetTaskTargetDesc plus the progress count. When the
        // task has a target name, or TargetType1 is 20 or 4, it also works out the target and, for
        // Main-class tasks, stores it with SetTargetPos. An empty description returns empty.
        string str = string.Empty;
        string taskNumStr = Super.GetTaskTargetNum(taskVO, taskData.DoingTaskVal1, TargetID);
        //通过任务表ID获取相应信息
        str = Super.GetTaskTargetDesc(taskVO, TargetID, true);
        if (str.Length > 0)
        {
            //获取相应目标名字，副本、NPC名字等
            string strTargetName = Super.GetTaskTargetName(taskVO, TargetID);
            //目标名字不为空或者是特定目标类型
            if ((string.Empty != strTargetName) || (taskVO.TargetType1 == 20) || (taskVO.TargetType1 == 4))
            {
                int mapCode = -1;
                int targetType = -1;
                int targetID = -1;
                int param;
                int tArg;
                int toPosX = -1, toPosY = -1;

                Super.GetTaskTargetID(taskVO, TargetID, out param, out mapCode, out targetType, out targetID, out tArg, false, out toPosX, out toPosY);

                //目标地图不为当前地图且目标地图类型不为普通则指引地图为目标地图
                if ((mapCode != Global.Data.roleData.MapCode) && (ConfigMap.GetMapType(mapCode) != MapTypes.Normal))
                {
                    // A target on another map that is not Normal is replaced by the destination
                    // NPC; otherwise the target's own map is used, falling back to TargetMapCode1
                    // when the lookup left -1.
                    Super.GetTaskDestNPCID(taskVO, ref mapCode, ref targetType, ref targetID);
                    if (taskVO.TaskClass == (int)TaskClasses.Main)
                    {
                        SetTargetPos(targetType, taskData.DoingTaskID, targetID, mapCode);
                    }

                }
                else if (taskVO.TaskClass == (int)TaskClasses.Main)
                    SetTargetPos(targetType, taskData.DoingTaskID, targetID, mapCode != -1 ? mapCode : (int)taskVO.TargetMapCode1, toPosX, toPosY);
            }
            //如果任务目标字符串不为空且目标类型不是以下类型，则字符串为任务加上目标字符串
            if (!string.IsNullOrEmpty(taskNumStr) && taskVO.TargetType1 != 0 && taskVO.TargetType1 != 20 && taskVO.TargetType1 != 4)
            {

                // Progress is appended except for TargetType1 0, 20 and 4, joining the two strings
                // with nothing between them.
                str = StringUtil.substitute("{0}{1}", str, taskNumStr);
            }
        }
        return str;
    }

    //返回点击按钮设置目标地图
    /// <param name="targetType">目标类型</param>
    /// <param name="taskID">设置任务ID</param>
    /// <param name="targetID">目标ID</param>
    /// <param name="mapCode">地图ID</param>
    /// <param name="toPosX">目标位置X</param>
    /// <param name="toPosY">目标位置Y</param>
    void SetTargetPos(int targetType, int taskID, int targetID, int mapCode, int toPosX = -1, int toPosY = -1)
    {
        // Stores the guide target and sends its position to Super.SetLeadTargetPos. All fields are
        // written first, so the early returns for 10001, 10002 and unset values still leave them
        // updated.
        MapCode = mapCode;
        TargetType = targetType;
        NpcID = targetID;
        TaskID = taskID;
        ToPosX = toPosX;
        ToPosY = toPosY;

        if (TargetType == 10001)
        {
            return;
        }
        if (TargetType == 10002)
        {
            return;
        }

        //判断目标类型和目标地图是否存在
        if ((TargetType == -1) || (MapCode == -1))
            return;

        Point pt;
        // Type 2 looks up a monster point and type 3 an NPC point on MapCode, with NpcID as the
        // id; other types get no point.
        if (TargetType == 2) //杀怪
        {
            //NPCid参数实际为怪物ID
            pt = ConfigMap.GetMonsterPointByID(MapCode, NpcID);
        }
        else if (TargetType == 3) //NPC
        {
            //NPCid参数实际为NPCID
            pt = ConfigMap.GetNPCPointByID(MapCode, NpcID);
            // For NPCs ToPos takes the looked-up point straight away, even -1, and is replaced
            // below only if a valid position was passed in.
            ToPosX = pt.X;
            ToPosY = pt.Y;
        }
        else
        {
            pt = new Point(-1, -1);
        }

        // A valid looked-up point wins over the passed position. The final position is divided by
        // 100 as an int before the float cast, so 4550 becomes 45, not 45.5.
        if (pt.X >= 0 && pt.Y >= 0)
        {
            ToPosX = pt.X;
            ToPosY = pt.Y;
        }
        else if (toPosX >= 0 && toPosY >= 0)
        {
            ToPosX = toPosX;
            ToPosY = toPosY;
        }
        //设置任务目标地图坐标
        Super.SetLeadTargetPos(MapCode, new Vector3((float)(ToPosX / 100), 0, (float)(ToPosY / 100)));
    }

    /// <summary>
    /// Per-frame work: keeps the tweening main label redrawn, refreshes follow markers while the
    /// team panel is shown, and recomputes the ZhanMengDaily double-time marker.
    /// </summary>
    public override void Update(float deltaTime)
    {
        if (m_MainTaskInfoTween != null && m_MainTaskInfoTween.enabled)
        {
            m_MainTaskInfo.Invalidate(true);
        }
        if (m_Team.activeInHierarchy)
        {
            RefreshFollowFight();
        }
        //战盟日常双倍时间
        if (m_ZhanMengRiCHangTaskInfo.gameObject.activeInHierarchy)
        {
            DateTime now = Global.GetCorrectDateTime();
            int hours = now.TimeOfDay.Hours;
            int minutes = now.TimeOfDay.Minutes;
            bool inDoubleTime;
            // With start 12:30 and end 14:00: 12:45 is in; 12:10 and any hour before 12 are out;
            // 13:20 is in; 14:00 is in; 14:01 and 15:00 are out.
            if (hours == _startHours && minutes >= _startMinutes)
            {
                inDoubleTime = true;
            }
            else if (hours <= _startHours)
            {
                inDoubleTime = false;
            }
            else
            {
                inDoubleTime = hours < _endHours || (hours == _endHours && minutes <= _endMinutes);
            }
            m_ZhanMengRiChangShuangBeiObj.SetActive(inDoubleTime);
        }
    }

    /// <summary>
    /// Like GetTaskInfoPartStr but for the other task kinds: it never changes the guide target, the
    /// destination lookup only updates locals, and the progress count is appended whenever it is
    /// not empty.
    /// </summary>
    string GetOtherTaskInfoPartStr(TaskData taskData, TaskVO taskVO, int TargetID)
    {
        string str = string.Empty;
        string taskNumStr = Super.GetTaskTargetNum(taskVO, taskData.DoingTaskVal1, TargetID);
        str = Super.GetTaskTargetDesc(taskVO, TargetID, true);
        if (str.Length > 0)
        {
            string strTargetName = Super.GetTaskTargetName(taskVO, TargetID);
            if (string.Empty != strTargetName)
            {
                int mapCode = -1;
                int targetType = -1;
                int targetID = -1;
                int param;
                int tArg;
                int toPosX = -1, toPosY = -1;

                Super.GetTaskTargetID(taskVO, TargetID, out param, out mapCode, out targetType, out targetID, out tArg, false, out toPosX, out toPosY);

                if ((mapCode != Global.Data.roleData.MapCode) && (ConfigMap.GetMapType(mapCode) != MapTypes.Normal))
                {
                    Super.GetTaskDestNPCID(taskVO, ref mapCode, ref targetType, ref targetID);
                }
            }

            if (!string.IsNullOrEmpty(taskNumStr))
            {
                str = StringUtil.substitute("{0}{1}", str, taskNumStr);
            }
        }
        return str;
    }
    /// <summary>
    /// Asks the server to share the held ZhanMengDaily task by its DbID; nothing happens without
    /// one.
    /// </summary>
    private void FenXiangZhanMengRiChangTask()
    {
        TaskData taskdata = TaskManager.GetTaskDataByTaskType((int)TaskClasses.ZhanMengDaily);
        if (taskdata != null)
        {
            GameInstance.Game.FenXiangZhanMengTask(taskdata.DbID);
        }
    }

    //战盟任务分享回包
    public void ZhanMengTaskFenXiangBack()
    {
        // Called after the share reply; the sprite stays hidden until RefreshTasks shows it again.
        m_ZMRCFXSpr.gameObject.SetActive(false);
    }

    /// <summary>
    /// Central click handler for task rows. Blocked during ChuanGong; otherwise resets
    /// SystemHelpMgr and branches on the class, setting TaskManager.CurrDoTask before acting so
    /// later refreshes know which kind was last chosen.
    /// </summary>
    public void ButtonClick(TaskClasses Type)
    {
        if (PlayZone.GetInstance().scene != null
            && PlayZone.GetInstance().scene.Leader != null
            && PlayZone.GetInstance().scene.Leader.RoleAction != null
            && PlayZone.GetInstance().scene.Leader.RoleAction.GetCurrentState() == ActionState.ChuanGong
            )
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANZHENGZAICHUANDAO2254"));
            return;
        }
        SystemHelpMgr.Reset();
        //任务类型为主线
        if (Type == TaskClasses.Main)
        {
            TaskManager.CurrDoTask = TaskClasses.Main;
            // CurrDoTask is set before BodyClick because the RefreshTasks inside it checks
            // CurrDoTask for the early-task auto-guide.
            BodyClick();
            if (this.m_mainTaskGuideArrow.activeInHierarchy)
            {
                this.m_mainTaskGuideArrow.SetActive(false);
            }
        }
        //任务类型为物资采集
        else if (Type == TaskClasses.WuZiCaiJi)
        {
            TaskManager.CurrDoTask = TaskClasses.WuZiCaiJi;
            // In ZhanMengLingDi the player leaves first and the action runs after loading.
            if (ProcessClickMainTaskInZhanMengLingDi(TaskClasses.WuZiCaiJi))
            {
                return;
            }

            TaskData wuZiCaiJiTaskData = TaskManager.GetTaskDataByTaskType((int)TaskClasses.WuZiCaiJi);
            // No task, or a finished one, paths to NPC 33 to open its dialog at distance 2; a
            // running task uses its own auto-path.
            if (wuZiCaiJiTaskData == null || (WuZiCaiJiTaskCompleted && WuZiCaiJiTaskID != -1))
            {
                int autoTaskID = -1;
                NPCInfoVO npcVO = ConfigVO<NPCInfoVO>.Instance.GetData(33);
                if (npcVO != null)
                {
                    Point pt = ConfigMap.GetNPCPointByID(npcVO.MapCode, 33);
                    Global.Data.TargetNpcID = 33;
                    int step = (autoTaskID == 60900) ? 30 : 0;
                    Global.Data.GameScene.AutoFindRoad(npcVO.MapCode, pt, 2 + step, ExtActionTypes.EXTACTION_NPCDLG);
                }

            }
            else if (WuZiCaiJiTaskID != -1)
            {
                Super.ProccessAutoTaskFindRoad(WuZiCaiJiTaskID, false);
            }
        }
        //任务类型为神渊商金
        else if (Type == TaskClasses.ShenYuanShangJin)
        {
            if (Global.IsForbidFun(352))
            {
                Super.HintMainText(Localization.Get("STR_SHENYUANSHANGJINRENWU31"));
                return;
            }
            TaskManager.CurrDoTask = TaskClasses.ShenYuanShangJin;
            TaskData ShenYuanShangJinData = TaskManager.GetTaskDataByTaskType((int)TaskClasses.ShenYuanShangJin);
            // No task or a finished one opens the task window and presses its ShenYuanShangJin
            // button; otherwise the running task auto-paths.
            if (ShenYuanShangJinData == null || SYSJTaskCompleted)
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_TaskUI, true, true, true, true, null);
                TaskUILogic TaskUILogicRef = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskUI) as TaskUILogic;
                if (TaskUILogicRef != null && TaskUILogicRef.isOpen())
                {
                    TaskUILogicRef.ClickShenYuanShangJinBtn(null);
                }
            }
            else if (SYSJTaskID != -1)
            {
                Super.ProccessAutoTaskFindRoad(SYSJTaskID, false);
            }
        }
        //任务类型为战盟日常
        else if (Type == TaskClasses.ZhanMengDaily)
        {
            TaskManager.CurrDoTask = TaskClasses.ZhanMengDaily;
            TaskData ttaskdata = TaskManager.GetTaskDataByTaskType((int)TaskClasses.ZhanMengDaily);
            // No task or a finished one: the target is the destination NPC of a finished task,
            // else NPC 232. Off that NPC's map the client asks to enter ZhanMengLingDi; on it the
            // player paths there. A running task also checks NPC 232's map before auto-pathing.
            if (ttaskdata == null || (ZMRCTaskCompleted && ZMRCTaskID != -1))
            {
                int autoTaskID = -1;
                TaskVO taskVO = null;
                if (ttaskdata != null)
                {
                    taskVO = ConfigVO<TaskVO>.Instance.GetData(ttaskdata.DoingTaskID);
                }
                NPCInfoVO npcVO = null;
                int NPCID = 0;
                if (taskVO != null && ttaskdata != null && Super.JugeTaskComplete(taskVO, ttaskdata.DoingTaskVal1))
                {
                    npcVO = ConfigVO<NPCInfoVO>.Instance.GetData(taskVO.DestNPC);
                    NPCID = (int)taskVO.DestNPC;
                }
                else
                {
                    npcVO = ConfigVO<NPCInfoVO>.Instance.GetData(232);
                    NPCID = 232;
                }

                if (npcVO != null)
                {
                    Point pt;
                    pt = ConfigMap.GetNPCPointByID(npcVO.MapCode, NPCID);
                    Global.Data.TargetNpcID = NPCID;
                    int step = (autoTaskID == 60900) ? 30 : 0;
                    if (npcVO.MapCode != Global.Data.roleData.MapCode)
                    {
                        string sendstr = string.Empty;
                        // The request text is the role id and the LingDiNpc value joined by ':'.
                        sendstr = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, (int)ZhanMengLingDiNpcType.LingDiNpc);
                        GameInstance.Game.EnterZhanMengLingDi(sendstr);
                    }
                    else
                    {
                        Global.Data.GameScene.AutoFindRoad(npcVO.MapCode, pt, 2 + step, ExtActionTypes.EXTACTION_NPCDLG);
                    }
                }
            }
            else if (ZMRCTaskID != -1)
            {
                NPCInfoVO npcVO = ConfigVO<NPCInfoVO>.Instance.GetData(232);
                if (npcVO != null)
                {
                    if (npcVO.MapCode != Global.Data.roleData.MapCode)
                    {
                        string sendstr = string.Empty;
                        sendstr = TMTools.GetStringWithSplitStr(":", Global.Data.RoleID, (int)ZhanMengLingDiNpcType.LingDiNpc);
                        GameInstance.Game.EnterZhanMengLingDi(sendstr);
                    }
                    else
                    {
                        Super.ProccessAutoTaskFindRoad(ZMRCTaskID, false);
                    }
                }
            }
        }
        //任务类型为日常任务
        else
        {
            TaskManager.CurrDoTask = TaskClasses.DailyTask;
            DailyTaskData finddata = TaskManager.FindDailyTaskDataByTaskClass((int)TaskClasses.DailyTask);
            // Finished or offered daily task: in ZhanMengLingDi the player leaves first. With
            // ChengJiu active, no daily record or a ChengJiu record with RecNum 0 paths to NPC
            // 119; otherwise NPC 119 is clicked directly with the fixed values passed here. Any
            // other active class clicks NPC 120.
            if (OtherTaskCompleted && RoadOtherTaskID != -1)
            {
                if (ProcessClickMainTaskInZhanMengLingDi(TaskClasses.DailyTask))
                {
                    return;
                }
                if (_ActiveTaskClass == (int)TaskClasses.ChengJiu)
                {
                    if (finddata == null || (finddata != null && finddata.HuanID == (int)LifeChangeTaskTypes.TYPE_CHENGJIU && finddata.RecNum == 0))
                    {
                        int autoTaskID = -1;
                        NPCInfoVO npcVO = ConfigVO<NPCInfoVO>.Instance.GetData(119);
                        if (npcVO != null)
                        {
                            Point pt = ConfigMap.GetNPCPointByID(npcVO.MapCode, 119);
                            Global.Data.TargetNpcID = 119;
                            int step = (autoTaskID == 60900) ? 30 : 0;
                            Global.Data.GameScene.AutoFindRoad(npcVO.MapCode, pt, 2 + step, ExtActionTypes.EXTACTION_NPCDLG);
                        }
                    }
                    else
                    {
                        GameInstance.Game.SpriteClickOnNPC(MapCode, 2130706551, 119);
                    }
                }
                else
                {
                    GameInstance.Game.SpriteClickOnNPC(MapCode, 2130706552, 120);
                }
            }
            else if (RoadOtherTaskID != -1)
            {
                // A running daily task auto-paths to itself, after leaving ZhanMengLingDi if
                // needed.
                if (ProcessClickMainTaskInZhanMengLingDi(TaskClasses.DailyTask))
                {
                    return;
                }
                Super.ProccessAutoTaskFindRoad(RoadOtherTaskID, false);

            }
            //默认任务
            else if (CurrOtherTaskType == OtherTaskType.ExpFuBen)
            {
                // Exp instance fallback: in ZhanMengLingDi the window opens from the loading
                // window's finish callback after leaving, elsewhere at once.
                if(Global.GetMapSceneUIClass() == SceneUIClasses.ZhanMengLingDi)
                {
                    SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_LEAVEHOME, Global.Data.roleData.RoleID.ToString());
                    SelroRel loadingmap = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoadingMapUI);
                    LoadingMapUILogic loadmap = loadingmap as LoadingMapUILogic;
                    if(loadmap != null)
                    {
                        loadmap.SetFinishCallBack(() =>
                        {
                            TMUITool.UI(E_UIWindows_Type.E_UIWindows_JingYanFuBen, true, false, true, true, null);});
                    }
                }
                else
                {
                    TMUITool.UI(E_UIWindows_Type.E_UIWindows_JingYanFuBen, true, false, true, true, null);
                }
                
            }
            else if (CurrOtherTaskType == OtherTaskType.EveryDayDo)
            {
                TMUITool.UI(E_UIWindows_Type.E_UIWindows_MeiRiHuoYue, true, false, true, true, null);
            }
            else if (Type == TaskClasses.DailyTask
                && GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.RiChangRenWu)
                && Global.SafeConvertToInt32(ConfigSystemParam.GetSystemParamByName("DailyTasksMaxNum"))
                == TaskManager.GetMaxDailyTaskNum())
            {
                // Last case: an explicit DailyTask click with the function open and the daily
                // count equal to DailyTasksMaxNum opens the daily task window.
                PlayZone.GetInstance().ShowTaskWindow(TaskClasses.DailyTask);
            }
        }
    }

    /// <summary>
    /// Returns true when the player is in ZhanMengLingDi and a leave request was sent, with the
    /// task action deferred to the loading window's finish callback; false means the caller should
    /// act now. Main returns false without a main TaskVO, and classes not handled here return
    /// false. True is returned even if no loading window is found.
    /// </summary>
    private bool ProcessClickMainTaskInZhanMengLingDi(TaskClasses taskType)
    {
        SceneUIClasses evtScene = Global.GetMapSceneUIClass();
        if (evtScene == SceneUIClasses.ZhanMengLingDi)
        {
            if (TaskClasses.Main == taskType)
            {
                TaskVO taskVO = TaskUILogic.GetMainTaskVO(TaskClasses.Main);
                if (taskVO != null)
                {
                    SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_LEAVEHOME, Global.Data.roleData.RoleID.ToString());
                    LoadingMapUILogic loadingMap = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoadingMapUI) as LoadingMapUILogic;
                    if (loadingMap != null)
                    {
                        loadingMap.SetFinishCallBack(() =>
                        {
                            TaskVO taskv = TaskUILogic.GetMainTaskVO(TaskClasses.Main);
                            Super.ProccessAutoTaskFindRoad(taskv.ID, false, true);
                        });
                    }
                    return true;
                }
            }
            else if (TaskClasses.DailyTask == taskType)
            {
                // The daily callback either auto-paths the held task or repeats ButtonClick's NPC
                // 119 logic when none is held.
                Server.Data.TaskData taskData = TaskManager.GetTaskDataByTaskType((int)TaskClasses.DailyTask);
                if (taskData != null)
                {
                    SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_LEAVEHOME, Global.Data.roleData.RoleID.ToString());
                    LoadingMapUILogic loadingMap = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoadingMapUI) as LoadingMapUILogic;
                    if (loadingMap != null)
                    {
                        loadingMap.SetFinishCallBack(() =>
                        {
                            Super.ProccessAutoTaskFindRoad(taskData.DoingTaskID, false);
                        });
                    }
                    return true;
                }
                else
                {
                    SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_LEAVEHOME, Global.Data.roleData.RoleID.ToString());
                    LoadingMapUILogic loadingMap = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoadingMapUI) as LoadingMapUILogic;
                    if (loadingMap != null)
                    {
                        loadingMap.SetFinishCallBack(() =>
                        { 
                            DailyTaskData finddata = TaskManager.FindDailyTaskDataByTaskClass((int)TaskClasses.DailyTask);
                            if (finddata == null || (finddata != null && finddata.HuanID == (int)LifeChangeTaskTypes.TYPE_CHENGJIU && finddata.RecNum == 0))
                            {
                                int autoTaskID = -1;
                                NPCInfoVO npcVO = ConfigVO<NPCInfoVO>.Instance.GetData(119);
                                if (npcVO != null)
                                {
                                    Point pt = ConfigMap.GetNPCPointByID(npcVO.MapCode, 119);
                                    Global.Data.TargetNpcID = 119;
                                    int step = (autoTaskID == 60900) ? 30 : 0;
                                    Global.Data.GameScene.AutoFindRoad(npcVO.MapCode, pt, 2 + step, ExtActionTypes.EXTACTION_NPCDLG);
                                }
                            }
                            else
                            {
                                GameInstance.Game.SpriteClickOnNPC(MapCode, 2130706551, 119);
                            }
                        });
                    }
                    return true;
                }
            }
            else if (taskType == TaskClasses.WuZiCaiJi)
            {
                SendMessage(TCPGameServerCmds.CMD_SPR_BANGHUI_LEAVEHOME, Global.Data.roleData.RoleID.ToString());
                LoadingMapUILogic loadingMap = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_LoadingMapUI) as LoadingMapUILogic;
                if (loadingMap != null)
                {
                    loadingMap.SetFinishCallBack(() =>
                    {
                        // WuZiCaiJi task data is read again when loading ends, so the decision
                        // uses the data at that moment.
                        Server.Data.TaskData wuZiCaiJiTaskData = TaskManager.GetTaskDataByTaskType((int)TaskClasses.WuZiCaiJi);
                        if (wuZiCaiJiTaskData == null)
                        {
                            int autoTaskID = -1;
                            NPCInfoVO npcVO = ConfigVO<NPCInfoVO>.Instance.GetData(33);
                            if (npcVO != null)
                            {
                                Point pt = ConfigMap.GetNPCPointByID(npcVO.MapCode, 33);
                                Global.Data.TargetNpcID = 33;
                                int step = (autoTaskID == 60900) ? 30 : 0;
                                Global.Data.GameScene.AutoFindRoad(npcVO.MapCode, pt, 2 + step, ExtActionTypes.EXTACTION_NPCDLG);
                            }
                        }
                        else
                        {
                            Super.ProccessAutoTaskFindRoad(wuZiCaiJiTaskData.DoingTaskID, false);
                        }
                    });
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 确认点击
    /// </summary>
    public bool BodyClick()
    {
        // Guides the player toward the current main task. Blocks during ChuanGong, below the
        // task's level limit and in ZhanMengLingDi, then refreshes tasks so SetTargetPos holds
        // current values. Returns false when blocked or with no target task id, true once a path,
        // action or message is started, and also in the cases that stop with nothing to do.
        if (PlayZone.GetInstance().scene != null
            && PlayZone.GetInstance().scene.Leader != null
            && PlayZone.GetInstance().scene.Leader.RoleAction != null
            && PlayZone.GetInstance().scene.Leader.RoleAction.GetCurrentState() == ActionState.ChuanGong
            )
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANZHENGZAICHUANDAO2254"));
            return false;
        }
        TaskVO taskvo = TaskUILogic.GetMainTaskVO(TaskClasses.Main);
        if (taskvo != null && Global.Data != null && Global.Data.roleData != null && taskvo.LimitLevel > Global.Data.roleData.Level)
        {
            Super.HintMainText(Localization.Get("STR_DENGJIBUZUQINGWAN4864"));
            return false;
        }
        //在战盟领地时先退出领地再处理主线任务
        if (ProcessClickMainTaskInZhanMengLingDi(TaskClasses.Main))
        {
            return false;
        }

        SystemHelpMgr.Reset();

        //任务框刷新任务刷新
        m_bodyClickRefreshing = true;
        // try/finally clears m_bodyClickRefreshing even if RefreshTasks throws, so the auto-guide
        // check is not left blocked.
        try
        {
            RefreshTasks();
        }
        finally
        {
            m_bodyClickRefreshing = false;
        }

        // TaskID stays -1 until some SetTargetPos call has stored a task.
        if (TaskID < 0)
        {
            return false;
        }

        SystemHelpMgr.OnAction(UIObjIDs.MainGameTaskBoxTaskDesc, HelpStateEvents.Clicked, -1);

        // 10001 ends without moving; 10002 dispatches a PlayGameContolEvent instead.
        if (TargetType == 10001)
        {
            return true;
        }
        else if (TargetType == 10002)
        {
            //派发点击事件
            Global.GlobalEventDispatcher.dispatchEvent(new PlayGameContolEvent(null, null));
            return true;
        }

        // Without a target type or map there is nothing to path to, and the click still counts as
        // handled.
        if ((TargetType == -1) || (MapCode == -1))
            return true;

        // mapCode starts from the stored MapCode and is replaced below only for item-use targets.
        int mapCode = MapCode;

        //引导副本的跳转
        if (TargetType == 3 && Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.IsFlashPlayer >= (int)FlashPlayer.FlashPlayers && TaskID <= 105 && TaskID > 100)
        {
            //NPC点击逻辑
            if (Global.Data.GameScene != null)
            {
                // Tasks 101 to 105 with an NPC target, for players at or above FlashPlayers, open
                // the NPC dialog directly with 20000 as its second argument instead of pathing.
                Global.Data.GameScene.ExternalCallNpcDialog(NpcID, 20000);
            }
            return true;
        }

        if (Global.Data != null)
        {
            // TargetNpcID is set before the point lookups below, which read it.
            Global.Data.TargetNpcID = NpcID;
        }
        Point roadTo = new Point(ToPosX, ToPosY);
        TaskData mainTaskData = null;
        //是否有未完成主线任务
        Super.FindHavingMainTask((int)TaskClasses.Main, out mainTaskData);

        // TargetType1 20: a completed main task goes to its DestNPC as an NPC target; otherwise
        // TargetPos1 holds "x,y", so "1200,3400" gives (1200, 3400), and the type becomes -1 so
        // pathing uses EXTACTION_NONE. These assignments change the TargetType field itself.
        if (taskvo != null && taskvo.TargetType1 == 20)
        {

            if ((mainTaskData != null) && Super.JugeTaskComplete(taskvo, mainTaskData.DoingTaskVal1))
            {
                roadTo = ConfigMap.GetNPCPointByID(mapCode, (int)taskvo.DestNPC);
                TargetType = 3;

            }
            else
            {
                string[] strs = taskvo.TargetPos1.Split(',');
                roadTo = new Point(Int32.Parse(strs[0]), Int32.Parse(strs[1]));
                TargetType = -1;
            }

        }
        //使用道具进行任务操作
        else if (taskvo != null && taskvo.TargetType1 == 4)
        {
            // TargetType1 4 with TargetMapCode1 0 uses the item at once: PropsName1 is the goods
            // id, and a missing item shows a hint and returns false. With a map, the player paths
            // to TargetPos1 on TargetMapCode1 and the item is used there.
            if (taskvo.TargetMapCode1 == 0)
            {
                int propID = Int32.Parse(taskvo.PropsName1);
                GoodsData propData = GoodsManager.GetGoodsDataByID(propID);
                if (propData == null)
                {
                    Super.HintMainText(string.Format(Localization.Get("STR_BUZUWUFAWANCHENG2239"), ConfigVO<GoodVO>.Instance.GetData(propID).Title), propID);
                    return false;
                }
                GameInstance.Game.SpriteUseGoods(propData.Id, propID, 1);
                return true;
            }
            TargetType = taskvo.TargetType1;
            mapCode = taskvo.TargetMapCode1;
            string[] strs = taskvo.TargetPos1.Split(',');
            roadTo = new Point(Int32.Parse(strs[0]), Int32.Parse(strs[1]));
        }
        else if (TargetType == 2 && Global.Data != null)//目标类型为怪物
        {
            if (Global.Data != null)
            {
                // Monster targets use the point of the monster id held in TargetNpcID.
                roadTo = ConfigMap.GetTargetOnlyMonsterPointByID(mapCode, Global.Data.TargetNpcID);
            }
        }
        else if (TargetType == 3 && Global.Data != null)
        {
            if (Global.Data != null)
            {
                roadTo = ConfigMap.GetNPCPointByID(mapCode, Global.Data.TargetNpcID);
            }
        }
        else
        {
            roadTo = new Point(ToPosX, ToPosY);
        }

        // Falls back to the stored ToPos when the lookup failed: always for a negative X, and for
        // a negative Y only when the stored position is valid.
        if (roadTo.X < 0 || (roadTo.Y < 0 && ToPosX >= 0 && ToPosY >= 0))
        {
            roadTo.X = ToPosX;
            roadTo.Y = ToPosY;
        }

        // Still no position: the path-info error box is shown and nothing moves.
        if (roadTo.X == -1 || roadTo.Y == -1)
        {
            GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute(Localization.Get("STR_LUJINGXINXIGESHI2884")), 0, -1, -1, 0, 10000);
            return true;
        }


        if (Global.Data != null)
        {
            Global.Data.TargetNpcID = NpcID;
        }

        // Monster pathing happens here only for NoFlashPlayers; a type-2 target for other players
        // falls through to the last branch with EXTACTION_NONE. nTaskType 8 uses EXTACTION_CAIJI,
        // anything else EXTACTION_KILLMONSTER.
        if (TargetType == 2 && Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.IsFlashPlayer == (int)FlashPlayer.NoFlashPlayers) //杀怪或者采集
        {
            if (Global.Data != null && Global.Data.GameScene != null)
            {
                if (nTaskType == 8)
                {
                    Global.Data.GameScene.AutoFindRoad(mapCode, roadTo, 0, ExtActionTypes.EXTACTION_CAIJI);
                }
                else
                {
                    Global.Data.GameScene.AutoFindRoad(mapCode, roadTo, 0, ExtActionTypes.EXTACTION_KILLMONSTER);
                }
            }
        }
        else if (Global.Data != null && Global.Data.GameScene != null && TargetType == 3)//NPC
        {
            int step;
            // NpcID 60900 adds 30 to the base distance 2, giving 32.
            if (NpcID == 60900)
                step = 30;
            else
                step = 0;

            if (Global.Data != null && Global.Data.GameScene != null)
            {
                Global.Data.GameScene.AutoFindRoad(mapCode, roadTo, 2 + step, ExtActionTypes.EXTACTION_NPCDLG);
            }

        }
        else if (Global.Data != null && Global.Data.GameScene != null && TargetType == 4)//使用道具
        {
            Global.Data.GameScene.AutoFindRoad(mapCode, roadTo, 0, ExtActionTypes.EXTACTION_USEGOOD);
        }
        else if (Global.Data != null && Global.Data.GameScene != null)
        {
            Global.Data.GameScene.AutoFindRoad(mapCode, roadTo, 0, ExtActionTypes.EXTACTION_NONE);
        }

        //传送类型（转职）
        if (taskvo != null && 0 < taskvo.Teleports
            && Global.Data != null && Global.Data.roleData != null
            && mapCode != Global.Data.roleData.MapCode
            && Super.CanTransport(mapCode, true))
        {
            // Teleport tasks (Teleports above 0) also request a task transport when the target is
            // on another map that CanTransport allows; this happens after the path request above.
            GameInstance.Game.SpriteTaskTransport2(TaskID);
        }
        return true;
    }

    /// <summary>
    /// On a KuaFu map, while the window is open, switches to the team tab when ShenYuanShangJin
    /// cannot be done: the function is forbidden, there is no data, or FinishTimes has reached
    /// DayMaxNum. Otherwise nothing changes.
    /// </summary>
    public void RefreshKuaFuState()
    {
        if (!Global.isKuaFuMap(-1, false) || !isOpen())
        {
            return;
        }
        if (!Global.IsForbidFun(352) && TaskManager.SYSJTaskData != null && TaskManager.SYSJTaskData.FinishTimes < int.Parse(KFTaskConfigsVO.GetParamsByName("DayMaxNum")))
        {
            return;
        }
        m_BackSprite.transform.localScale = Vector3.one;
        m_TaskBtn.spriteName = String.Empty;
        m_TeamBtn.spriteName = "RenWuAnNiu";
        var tlabel = m_TeamBtn.transform.GetChild(0).GetComponent<UILabel>();
        tlabel.applyGradient = true;
        tlabel.gradientTop = TMUITool.HexToColorEx(0xffffff);
        tlabel.gradientBottom = TMUITool.HexToColorEx(0xA8B5C5);
        tlabel.color = TMUITool.HexToColorEx(0xffffff);
        var label = m_TaskBtn.transform.GetChild(0).GetComponent<UILabel>();
        label.applyGradient = false;
        label.color = TMUITool.HexToColorEx(0xffffff);
        StartCoroutine(SetReposition(), "TaskBoxMiniUILogic.SetReposition", false);

        m_Task.SetActive(false);
        m_Team.SetActive(true);

        RefreshKuaFuTeamState();
    }

    /// <summary>
    /// Same as UpdateTeamPart without the PlayGame check.
    /// </summary>
    private void RefreshKuaFuTeamState()
    {
        RefreshTeamYeQian();
        if (!m_Team.activeSelf)
            return;

        TeamTargetListVO cur = TeamTargetListVO.GetDataByType(TeamUIManager.CurTeamTarget);
        m_TargetNameLb.text = cur != null ? cur.NameStr : string.Empty;
        switch (TeamUIManager.MatchState)
        {
            case TeamUIManager.NewTeamAutoMatchState.NotMatch:
                m_SearchingObj.SetActive(false);
                m_NoSearchingObj.SetActive(true);
                break;
            case TeamUIManager.NewTeamAutoMatchState.Matching:
                m_SearchingObj.SetActive(true);
                m_NoSearchingObj.SetActive(false);
                break;
        }
        if (Global.Data.CurrentCopyTeamData == null)
        {
            m_ExpAddBar.SetActive(false);
            m_memberList.gameObject.SetActive(false);
        }
        else
        {
            m_ExpAddBar.SetActive(true);
            m_memberList.gameObject.SetActive(true);

            m_SearchingObj.SetActive(false);
            m_NoSearchingObj.SetActive(false);

            var td = Global.Data.CurrentCopyTeamData;
            // i walks TeamRoles while j walks the slots, skipping the player's own entry so only
            // others are listed. Example: roles [A, self, B] with three slots fill A, B and one
            // empty slot.
            int i = 0;
            for (int j = 0; j < m_memberList.transform.childCount; j++)
            {
                var teamData = i < td.TeamRoles.Count ? td.TeamRoles[i] : null;
                if (teamData != null && teamData.RoleID == Global.Data.RoleID)
                {
                    ++i;
                    teamData = i < td.TeamRoles.Count ? td.TeamRoles[i] : null;
                }
                ++i;

                var member = m_memberList.transform.GetChild(j).gameObject;
                if (member != null)
                {
                    SetTeamMember(member, teamData, TeamUIManager.MatchState);
                    if (teamData == null)
                    {
                        var menuPos = GetGameObject(n_menuPos, member);
                        if (menuPos != null)
                        {
                            // An empty slot drops any menu left under its menuPos child.
                            NGUITools.DestroyGameObjectChild(menuPos);
                        }
                    }
                }
            }

            // The exp bonus is recomputed whenever the member list is filled.
            UpdateTeamExp();
        }
    }

    /// <summary>
    /// Create-team button. In BloodCastle, Demon, GuZhanChang or ZhanMengJingjiChang scenes it
    /// requests a team for a copy id chosen from E_fubenType, the scene at the last tab click; map
    /// IDs 2000 and 2010 give no id, and 0 shows a hint. Elsewhere the target list window opens.
    /// </summary>
    void OnCreateTeamBtnClick(GameObject go)
    {
        if (Global.Data == null || Global.Data.roleData == null)
            return;
        SceneUIClasses evtScene = Global.GetMapSceneUIClass();
        SettingMapVO mapVO = null;
        if (Global.Data.roleData.MapCode >= 0)
        {
            mapVO = ConfigVO<SettingMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
        }

        int copyId = 0;//等于0时不创建队伍
        if (evtScene == SceneUIClasses.BloodCastle
            || evtScene == SceneUIClasses.Demon
            || evtScene == SceneUIClasses.GuZhanChang
            || evtScene == SceneUIClasses.ZhanMengJingjiChang)
        {
            if (E_fubenType == SceneUIClasses.BloodCastle)
            {
                if (mapVO != null && mapVO.ID != 2000)
                {
                    copyId = (int)JuQingCopyTypes.YongZheShiLian;
                }
            }
            else if (E_fubenType == SceneUIClasses.GuZhanChang)
            {
                if (mapVO != null)
                {
                    copyId = (int)JuQingCopyTypes.GuZhanChang;
                }
            }
            else if (E_fubenType == SceneUIClasses.ZhanMengJingjiChang)
            {
                if (mapVO != null)
                {
                    copyId = (int)JuQingCopyTypes.ZhanMengJingjiChang;
                }
            }
            else if (mapVO != null && mapVO.ID != 2010)
            {
                copyId = (int)JuQingCopyTypes.EMoGuangChang;
            }

            if (copyId > 0)
            {
                TeamUIManager.RequestCreateTeam(-1, -1, copyId);
            }
            else
            {
                Super.HintMainText(Localization.Get("STR_BENFUBENBUNENGZU6772"));
            }
        }
        else
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TeamNewTargetList, true, false, true, true, null);
        }
    }

    /// <summary>
    /// Stops matching: with a team the team stops looking for members, without one the player stops
    /// looking for a team, both for CurTeamTarget.
    /// </summary>
    void OnCancelSearchClick(GameObject go)
    {
        if (TeamUIManager.HasTeam)
        {
            TeamUIManager.RequestAutoMatchRole(TeamUIManager.CurTeamTarget, TeamUIManager.NewTeamAutoMatchState.NotMatch);
        }
        else
        {
            TeamUIManager.RequestAutoMatchTeam(TeamUIManager.CurTeamTarget, TeamUIManager.NewTeamAutoMatchState.NotMatch);
        }
    }
    /// <summary>
    /// Team tab caption with the member count, or with an empty count without a team; it uses the
    /// first UILabel under the button.
    /// </summary>
    void RefreshTeamYeQian()
    {
        UILabel label = m_TeamBtn.GetComponentInChildren<UILabel>();
        if (label)
        {
            label.text = string.Format(Localization.Get("STR_DUIWU6773"), TeamUIManager.HasTeam ? Global.Data.CurrentCopyTeamData.TeamRoles.Count.ToString() : string.Empty);
        }
    }
    /// <summary>
    /// Called every frame from Update while the team panel is active; uses the same slot walk as
    /// UpdateTeamPart so markers line up with the slots.
    /// </summary>
    void RefreshFollowFight()
    {
        if (Global.Data == null || Global.Data.CurrentCopyTeamData == null)
        {
            return;
        }
        var td = Global.Data.CurrentCopyTeamData;
        int i = 0;
        for (int j = 0; j < m_memberList.transform.childCount; j++)
        {
            var data = i < td.TeamRoles.Count ? td.TeamRoles[i] : null;
            if (data != null && data.RoleID == Global.Data.RoleID)
            {
                ++i;
                data = i < td.TeamRoles.Count ? td.TeamRoles[i] : null;
            }
            ++i;

            var member = m_memberList.transform.GetChild(j).gameObject;
            RefreshFollowFight(member, data);
        }
    }

    /// <summary>
    /// Shows the marker only on the followed member's slot, and its first label shows the
    /// follow-fight or follow text chosen by FollowAutoFight. Slots without the marker child are
    /// skipped.
    /// </summary>
    void RefreshFollowFight(GameObject go, CopyTeamMemberData memData)
    {
        if (Global.Data == null)
            return;

        var followFightIdleObj = GetGameObject(n_FollowFightingObj, go);
        if (!followFightIdleObj)
        {
            return;
        }

        followFightIdleObj.SetActive(memData != null && Global.Data.AutoFightData != null && Global.Data.AutoFightData.FollowFighting && Global.Data.AutoFightData.FollowRoleID == memData.RoleID);

        var labels = NGUITools.FindInChildren<UILabel>(followFightIdleObj);
        if (labels != null)
        {
            labels[0].text = Global.Data.AutoFightData.FollowAutoFight ? Localization.Get("STR_GENZHANZHONG1431") : Localization.Get("STR_GENSUIZHONG6774");
        }
    }


    /// <summary>
    /// Refreshes the team panel. Needs Global.Data with PlayGame set; the tab caption updates in
    /// any case, the rest only while the team panel is active. Without a team the member list and
    /// exp bar are hidden and the match state decides which search object shows.
    /// </summary>
    public void UpdateTeamPart()
    {
        if (Global.Data == null || !Global.Data.PlayGame)
        {
            return;
        }

        RefreshTeamYeQian();
        if (!m_Team.activeSelf)
            return;

        TeamTargetListVO cur = TeamTargetListVO.GetDataByType(TeamUIManager.CurTeamTarget);
        m_TargetNameLb.text = cur != null ? cur.NameStr : string.Empty;
        switch (TeamUIManager.MatchState)
        {
            case TeamUIManager.NewTeamAutoMatchState.NotMatch:
                m_SearchingObj.SetActive(false);
                m_NoSearchingObj.SetActive(true);
                break;
            case TeamUIManager.NewTeamAutoMatchState.Matching:
                m_SearchingObj.SetActive(true);
                m_NoSearchingObj.SetActive(false);
                break;
        }
        if (Global.Data.CurrentCopyTeamData == null)
        {
            m_ExpAddBar.SetActive(false);
            m_memberList.gameObject.SetActive(false);
        }
        else
        {
            m_ExpAddBar.SetActive(true);
            m_memberList.gameObject.SetActive(true);

            m_SearchingObj.SetActive(false);
            m_NoSearchingObj.SetActive(false);

            var td = Global.Data.CurrentCopyTeamData;
            // Same slot walk as RefreshKuaFuTeamState: the player's own entry is skipped and extra
            // slots get null, which shows them as empty.
            int i = 0;
            for (int j = 0; j < m_memberList.transform.childCount; j++)
            {
                var teamData = i < td.TeamRoles.Count ? td.TeamRoles[i] : null;
                if (teamData != null && teamData.RoleID == Global.Data.RoleID)
                {
                    ++i;
                    teamData = i < td.TeamRoles.Count ? td.TeamRoles[i] : null;
                }
                ++i;

                var member = m_memberList.transform.GetChild(j).gameObject;
                if (member != null)
                {
                    SetTeamMember(member, teamData, TeamUIManager.MatchState);
                    if (teamData == null)
                    {
                        var menuPos = GetGameObject(n_menuPos, member);
                        if (menuPos != null)
                        {
                            NGUITools.DestroyGameObjectChild(menuPos);
                        }
                    }
                }
            }

            UpdateTeamExp();
        }
    }

    /// <summary>
    /// Shows or hides the whole task container.
    /// </summary>
    public void RefreshTaskTransformActive(bool bShow)
    {
        UtilityFunctions.SetObjActiveState(m_TaskTransform, bShow);
    }

    /// <summary>
    /// The slider is near members over TEAM_MAX_PLAYER, so 3 near with a maximum of 5 gives 0.6;
    /// the label shows the rate for that count as "+N%", so 20 gives "+20%". Without a team the
    /// count is 0.
    /// </summary>
    void UpdateTeamExp()
    {
        int getNear = 0;
        if (TeamUIManager.HasTeam)
        {
            getNear = TeamUIManager.GetTeamNearMemberCount();
        }

        m_Slider.value = (float)getNear / TeamUIManager.TEAM_MAX_PLAYER;

        int exp = TeamUIManager.GetTeamExpUpRate(getNear);
        m_ExpAddLb.text = string.Format("+{0}%", exp);
    }

    #endregion CustomMethods

}
