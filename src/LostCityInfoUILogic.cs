/*
 * Drives the small information window shown during the lost-city activity. It loads its layout,
 * binds buttons and labels, and takes LostCityGameState snapshots through InitLostCityData. Each
 * snapshot sets the title, the monster and boss counts and the state heading, but reloads the two
 * countdowns only when the activity state, map-copy state or floor changes. Once counting has
 * started, Update adds up frame time and calls UpdateOneSec about once a second. UpdateOneSec
 * decrements both countdowns and picks the status line and whether its timer is shown. The static
 * InLostCity helpers test a scene class against the LostCity1 to LostCity5 range.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using Mellalia.Contract;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using Server.Tools;
using Server.Data;
using Mellalia.Xml;

public class LostCityInfoUILogic : SelroRel
{
    /// <summary>
    /// Names of child objects in the loaded layout, looked up by InitializeComponent to fill the
    /// matching m_ fields.
    /// </summary>
    protected const string n_Btn_Leave = "Btn_Leave";
    protected const string n_CloseButton = "CloseButton";
    protected const string n_LblTimeTic = "LblTimeTic";
    protected const string n_TitleDes = "TitleDes";
    protected const string n_TimeLb = "TimeLb";
    protected const string n_LeftMonsterLb = "LeftMonsterLb";
    protected const string n_StateLeftTime = "StateLeftTime";
    protected const string n_TittleLabel = "TittleLabel";
    protected const string n_TimePanel = "TimePanel";
    protected const string n_InfoPanel = "InfoPanel";
    protected const string n_Collider = "Collider";
    protected const string n_Time = "Time";
    protected const string n_bgInfor = "bgInfor";
    protected const string n_OpenAll = "OpenAll";
    protected const string n_TweenPositon = "TweenPositon";

    /// <summary>
    /// Private names for the state heading and the boss-count label, looked up the same way.
    /// </summary>
    const string n_LblState = "LblState";
    const string n_LeftBossLb = "LeftBossLb";
    protected TMButton m_Btn_Leave;
    protected TMButton m_CloseButton;
    protected UILabel m_LblTimeTic;
    protected UILabel m_TitleDes;
    protected UILabel m_TimeLb;
    protected UILabel m_LeftMonsterLb;
    protected UILabel m_StateLeftTime;
    protected UILabel m_TittleLabel;
    protected GameObject m_TimePanel;
    protected GameObject m_InfoPanel;
    protected GameObject m_Collider;
    protected GameObject m_Time;
    protected GameObject m_bgInfor;
    protected GameObject m_OpenAll;
    protected TweenPosition m_TweenPositon;

    UILabel m_LblState;
    UILabel m_LeftBossLb;
    /// <summary>
    /// Label that is the parent of m_StateLeftTime; it gets the status sentence, while
    /// m_StateLeftTime gets the remaining seconds.
    /// </summary>
    private UILabel m_State;
    /// <summary>
    /// Latest snapshot from InitLostCityData; null until the first one arrives, and UpdateOneSec
    /// reads it on every tick.
    /// </summary>
    LostCityGameState mLostCityGameState;

    /// <summary>
    /// Seconds until the activity's next state, reloaded from the snapshot on state changes and
    /// decremented each tick; the label stops changing once it drops below zero.
    /// </summary>
    long mLeftFightEndTime = -1;

    /// <summary>
    /// Reloaded from MapCopyNextStateTimeInterval on state changes, clamped at zero in
    /// UpdateOneSec, and shown in m_StateLeftTime.
    /// </summary>
    long mRefreshTime;                 //距离boss刷新时间

    /// <summary>
    /// Set by StartCount so that Update begins ticking, and never cleared in this class, so later
    /// snapshots do not reset the accumulator.
    /// </summary>
    bool m_CountTime = false;
    float m_TimeDelta;

    bool mShowCountDown = false;
    /// <summary>
    /// Latches after the warning box has been shown once, so later ticks under 30 do not open it
    /// again.
    /// </summary>
    bool bShowEnterWarning = false; // 开始之前半分钟提示信息

    #region override

    public override void Open()
    {
        m_bIsFullScreenUI = false;  //不是全屏幕窗口
        // An already open window is closed before base.Open, so the layout is loaded and bound
        // again.
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_ACTIVITY_LOSTCITY_INFO_PATH);
        OpenForm();
    }


    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_LostCityInfo;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // When the task box is open, its fuBenDelegate is pointed at this window so that it
        // toggles the info panel, but only while the task box's team view is hidden.
        TaskBoxMiniUILogic taskUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_TaskBox) as TaskBoxMiniUILogic;

        if (taskUI != null && taskUI.isOpen() == true)
        {
            taskUI.bSetVisible = true;

            taskUI.fuBenDelegate = () =>
            {
                if (m_InfoPanel && !taskUI.m_Team.activeSelf)
                {
                    SetInfoPanelVisible(!m_InfoPanel.activeSelf);
                }
            };
        }
    }

	protected override void InitializeComponent(bool bSuccess)
	{
		base.InitializeComponent (bSuccess);
		m_Btn_Leave = GetTMButton(n_Btn_Leave);
		m_CloseButton = GetTMButton(n_CloseButton);
		m_LblTimeTic = GetLabel(n_LblTimeTic);
		m_TitleDes = GetLabel(n_TitleDes);
		m_TimeLb = GetLabel(n_TimeLb);
		m_LeftMonsterLb = GetLabel(n_LeftMonsterLb);
		m_StateLeftTime = GetLabel(n_StateLeftTime);
		m_TittleLabel = GetLabel(n_TittleLabel);
		m_TimePanel = GetGameObject(n_TimePanel);
		m_InfoPanel = GetGameObject(n_InfoPanel);
		m_Collider = GetGameObject(n_Collider);
		m_Time = GetGameObject(n_Time);
		m_bgInfor = GetGameObject(n_bgInfor);
		m_OpenAll = GetGameObject(n_OpenAll);

		m_LblState = GetLabel(n_LblState);
		m_LeftBossLb = GetLabel(n_LeftBossLb);
		m_State = m_StateLeftTime.transform.parent.GetComponent<UILabel>();
		m_Btn_Leave.MouseLeftButtonUp = OnBtn_LeaveClick;
		m_CloseButton.MouseLeftButtonUp = OnCloseButtonClick;
	}

	void OnBtn_LeaveClick(GameObject go)
	{
        var brefSceneUI = Global.GetMapSceneUIClass();
        // In the LostCity1 scene with second-floor data and the activity not past its ready stage,
        // the button sends an enter request carrying the role ID instead of leaving.
        if (mLostCityGameState != null && brefSceneUI == SceneUIClasses.LostCity1
            && mLostCityGameState.MapCopyFloorNum == LostCityMapCopyCfgID.Second
            && mLostCityGameState.ActivityCurState <= LostCityActivityState.InReady)
        {
            this.SendMessage(TCPGameServerCmds.CMD_SPR_LOSTCITY_ENTER, Global.Data.roleData.RoleID.ToString());
        }
        else
        {
            // Otherwise the window leaves: directly in the LostCity scene, or after a confirmation
            // box in any other scene.
            var curSceneUI = Global.GetMapSceneUIClass();
            if (curSceneUI == SceneUIClasses.LostCity) //已经在违禁城内，直接使用离开副本
            {
                leaveFuben();
            }
            else
            {
                // Only the confirm callback leaves; no cancel callback is passed.
                TMUITool.MessageBox(Localization.Get("STR_MISHIZHICHENGJINXING5311"), (GameObject sv) => { leaveFuben(); }
                    , null, string.Empty, string.Empty, true
                    , UIButtonType.SpriteOne, null, null,true);
            }

        }
		
	}

	void leaveFuben()
	{
        // Runs an NPC script on the game instance, then closes this window.
        GameInstance.Game.SpriteRunNPCScript(1000000, 10);
        Close();
	}

    /// <summary>
    /// Does nothing before the layout has been loaded and m_InfoPanel is set.
    /// </summary>
    public void SetInfoPanelVisible(bool flag)
    {
        if (m_InfoPanel)
        {
            m_InfoPanel.SetActive(flag);
        }
    }

	void OnCloseButtonClick(GameObject go)
	{
		
	}

    /// <summary>
    /// Countdowns are reloaded only for the first snapshot or when the activity state, map-copy
    /// state or floor differs. Two snapshots in the same states keep counting down from the first
    /// one's intervals.
    /// </summary>
    public void InitLostCityData(LostCityGameState gameState)
    {
        var now = Global.GetCorrectDateTime();
        if (mLostCityGameState == null
            || gameState.ActivityCurState != mLostCityGameState.ActivityCurState
            || gameState.MapCopyCurState != mLostCityGameState.MapCopyCurState
            || gameState.MapCopyFloorNum != mLostCityGameState.MapCopyFloorNum)
        {
            mRefreshTime = gameState.MapCopyNextStateTimeInterval;
            mLeftFightEndTime = gameState.ActivityNextStateTimeInterval;
        }

        mLostCityGameState = gameState;
        
        // The title comes from the map setting for the role's current map code, not from the
        // snapshot.
        SettingMapVO setting = ConfigVO<SettingMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
        m_TittleLabel.text = setting.Name;                                  	//副本名字
        m_LeftMonsterLb.text = gameState.MapCopyMonsterNum.ToString();            //当前副本杀完boss之后还有多少小怪
        m_LeftBossLb.text = gameState.MapCopyBossNum.ToString();                //当前副本还有多少boss
        // On the first floor, or before the activity is past its ready stage, both count rows are
        // hidden and the heading shows the countdown text; otherwise both counts are shown.
        if (mLostCityGameState.MapCopyFloorNum == LostCityMapCopyCfgID.First 
            || mLostCityGameState.ActivityCurState <= LostCityActivityState.InReady)
        {
            m_LeftMonsterLb.transform.parent.gameObject.SetActive(false);
            m_LeftBossLb.transform.parent.gameObject.SetActive(false);
            m_LblState.text = Localization.Get("STR_DAOJISHI5312");
        }
        else
        {
            m_LeftBossLb.transform.parent.gameObject.SetActive(true);
            m_LeftMonsterLb.transform.parent.gameObject.SetActive(true);
            m_LblState.text = Localization.Get("STR_HUODONGJIESHU5313"); 
        }

        // Only the first snapshot starts the ticking; see StartCount.
        StartCount();
    }

    /// <summary>
    /// The first call runs one tick at once so the labels fill without waiting a second; later
    /// calls only keep the flag set.
    /// </summary>
    private void StartCount()
    {
        if (m_CountTime == false)
        {
            m_TimeDelta = 0;
            UpdateOneSec();
        }
        m_CountTime = true;
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Each tick decrements both counters before showing them, so a fresh interval of 60 first
    /// shows 59. It then picks the status sentence and the timer visibility from the floor and the
    /// map-copy state.
    /// </summary>
    void UpdateOneSec()
    {
        mLeftFightEndTime--;
        mRefreshTime--;
        if (mLeftFightEndTime >= 0)
        {
            m_LblTimeTic.text = UIHelper.FormatSecsWithColor(mLeftFightEndTime, "-");
        }

        // Clamped so the state timer never shows a negative value.
        if (mRefreshTime < 0)
           mRefreshTime = 0;

        bool visible = false;
        // First floor waiting to open: the waiting sentence and its timer are shown, and once
        // fewer than 30 remain the warning box opens a single time.
        if (mLostCityGameState.MapCopyFloorNum == LostCityMapCopyCfgID.First && mLostCityGameState.MapCopyCurState == LostCityMapCopyState.WattingOpen)
        {
            if (!bShowEnterWarning && mRefreshTime < 30)
            {
                bShowEnterWarning = true;
                var curSceneClass = Global.GetMapSceneUIClass();
                if (curSceneClass == SceneUIClasses.LostCity)
                {
                    var msgbox = TMUITool.MessageBoxStyle1(Localization.Get("STR_HUODONGJIJIANGKAISHI5314"),null,false);
                    // The box closes after a delay of mRefreshTime minus one, never below zero;
                    // for example, 29 gives 28.
                    UIHelper.DelayInvokeOnlyOnce(Mathf.Max(0, mRefreshTime - 1), delegate
                    {
                        msgbox.Close();
                    });
                }
            }
            m_State.text = Localization.Get("STR_DENGDAIHUODONGKAISHI5315");
            visible = true;
        }
        else if (mLostCityGameState.MapCopyFloorNum > LostCityMapCopyCfgID.First)
        {
            if (mLostCityGameState.MapCopyCurState == LostCityMapCopyState.WattingBossRebirth)
            {
                m_State.text = Localization.Get("STR_DENGDAIZHANMENGMOSHI5316");
                visible = true;
            }
            else if (mLostCityGameState.MapCopyCurState == LostCityMapCopyState.BossArrived)
            {
                // The number in the sentence is one less than _MapCopyFloorNum; for example, 3
                // gives 2.
                m_State.text = string.Format(Localization.Get("STR_CENGJIJIANGCHUXIAN5317"), mLostCityGameState._MapCopyFloorNum - 1);
                visible = true;
            }
            else if (mLostCityGameState.MapCopyCurState == LostCityMapCopyState.EntryOpend)
            {
                // With the entry open, floors other than the fifth show the floor sentence without
                // a timer, and the fifth floor shows its timer.
                if (mLostCityGameState.MapCopyFloorNum != LostCityMapCopyCfgID.Fifth)
                {
                    m_State.text = string.Format(Localization.Get("STR_CENGRUKOUYIDAKAI5318"), mLostCityGameState._MapCopyFloorNum);
                }
                else
                {
                    m_State.text = Localization.Get("STR_YIBEIJIBAIHUODONG288");
                    visible = true;
                }
            }
            else if (mLostCityGameState.MapCopyCurState == LostCityMapCopyState.Fighting)
            {
                // The Fighting state never shows the state timer; the fifth floor gets its own
                // sentence.
                if (mLostCityGameState.MapCopyFloorNum != LostCityMapCopyCfgID.Fifth)
                {
                    m_State.text = Localization.Get("STR_JIBAIBENCENGKAIQI289");  //进入深渊入口boss阶段
                }
                else
                {
                    m_State.text = Localization.Get("STR_JIBAI290");   //进入第5层深渊入口boss阶段
                }


            }
            else if (mLostCityGameState.ActivityCurState == LostCityActivityState.Finished
                && mLostCityGameState.MapCopyCurState == LostCityMapCopyState.FightOverOpen)
            {
                m_State.text = Localization.Get("STR_YIBEIJIBAIHUODONG288");      //已击杀boss 下个活动开始时间
                visible = true;
            }
        }

        // The timer object is toggled only when its active state needs to change, and its text is
        // updated only while it is visible.
        if (visible)
        {
            if (!m_StateLeftTime.gameObject.activeSelf)
                m_StateLeftTime.gameObject.SetActive(true);

            m_StateLeftTime.text = UIHelper.FormatSecsWithColor(mRefreshTime, "-");
        }
        else if (m_StateLeftTime.gameObject.activeSelf)
        {
            m_StateLeftTime.gameObject.SetActive(false);
        }        
    }

    /// <summary>
    /// Frame time builds up, and once it passes one second a tick runs and one second is
    /// subtracted, so the fraction carries over: 0.6 plus 0.5 gives 1.1, one tick, and 0.1 left.
    /// </summary>
    public override void Update(float deltaTime)
    {
		base.Update(deltaTime);
        if (m_CountTime == true)
        {

            m_TimeDelta += deltaTime;
            if (m_TimeDelta > 1)
            {
                UpdateOneSec();
                m_TimeDelta -= 1;
            }

        }
    }

    #endregion

    public static bool InLostCity()
    {
        SceneUIClasses curSceneClass = Global.GetMapSceneUIClass();
        return InLostCity(curSceneClass);
    }

    /// <summary>
    /// True for any scene class from LostCity1 through LostCity5 inclusive, in enum order.
    /// </summary>
    public static bool InLostCity(SceneUIClasses sceneClass)
    {
        return sceneClass >= SceneUIClasses.LostCity1
            && sceneClass <= SceneUIClasses.LostCity5;
    }
}
