/*
 * Drives the in-copy panel of a daily coin task: it builds its controls, asks the server for the
 * copy's begin info, and turns the reply into a countdown and a running coin total.
 * HandleSceneInfo fills the shared CoinTaskData with millisecond start and end ticks and queues
 * the coin total. Update then calls TickProc every frame to redraw the countdown, and shows one
 * queued total per frame while playback is on. When the Clear-state countdown runs out, or the
 * settlement panel is confirmed in that state, the copy is left through the same path as the leave
 * button. The settlement panel reads the current total through the static GetLastJingYan, which
 * returns it only while the window is open.
 */
using AldaRix.Common;
using AldaRix.UIEngine;
using Server.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using Server.Tools;
using AldaRix.GameEngine.Network;
using RalroTia;

public class RiChangJinBiTaskLogic : SelroRel
{
    #region 控件
    /// <summary>
    /// Names of objects in the loaded prefab; GetComponent looks each control up by these names.
    /// </summary>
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

    private TMButton m_Btn_Leave;
    private UILabel m_LblTimeTic;

    public GameObject Anim;
    //箭头
    public TMButton     m_jiantou   = null;
    private GameObject   m_body      = null;
    private GameObject m_TargetLabel;
    private GameObject m_Bak;

    /// <summary>
    /// Only the first three labels get copy-target text in InitCopyTarget; the fourth is fetched
    /// but not written in this class.
    /// </summary>
    public UILabel[] SceneInfos = new UILabel[4];

    private UISprite[] m_Star = new UISprite[3];
    /// <summary>
    /// True while the target panel is expanded; OnShowOrHide toggles it and DelayHandle reads it to
    /// choose the arrow rotation.
    /// </summary>
    private bool bodyVisible = true;

    private CoinExpTip m_CoinExpTip;
    private UILabel m_PickupLabel;
    private GameObject m_PickupPanel;

    #endregion
    /// <summary>
    /// Timing and mode of the current copy; the ticks are milliseconds on the
    /// Global.GetCorrectLocalTime clock, since TickProc divides their difference by 1000 to get
    /// seconds.
    /// </summary>
    public class CoinTaskData
    {
        public long FuBenID;
        public long StartTicks;
        public long EndTicks;
        public string TimeString;
        /// <summary>
        /// ChangeTimeString sets this for any state but None, and a Clear-state timeout clears it
        /// so OnTimeOut runs once.
        /// </summary>
        public bool TimerEnabled;
        public SceneStates SceneState = SceneStates.None;
    }

    /// <summary>
    /// Gates Update's playback of expList; StartPlay sets it and Update turns it off once the queue
    /// is empty.
    /// </summary>
    private bool isStartPlay = false;
    private bool isShowPickPanel = false;

    private FuBenTongGuanData curFuBenTongGuanData;
    /// <summary>
    /// Running coin total of this copy; RefreshMoney adds to it, and Reset and LoadStaticInfo zero
    /// it.
    /// </summary>
    private int curJinBi = 0; 

    /// <summary>
    /// Created once in LoadStaticInfo and kept across reopenings, so every method that reads it
    /// needs Open to have run first.
    /// </summary>
    CoinTaskData data;

    /// <summary>
    /// Queue of running totals waiting to be shown, one per frame, by Update.
    /// </summary>
    private List<int> expList = new List<int>();
    float pickTime = 5;

    public CoinExpTip Tip
    {
        get
        {
            return m_CoinExpTip;
        }
    }

