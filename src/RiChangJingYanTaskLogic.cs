/*
 * Drives the in-copy panel for the daily experience copy: it shows copy goals, a countdown, a
 * running experience counter and a collapsible side panel, and opens the result window when the
 * copy ends. Open creates the task data and the experience queue, loads the UI, asks the server
 * for the copy's begin info, and refreshes the static labels once loading ends. HandleSceneInfo,
 * fed by the begin-info message, stores the copy's time window and pushes the starting score into
 * the experience queue. Update then drains that queue into the counter and, about once a second,
 * redraws the countdown and leaves the copy when the clear-phase countdown runs out.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using UnityEngine;
using System.Collections;
using RalroTia;
using System.Collections.Generic;
using Server.Data;
using Server.Tools;

public class RiChangJingYanTaskLogic : SelroRel
{
    #region Node Name Const
    private const string Btn_Leave = "Btn_Leave";

    private const string Lbl_Info1 = "Lbl_Info1";
    private const string Lbl_Info2 = "Lbl_Info2";
    private const string Lbl_Info3 = "Lbl_Info3";
    private const string Lbl_Info4 = "Lbl_Info4";
    private const string LblTimeTic = "LblTimeTic";
    private const string jiantou = "jiantou";
    private const string body = "body";
    private const string TargetLabel = "TargetLabel";
    private const string Bak = "Bak";

    private const string Star1 = "Star1";
    private const string Star2 = "Star2";
    private const string Star3 = "Star3";
    private const string CoinExpTip = "CoinExpTip";
    private const string PickupLabel = "PickupLabel";
    private const string PickupPanel = "PickupPanel";
    #endregion

    #region Attribute
    private TMButton m_Btn_Leave;
    private UILabel m_LblTimeTic;
    public UILabel[] SceneInfos = new UILabel[4];
    public GameObject Anim;
    public TMButton m_jiantou;
    private GameObject m_body;
    private GameObject m_TargetLabel;
    private GameObject m_Bak;
    private bool bodyVisible = true;
    private UISprite[] m_Star = new UISprite[3];
    private CoinExpTip m_CoinExpTip;
    private UILabel m_PickupLabel;
    private GameObject m_PickupPanel;
    private bool isShowPickPanel = false;
    private float pickTime = 5f;
    private FuBenTongGuanData curFuBenTongGuanData;
    /// <summary>
    /// Seconds of frame time gathered by Update; it is reset to 0 once it passes 1, so the
    /// countdown redraws about once per second.
    /// </summary>
    private float num;
    private bool isStartPlay;
    private long curExp;
    /// <summary>
    /// Running experience totals that Update shows one per frame while isStartPlay is set; Reset
    /// sets it to null and LoadStaticInfo creates it again.
    /// </summary>
    private List<long> expList = new List<long>();

    /// <summary>
    /// Shared countdown state, created in LoadStaticInfo on Open and read by the timer, leave and
    /// server handlers.
    /// </summary>
    private ExpTaskData data;
    #endregion

    public CoinExpTip Tip
    {
        get
        {
            return m_CoinExpTip;
        }
    }

    public string FubenEndTime
    {
        get
        {
            return m_LblTimeTic.text;
        }
        set
        {
            m_LblTimeTic.text = value;
        }
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_JingYanTask;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MainUIClose;
    }

    /// <summary>
    /// The copy's begin info (the role's id first) reaches HandleSceneInfo.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // Fields 1 to 8 map in order to copy id, start ticks, end ticks, killed and total normal
        // monsters, killed and total bosses, and the earlier score; only the id, the ticks and the
        // score are used by the handler.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_FUBENBEGININFO, e => HandleSceneInfo(Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt64(e.fields[2]), Global.SafeConvertToInt64(e.fields[3]),
            Global.SafeConvertToInt32(e.fields[4]), Global.SafeConvertToInt32(e.fields[5]), Global.SafeConvertToInt32(e.fields[6]), Global.SafeConvertToInt32(e.fields[7]), Global.SafeConvertToInt32(e.fields[8])));
    }

    /// <summary>
    /// Reopening closes first, so Reset runs and the old handler is removed before the data is
    /// loaded again.
    /// </summary>
    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_FUBEN_JINGYAN_PATH);
        // Runs before the UI is built, so data and expList exist for RefreshStaticUI and the
        // server handlers.
        LoadStaticInfo();
        OpenForm();
    }
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        GetComponent();
        RequestJingYanTaskInfo();
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {
        RefreshStaticUI();
        InitCopyTarget();
        // Close removes this handler again, so reopening adds it only once.
        onNewSatge += Handler_NewStage;

    }

    private void Handler_NewStage(bool isShow)
    {
        isShowPickPanel = isShow;
    }

    public override void Close()
    {
        // Reset stops the coroutines and releases the experience queue before the base close.
        Reset();
        base.Close();
        onNewSatge -= Handler_NewStage;
    }

    private void GetComponent()
    {
        m_Btn_Leave = GetTMButton(Btn_Leave);

        SceneInfos[0] = GetLabel(Lbl_Info1);
        SceneInfos[1] = GetLabel(Lbl_Info2);
        SceneInfos[2] = GetLabel(Lbl_Info3);
        SceneInfos[3] = GetLabel(Lbl_Info4);

        m_LblTimeTic = GetLabel(LblTimeTic);
        m_PickupLabel = GetLabel(PickupLabel);
        m_PickupPanel = GetGameObject(PickupPanel);
        
        m_Btn_Leave.MouseLeftButtonUp = OnLeaveFuBenIconClick;

        m_jiantou = GetTMButton(jiantou);
        m_jiantou.AudioName = UIAudioName.SpecailAudio;
        m_jiantou.MouseLeftButtonUp = OnShowOrHide;

        m_body = GetGameObject(body);
        m_Star[0] = GetSprite(Star1);
        m_Star[1] = GetSprite(Star2);
        m_Star[2] = GetSprite(Star3);
        m_TargetLabel = GetGameObject(TargetLabel);
        m_Bak = GetGameObject(Bak);
        m_CoinExpTip = GetGameObject(CoinExpTip).GetComponent<CoinExpTip>();
    }

    void RequestJingYanTaskInfo()
    {
        GameInstance.Game.SpriteGetFuBenBeginInfo();
        GameInstance.Game.SpriteQueryExperienceCopyMapInfoCmd();
        GameInstance.Game.SpriteGetCopyTargetState(0);
    }

    private void RefreshStaticUI()
    {
        // The panel starts in the FuBen phase, so the countdown label uses the copy-countdown text
        // until HandleSceneInfo changes the phase.
        data.SceneState = SceneStates.FuBen;
        ChangeTimeString();

        m_Btn_Leave.isEnabled = true;

        int mapID = Global.Data.roleData.MapCode;

        long curLocalTime = Global.GetCorrectLocalTime();
        // A stored window is dropped when local time is past its end and more than one second past
        // its start; with both ticks at 0, the timer shows nothing and never times out, because
        // EndTicks is not greater than StartTicks.
        if (curLocalTime > data.EndTicks && curLocalTime > data.StartTicks + 1000L)
        {
            data.StartTicks = 0;
            data.EndTicks = 0;
        }

        m_CoinExpTip.Init(true);
    }

    /// <summary>
    /// A coroutine form of the countdown in Update: it loops once per second and stops for good as
    /// soon as TimerEnabled is false.
    /// </summary>
    IEnumerator TickProc()
    {
        while (true)
        {
            if (!data.TimerEnabled)
            {
                yield break;
            }

            long ticks = Global.GetCorrectLocalTime();
            if (ticks < data.EndTicks)
            {
                // Example: 125,000 ms left gives 125 s, shown as minutes and seconds in the normal
                // colour; below 60 s the red colour is used, and from 3600 s up the hour format is
                // used.
                long second = (data.EndTicks - ticks) / 1000;
                string timeStr;
                if (second < 3600)
                {
                    timeStr = UIHelper.FormatSecsMS(second, "00:00");
                }
                else
                {
                    timeStr = UIHelper.FormatSecs2(second, "01:00:00");
                }
                FubenEndTime = string.Format(data.TimeString, (second >= 60 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) + timeStr + "[-]");
            }
            else if (data.EndTicks > data.StartTicks)
            {
                FubenEndTime = string.Format(data.TimeString, UIConst.NewUI_Str_Red + "00:00[-]");
                OnTimeOut();
            }
            yield return new WaitForSeconds(1f);
        }
    }

    private void ChangeTimeString()
    {
        // Each phase sets a localized prefix with a {0} slot that the countdown fills in; Next and
        // Remain add a space before the slot. None leaves the old text in place but turns the
        // timer off.
        SceneStates state = data.SceneState;
        switch (state)
        {
            case SceneStates.Enter:
                data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_RUCHANG_COUTDOWN") + "{0}";
                break;
            case SceneStates.FuBen:
                data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_FUBEN_COUTDOWN") + "{0}";
                break;
            case SceneStates.Task:
                data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_ZHANDOU_COUTDOWN") + "{0}";
                break;
            case SceneStates.Clear:
                data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_QINGCHANG_COUTDOWN") + "{0}";

                // Entering the clear phase also calls ShowAnim, but only while the leave button is
                // enabled.
                if (m_Btn_Leave.isEnabled)
                    ShowAnim(true);
                break;
            case SceneStates.Next:
                data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_XIACENG_COUTDOWN") + " {0}";
                break;
            case SceneStates.Remain:
                data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_SHENGYUSHIJIAN_COUTDOWN") + " {0}";
                break;
            case SceneStates.None:
                break;
            default:
                data.TimeString = string.Empty;
                break;
        }
        data.TimerEnabled = data.SceneState != SceneStates.None;
    }

    private void OnTimeOut()
    {
        // Running out of time leaves the copy only in the clear phase; the timer is then turned
        // off so the leave call does not repeat on the next tick.
        if (data.SceneState == SceneStates.Clear)
        {
            OnLeaveFuBenIconClick(null);
            data.TimerEnabled = false;
        }
    }
    /// <summary>
    /// Callback for the result window's button: it closes that window if open, then applies the
    /// same clear-phase exit as a timeout.
    /// </summary>
    public void ClickJieSuanClose(int index = -1)
    {
        CopyJieSuanUILogic copyJieSuanUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
        if (copyJieSuanUILogic.isOpen())
        {
            copyJieSuanUILogic.Close();

        }
        OnTimeOut();
    }

    #region OnEvent

    private void OnShowOrHide(GameObject obj)
    {
        // The sound is picked from the state before the toggle: the back sound when collapsing,
        // the spread sound when expanding.
        if (bodyVisible)
            RalroTiaManager.Instance.PlaySound("INTERFACE_Menu_Back", 1f, 0f, false);
        else
            RalroTiaManager.Instance.PlaySound("INTERFACE_Menu_Spread", 1f, 0f, false);

        bodyVisible = !bodyVisible;
        if (!bodyVisible)
        {
            m_TargetLabel.SetActive(false);
            // Collapsing slides the background to x = -170 and the arrow to x = -653 over 0.15 s;
            // expanding moves them back to 0 and -485.
            TweenPosition.Begin(m_Bak, 0.15f, new Vector3(-170, 0, 0));
            TweenPosition.Begin(m_jiantou.gameObject, 0.15f, new Vector3(-653, 170, 0));
        }
        else
        {
            m_TargetLabel.SetActive(true);
            TweenPosition.Begin(m_Bak, 0.15f, new Vector3(0, 0, 0));
            TweenPosition.Begin(m_jiantou.gameObject, 0.15f, new Vector3(-485, 170, 0));
        }
        // The arrow is turned only after a wait that matches the 0.15 s slide.
        StartCoroutine(DelayHandle(), "RiChangJingYanTaskLogic.DelayHandle", false);
    }

    private IEnumerator DelayHandle()
    {
        yield return new WaitForSeconds(0.15f);
        // Visible gives 0 degrees and hidden gives 180, so the arrow points the way the panel will
        // move next.
        m_jiantou.transform.rotation = Quaternion.Euler(bodyVisible ? new Vector3(0, 0, 0) : new Vector3(0, 0, 180));
    }
    private void OnLeaveFuBenIconClick(GameObject obj)
    {
        ShowAnim(false);

        // Compares the enum's underlying values; phases below Task ask for confirmation in a
        // message box, and later phases leave at once. Both paths run the same NPC script and then
        // close the panel.
        if (data.SceneState < SceneStates.Task)
        {
            TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"),
                delegate (GameObject sv)
                {
                    GameInstance.Game.SpriteRunNPCScript(1000000, 10);
                    Close();
                },
                null,
                string.Empty,
                string.Empty,
                true,
                -1,
                null,
                null,
                true);
        }
        else
        {
            GameInstance.Game.SpriteRunNPCScript(1000000, 10);
            Close();
        }
    }

    void Reset()
    {
        aTmUIPanel.StopAllCoroutines();
        // The queue is set to null here; Update checks for null, and LoadStaticInfo rebuilds it on
        // the next Open.
        if (expList != null)
        {
            expList.Clear();
            expList = null;
        }
        isStartPlay = false;
        curExp = 0;
    }


    private void ShowAnim(bool show)
    {
    }



    #endregion

    #region FunctionalMethod
    public void InitCopyTarget()
    {
        // A map code of 0 skips setup. Otherwise the first goal config entry whose FuBenID matches
        // the map fills the first three info labels; the fourth label is not set here.
        if (Global.Data.roleData.MapCode != 0)
        {
            foreach (var item in ConfigVO<FubenMubiaoVO>.Instance.GetData())
            {
                if (item.Value.FuBenID == Global.Data.roleData.MapCode)
                {
                    SceneInfos[0].text = item.Value.Type1;
                    SceneInfos[1].text = item.Value.Type2;
                    SceneInfos[2].text = item.Value.Type3;
                    break;
                }
            }

            #region 时间结算缩放问题
            // Each star is first sized to its sprite, then scaled to 0.8 of that size.
            m_Star[0].MakePixelPerfect();
            m_Star[0].transform.localScale = Vector3.one * 0.8f;
            m_Star[1].MakePixelPerfect();
            m_Star[1].transform.localScale = Vector3.one * 0.8f;
            m_Star[2].MakePixelPerfect();
            m_Star[2].transform.localScale = Vector3.one * 0.8f;
            #endregion
        }
    }

    public void SetCopyTargetState(FuBenTargetData data1, int index = 0)
    {

    }

    public void ShowPickUpPanel(FuBenTongGuanData fuBenTongGuanData)
    {
        // The no-target hint is hidden even when no result data is passed.
        SystemHelpPart.GGetInstance().ShowHintNoTarget(false);
        if (fuBenTongGuanData != null)
        {
            ShowCopyJieSuan(fuBenTongGuanData);
        }
    }

    public override void Update(float deltaTime)
    {
        // One queued total is shown per frame, oldest first; an empty or missing queue clears
        // isStartPlay, so StartPlay must be called again for later entries to show.
        if (isStartPlay && expList != null && expList.Count > 0)
        {
            long curCoin = expList[0];
            RefreshExpUI(curCoin);
            expList.RemoveAt(0);
        }
        else
        {
            isStartPlay = false;
        }

        num += deltaTime;
        // Same countdown as TickProc, driven by frame time instead of a coroutine.
        if (num > 1f)
        {
            num = 0;
            if (!data.TimerEnabled)
            {
                return;
            }

            long ticks = Global.GetCorrectLocalTime();
            if (ticks < data.EndTicks)
            {
                long second = (data.EndTicks - ticks) / 1000;
                string timeStr;
                if (second < 3600)
                {
                    timeStr = UIHelper.FormatSecsMS(second, "00:00");
                }
                else
                {
                    timeStr = UIHelper.FormatSecs2(second, "01:00:00");
                }
                FubenEndTime = string.Format(data.TimeString, (second >= 60 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) + timeStr + "[-]");
            }
            else if (data.EndTicks > data.StartTicks)
            {
                FubenEndTime = string.Format(data.TimeString, UIConst.NewUI_Str_Red + "00:00[-]");
                OnTimeOut();
            }
        }
    }

    private void ShowCopyJieSuan(FuBenTongGuanData fuBenTongGuanData)
    {
        if (fuBenTongGuanData != null)
        {
            // The result window is opened first and then fetched by type; the data is filled only
            // if it is really open.
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic, true, false, true, true, null);
            CopyJieSuanUILogic copyJieSuanUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
            if (copyJieSuanUILogic.isOpen())
            {
                JieSuanData jieSuanData = new JieSuanData();
                jieSuanData.IsWin = true;
                // The score is the open panel's accumulated experience, which is also stored in
                // the statistics.
                jieSuanData.OverDeFen = GetLastJingYan();
                DataStatistics.g_GetExp = GetLastJingYan();
                jieSuanData.CopyId = fuBenTongGuanData.FuBenID;
                jieSuanData.JinBiRewardNum = fuBenTongGuanData.AwardJinBi;
                jieSuanData.JingYanRewardNum = fuBenTongGuanData.AwardExp;
                jieSuanData.ZhanGongRewardNum = fuBenTongGuanData.AwardZhanGong;
                DataStatistics.g_GetZhanGong = jieSuanData.ZhanGongRewardNum;
                // Always three ratings of 1, whatever the copy data says.
                jieSuanData.PingXing = new int[3] { 1, 1, 1 };
                jieSuanData.CenterBtnName = Localization.Get("STR_LIKAI86");
                jieSuanData.OneBtnCallBack = ClickJieSuanClose;

                copyJieSuanUILogic.ShowJieSuanPanelType7(jieSuanData);
            }
        }

    }

    #endregion
    public void RefreshExp(long exp)
    {
        // curExp holds the running sum of every amount passed in, and the queue stores that sum.
        // For example, 100 then 50 queues 100 and then 150.
        curExp += exp;
        expList.Add(curExp);

        if (expList.Count > 1)
        {
            // Earlier totals are removed from the queue so the counter catches up toward the
            // newest sum.
            for (int i = 0; i < expList.Count - 1; i++)
            {
                long data = expList[i];
                expList.Remove(data);
            }
        }
    }

    public void StartPlay()
    {
        isStartPlay = true;
    }

    public void RefreshExpUI(long coin)
    {
        m_CoinExpTip.SetNum(coin);
    }

    /// <summary>
    /// The ticks come in as doubles and are cast back to long milliseconds; the earlier score is
    /// added to the experience counter and playback is enabled.
    /// </summary>
    public void HandleSceneInfo(int fuBenID, double startTicks, double endTicks, int killedNormalNum, int totalNormalNum, int killedBossNum, int totalBossNum, int beforeDefen)
    {
        data.FuBenID = fuBenID;
        data.StartTicks = (long)startTicks;
        data.EndTicks = (long)endTicks;
        StartPlay();
        RefreshExp(beforeDefen);

        // The copy's map time limit in minutes, turned into seconds; 0 or less means no limit.
        long lastDuration = Global.GetCurrentFuBenMapLimitTimeMinutes() * 60;

        if (lastDuration <= 0)
        {
            data.FubenEndTime = StringUtil.substitute(Localization.Get("STR_SHIJIANBUXIAN4916"));
        }

        // An end at or after the start is treated as a finished copy: the phase becomes Clear and
        // a fresh 60-second window opens at the old end. For example, start 1,000 and end 5,000
        // give start 5,000 and end 65,000. Otherwise the end is set to start plus the limit, so 30
        // minutes gives start + 1,800,000.
        if (data.EndTicks >= data.StartTicks)
        {
            data.SceneState = SceneStates.Clear;
            data.StartTicks = data.EndTicks;
            data.EndTicks = data.StartTicks + 60 * 1000;
        }
        else
        {
            data.EndTicks = data.StartTicks + lastDuration * 1000;
        }
    }

    public void HandleScoreInfo(int currentGroup = -1, int totalGroup = -1, int remainMonster = -1)
    {

    }

    /// <summary>
    /// Keeps data if it already exists but always resets the experience playback state, so each
    /// Open starts the counter from zero.
    /// </summary>
    private void LoadStaticInfo()
    {
        if (data == null)
        {
            data = new ExpTaskData();
        }

        if (expList == null)
        {
            expList = new List<long>();
        }
        isStartPlay = false;
        curExp = 0;
    }

    /// <summary>
    /// Returns the open panel's accumulated experience cast to int, or 0 when the panel is missing
    /// or closed.
    /// </summary>
    public static int GetLastJingYan()
    {
        int defen = 0;
        RiChangJingYanTaskLogic uiBase = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JingYanTask) as RiChangJingYanTaskLogic;
        if (uiBase != null && uiBase.isOpen())
        {
            defen = (int)uiBase.curExp;
        }

        return defen;
    }

    #region Class
    /// <summary>
    /// Time fields hold milliseconds from Global.GetCorrectLocalTime's clock; TimeString must
    /// contain one {0} slot for the formatted countdown.
    /// </summary>
    public class ExpTaskData
    {
        public long FuBenID;

        public long StartTicks;

        public long EndTicks;

        public int RemainPlayer;

        public int TotalNormalNum;

        public int KilledBossNum;

        public int TotalBossNum;

        public int KilledNormalNum;

        public string FubenEndTime;

        public int CurrentGroup;

        public int TotalGroup;

        public int RemainMonsters;

        public int PreGroup;

        public SceneStates SceneState = SceneStates.None;

        public string TimeString;

        public bool TimerEnabled;
    }
    #endregion
}