    /// <summary>
    /// 副本结束时间的显示文本
    /// </summary>
    public string FubenEndTime
    {
        // Reads and writes the countdown label directly, so it works only after GetComponent has
        // fetched m_LblTimeTic.
        get
        {
            return this.m_LblTimeTic.text;
        }
        set
        {
            this.m_LblTimeTic.text = value;
        }
    }                  //副本结束时间

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_JinBiTask;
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
        // Fields 1 to 8 map in order to the copy id, start ticks, end ticks, killed and total
        // normal monsters, killed and total bosses, and the earlier coin total.
        RegisterObserver((int)TCPGameServerCmds.CMD_SPR_FUBENBEGININFO, e => HandleSceneInfo(Global.SafeConvertToInt32(e.fields[1]), Global.SafeConvertToInt64(e.fields[2]), Global.SafeConvertToInt64(e.fields[3]),
            Global.SafeConvertToInt32(e.fields[4]), Global.SafeConvertToInt32(e.fields[5]), Global.SafeConvertToInt32(e.fields[6]), Global.SafeConvertToInt32(e.fields[7]), Global.SafeConvertToInt32(e.fields[8])));
    }

    public override void Open()
    { 
        // Reopening an open window closes it first, which runs Reset and removes the new-stage
        // handler before loading again.
        if (this.isOpen())
        {
            this.Close();
        }

        {
            base.Open();
        }

        LoadUIByPath(UIConst.UI_FUBEN_JINGBI_PATH);
        // Creates data if needed and clears the coin playback state for this opening.
        LoadStaticInfo();
        this.OpenForm();
    }

    /// <summary>
    /// Controls are fetched before the server requests go out. RefreshMoney(0) queues the current
    /// total, which is zero after LoadStaticInfo.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        this.GetComponent();
        RequestJingBiTaskInfo();

        this.RefreshMoney(0);

    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        this.RefreshStaticUI();
        this.InitCopyTarget();

        // Subscribed here and removed in Close; the handler only records the flag.
        onNewSatge += Handler_NewStage;
    }

    private void Handler_NewStage(bool isShow)
    {
        this.isShowPickPanel = isShow;
    }

    public override void Close()
    {
        // Reset zeroes the coin total, so GetLastJingYan gives 0 after closing even if the
        // instance is still found.
        Reset();
        base.Close();

        onNewSatge -= Handler_NewStage;
    }

    private void GetComponent()
    {
        this.m_Btn_Leave = GetTMButton(Btn_Leave);

        this.SceneInfos[0] = GetLabel(Lbl_Info1);
        this.SceneInfos[1] = GetLabel(Lbl_Info2);
        this.SceneInfos[2] = GetLabel(Lbl_Info3);
        this.SceneInfos[3] = GetLabel(Lbl_Info4);

        this.m_LblTimeTic = GetLabel(LblTimeTic);
        this.m_PickupLabel = GetLabel(PickupLabel);
        this.m_PickupPanel = GetGameObject(PickupPanel);

        m_Btn_Leave.MouseLeftButtonUp = OnLeaveFuBenIconClick;

        m_jiantou = GetTMButton(jiantou);
        m_jiantou.AudioName = UIAudioName.SpecailAudio;
        m_jiantou.MouseLeftButtonUp = OnShowOrHide;
        m_body = GetGameObject(body);

        this.m_Star[0]  = GetSprite(Star1);
        this.m_Star[1]  = GetSprite(Star2);
        this.m_Star[2]  = GetSprite(Star3);

        this.m_TargetLabel = GetGameObject(TargetLabel);
        this.m_Bak = GetGameObject(Bak);

        this.m_CoinExpTip = GetGameObject(CoinExpTip).GetComponent<CoinExpTip>();
    }

    private void RequestJingBiTaskInfo()
    {
        GameInstance.Game.SpriteGetFuBenBeginInfo(); // 请求副本信息
        GameInstance.Game.SpriteGetCopyTargetState(0); // 请求副本目标状态
    }

    private void RefreshStaticUI()
    {
        // Forcing FuBen here makes ChangeTimeString pick the copy countdown text and enable the
        // timer.
        this.data.SceneState = SceneStates.FuBen;

        this.ChangeTimeString();
        this.m_Btn_Leave.isEnabled = true;
        int curGameMap = Global.Data.roleData.MapCode;

        long curTicks = Global.GetCorrectLocalTime();
        // A window that ended before now and started more than a second ago is stale. Zeroing both
        // ticks makes TickProc skip the countdown, and since EndTicks then equals StartTicks, the
        // timeout never fires.
        if (curTicks > data.EndTicks && curTicks > data.StartTicks + 1000)
        {
            data.StartTicks = 0;
            data.EndTicks = 0;
        }

        m_CoinExpTip.Init(false);
    }

    private void TickProc()
    {
        long curTicks = Global.GetCorrectLocalTime();
        // Example: with EndTicks 90,500 ms after now, timeSecs is 90 and shows as 01:30 in the
        // normal colour; at 45 seconds the text turns red; from 3600 seconds on, the hour format
        // is used.
        if (curTicks < data.EndTicks)
        {
            long timeSecs = ((long)data.EndTicks - curTicks) / 1000;
            string tmpStarts;
            if (timeSecs < 3600)
            {
                tmpStarts = string.Format("{0}", UIHelper.FormatSecsMS(timeSecs, "00:00"));
            }
            else
            {
                tmpStarts = string.Format("{0}", UIHelper.FormatSecs2(timeSecs, "01:00:00"));
            }
            // "[-]" closes the NGUI colour tag opened by the colour prefix, and the result fills
            // the {0} slot that ChangeTimeString appended.
            this.FubenEndTime = string.Format(Global.GetLang(data.TimeString), (timeSecs >= 60 ? UIConst.NewUI_Str_C : UIConst.NewUI_Str_Red) + tmpStarts + "[-]");
        }
        else
        {
            // This guard keeps a zeroed, unset or already handled window from firing the timeout.
            if (data.TimerEnabled && data.EndTicks > data.StartTicks)
            {
                // The label is pinned at a red zero before OnTimeOut decides whether to leave.
                FubenEndTime = string.Format(data.TimeString, UIConst.NewUI_Str_Red + "00:00[-]");

                OnTimeOut();
            }
        }
    }

    private void ChangeTimeString()
    {
        // Each state maps to its own localized countdown prefix with a {0} slot for the time; any
        // other state, None included, gets an empty string.
        switch (this.data.SceneState)
        {
            case SceneStates.Clear:
                data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_QINGCHANG_COUTDOWN") + " {0}";
                if (m_Btn_Leave.isEnabled)
                {
                    ShowAnim(true);
                }
                break;
            case SceneStates.Enter:
                data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_RUCHANG_COUTDOWN") + " {0}";
                break;
            case SceneStates.FuBen:
                data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_FUBEN_COUTDOWN") + " {0}";
                break;
            case SceneStates.Next:
                data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_XIACENG_COUTDOWN") + " {0}";
                break;
            case SceneStates.Remain:
                data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_SHENGYUSHIJIAN_COUTDOWN") + " {0}";
                break;
            case SceneStates.Task:
                data.TimeString = TMUITool.GetStringByLocalization("STR_COPY_ZHANDOU_COUTDOWN") + " {0}";
                break;
            default:
                this.data.TimeString = string.Empty;
                break;
        }

        this.data.TimerEnabled = (this.data.SceneState != SceneStates.None);
    }

    private void OnTimeOut()
    {
        // Only the Clear state leaves on timeout; clearing TimerEnabled afterwards stops TickProc
        // from calling this again on later frames.
        if (data.SceneState == SceneStates.Clear)
        {
            OnLeaveFuBenIconClick(null);
            data.TimerEnabled = false;
        }
    }

    /// <summary>
    /// 普通返回确定的回调
    /// </summary>
    /// <param name="index"></param>
    public void ClickJieSuanClose(int index = -1)
    {
        // Used as the settlement panel's button callback. The index argument is ignored, and the
        // copy is left only if the countdown is in the Clear state.
        CopyJieSuanUILogic t_CopyJieSuanUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
        if (t_CopyJieSuanUILogic.isOpen())
        {
            t_CopyJieSuanUILogic.Close();
        }
        OnTimeOut();
    }

    private void OnShowOrHide(GameObject obj)
    {
        // The sound follows the state before the toggle: the collapse sound when the body was
        // visible, the spread sound otherwise.
        if (bodyVisible)
        {
            RalroTiaManager.Instance.PlaySound("INTERFACE_Menu_Back", 1.0f);
        }
        else {
            RalroTiaManager.Instance.PlaySound("INTERFACE_Menu_Spread", 1.0f);
        }
        bodyVisible = !bodyVisible;
        // Collapsing hides the target text, slides the background 170 units left and moves the
        // arrow from -485 to -653; expanding restores both. Each tween takes 0.15 seconds.
        if (!bodyVisible)
        {
            m_TargetLabel.SetActive(false);

            TweenPosition.Begin(m_Bak, 0.15f, new Vector3(-170f, 0f, 0f));
            TweenPosition.Begin(m_jiantou.gameObject, 0.15f, new Vector3(-653f, 170f, 0f));
            
        }
        else
        {
            m_TargetLabel.SetActive(true);

            TweenPosition.Begin(m_Bak, 0.15f, new Vector3(0f, 0f, 0f));
            TweenPosition.Begin(m_jiantou.gameObject, 0.15f, new Vector3(-485f, 170f, 0f));
        }

        StartCoroutine(DelayHandle(), "FuBenBaseUILogic.DelayHandle", false);
    }

    IEnumerator DelayHandle()
    {
        // Waits as long as the tweens, so the arrow flips only after it has slid; it is turned 180
        // degrees while collapsed.
        yield return new WaitForSeconds(0.15f);

        m_jiantou.transform.rotation = !bodyVisible ? Quaternion.Euler(new Vector3(0f, 0f, 180f)) : Quaternion.Euler(new Vector3(0f, 0f, 0f));
    }

    private void OnLeaveFuBenIconClick(GameObject obj)
    {
        ShowAnim(false);
        // States ordered below Task ask for confirmation first, while Task and later states leave
        // at once; both paths send the same NPC script call before closing the window.
        if (data.SceneState < SceneStates.Task)
        {
            // 退出的确认提示
            TMUITool.MessageBox(TMUITool.GetStringByLocalization("STR_OUT_COPYBATTLE"),
            delegate(GameObject sv)
            {
                GameInstance.Game.SpriteRunNPCScript(1000000, 10); // 通知对话
                Close();

            },
            null, string.Empty, string.Empty, true);
        }
        else
        {
            GameInstance.Game.SpriteRunNPCScript(1000000, 10); // 通知对话
            Close();
        }
    }

    #region 逻辑处理函数
    /// <summary>
    /// 重置
    /// </summary>
    private void Reset()
    {
        if (this.aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }

        isStartPlay = false;
        curJinBi = 0;
    }

    void ShowAnim(bool show)
    {
    }

    /// <summary>
    /// 开始刷新
    /// </summary>
    public void StartPlay()
    {
        // Must be set again after Update drains the queue, otherwise totals added later stay
        // queued.
        isStartPlay = true;
    }


    public void RefreshCoinUI(int coin)
    {
        m_CoinExpTip.SetNum(coin);
    }

    public void InitCopyTarget()
    {
        // A zero map code leaves both the target texts and the stars untouched.
        if (Global.Data.roleData.MapCode != 0)
        {
            DictionaryView<int, FubenMubiaoVO>.Enumerator iter = ConfigVO<FubenMubiaoVO>.Instance.GetData().GetEnumerator();
            while (iter.MoveNext())
            {
                FubenMubiaoVO data = iter.Current.Value;

                // Every entry is scanned; if several match the map, the last one read wins.
                if (data.FuBenID == Global.Data.roleData.MapCode)
                {
                    SceneInfos[0].text = iter.Current.Value.Type1;
                    SceneInfos[1].text = iter.Current.Value.Type2;
                    SceneInfos[2].text = iter.Current.Value.Type3;
                }
            }

            // Each star sprite is reset to its native size and then scaled to 80 percent.
            m_Star[0].MakePixelPerfect();
            m_Star[0].transform.localScale = Vector3.one * 0.8f;
            m_Star[1].MakePixelPerfect();
            m_Star[1].transform.localScale = Vector3.one * 0.8f;
            m_Star[2].MakePixelPerfect();
            m_Star[2].transform.localScale = Vector3.one * 0.8f;
        }
    }

    public void SetCopyTargetState(FuBenTargetData data1, int index = 0)
    {
    }

    public override void Update(float deltaTime)
    {
        this.TickProc();

        // One queued total is shown per frame. With playback off or an empty queue the flag is
        // cleared, so totals added later wait for StartPlay.
        if (isStartPlay && expList != null &&  expList.Count > 0)
        {
            int coin = expList[0];
            RefreshCoinUI(coin);
            expList.RemoveAt(0);
        }
        else {
            isStartPlay = false;
        }
    }

    /// <summary>
    /// 显示结算
    /// </summary>
    public void ShowPickUpPanel(FuBenTongGuanData fuBenTongGuanData)
    {
        SystemHelpPart.GGetInstance().ShowHintNoTarget(false);
        if (fuBenTongGuanData != null)
        {
            this.ShowCopyJieSuan(fuBenTongGuanData);  
        }
    }

    private void ShowCopyJieSuan(FuBenTongGuanData fuBenTongGuanData)
    {
        if (fuBenTongGuanData != null)
        {

            // The settlement window is requested first, and its data is filled only if it actually
            // opened.
            TMUITool.UI(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic,
    true,
    false,
    true,
    true,
    null);


            CopyJieSuanUILogic t_CopyJieSuanUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_CopyJieSuanLogic) as CopyJieSuanUILogic;
            if (t_CopyJieSuanUILogic.isOpen())
            {
                JieSuanData data = new JieSuanData();
                data.IsWin = true;
                // Both the shown score and the money statistic take the current coin total from
                // GetLastJingYan, while the reward numbers come from the server's pass data; all
                // three stars are set to 1.
                data.OverDeFen = RiChangJinBiTaskLogic.GetLastJingYan();
                DataStatistics.g_GetMoney = RiChangJinBiTaskLogic.GetLastJingYan();
                data.CopyId = fuBenTongGuanData.FuBenID;
                data.JinBiRewardNum = fuBenTongGuanData.AwardJinBi;
                data.JingYanRewardNum = fuBenTongGuanData.AwardExp;
                data.ZhanGongRewardNum = fuBenTongGuanData.AwardZhanGong;
                DataStatistics.g_GetZhanGong = data.ZhanGongRewardNum;
                data.PingXing = new int[] { 1, 1, 1 };
                data.CenterBtnName = Localization.Get("STR_LIKAI86");
                data.OneBtnCallBack = ClickJieSuanClose;
                t_CopyJieSuanUILogic.ShowJieSuanPanelType7(data);
            }
        }

    }
    public void RefreshMoney( int jinBi)
    {
        // The queue holds running totals, not increments: with a total of 100, RefreshMoney(50)
        // queues 150.
        curJinBi += jinBi;
        expList.Add(curJinBi);
        if (expList.Count > 1)
        {
            for (int i = 0; i < expList.Count - 1; i++)
            {
                int value = expList[i];
                expList.Remove(value);
            }
        }
    }
    public void HandleSceneInfo(int fuBenID, double startTicks, double endTicks, int killedNormalNum, int totalNormalNum, int killedBossNum, int totalBossNum, int beforeDeFen)
    {
        data.FuBenID = fuBenID;
        // The tick values arrive as double and are cast back to long here.
        data.StartTicks = (long)startTicks;
        data.EndTicks = (long)endTicks;

        // StartPlay comes before RefreshMoney, so the seeded total is shown on the next Update.
        StartPlay();
        RefreshMoney(beforeDeFen);

        // The current copy map's time limit, converted from minutes to seconds.
        long timeSecs = Global.GetCurrentFuBenMapLimitTimeMinutes() * 60;

        // An end at or after the start means the copy has ended: the state becomes Clear, and a
        // 60-second leave window starts at the old end, so start 1,000 and end 5,000 become 5,000
        // and 65,000. Otherwise the end is the start plus the map limit, so a 10-minute limit from
        // 1,000 ends at 601,000.
        if (data.EndTicks >= data.StartTicks)
        {
            data.SceneState = SceneStates.Clear;
            data.StartTicks = data.EndTicks;
            data.EndTicks = data.StartTicks + 60 * 1000;
        }
        else
        {
            data.EndTicks = data.StartTicks + timeSecs * 1000;
        }
    }

    private void LoadStaticInfo()
    {
        // Created only once; later openings reuse the old ticks, which RefreshStaticUI clears when
        // they are stale.
        if (data == null)
        {
            data = new RiChangJinBiTaskLogic.CoinTaskData();
        }

        isStartPlay = false;
        curJinBi = 0;
    }

    public static int GetLastJingYan()
    {
        int  jinBi = 0;
        // Static so the settlement code can read the total; it gives 0 when the window instance is
        // missing or closed.
        RiChangJinBiTaskLogic uILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_JinBiTask) as RiChangJinBiTaskLogic;
        if (uILogic != null)
        {
            if (uILogic.isOpen())
            {
                jinBi = uILogic.curJinBi;
            }
        }
        return jinBi;
    }
    #endregion
}
