/*
 * Drives the window for a timed battle activity. Open loads the prefab. OnUILoadFinish then binds
 * the buttons and fills the widgets from the first BattleVO config row: level requirement, entry
 * time range and rewards. It also asks the server for battle info and starts a coroutine that
 * refreshes a countdown label every half second. The server's reply, registered as an observer,
 * flows into NotifyHuoDongData and fills the score labels. PrepareTime, _mapCode and beginTimeList
 * are shared between InitData, TimerOut and the submit button, and are reset on Close and after
 * each load.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Server;
using Server.Data;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.GameFramework.Logic;

/// <summary>
/// 冰火战歌界面
/// </summary>
public class BingHuoZhanGe : SelroRel
{
    /// <summary>
    /// 注册网络通信处理函数: the battle's info (selfScore:entered:topName:topScore) reaches the window while it is open.
    /// </summary>
    protected override void RegisterSocketEvent()
    {
        base.RegisterSocketEvent();
        // The reply's four fields are split positionally: field 0 is the own score, field 1 is
        // converted to an int count, field 2 is a name and field 3 is the top score, all passed on
        // as strings except the count.
        RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_QUEY_BATTLE_INFO, e => NotifyHuoDongData(e.fields[0], Global.SafeConvertToInt32(e.fields[1]), e.fields[2], e.fields[3]));
    }

    /// <summary>
    /// Child object names looked up in the loaded prefab; each must match the prefab's hierarchy
    /// exactly or the lookup in InitializeComponent comes back empty.
    /// </summary>
    const string n_Btn_Help = "Btn_Help";
    const string n_Btn_Submit = "Btn_Submit";
    const string n_Btn_CloseHelp = "Btn_CloseHelp";
    const string n_Spr_HelpBak = "Spr_HelpBak";
    const string n_Lbl_ActivityName = "Lbl_ActivityName";
    const string n_Lbl_ActivityLeftTime = "Lbl_ActivityLeftTime";
    const string n_Lbl_ActivitInfoTitle = "Lbl_ActivitInfoTitle";
    const string n_Lbl_ActivitRecordTitle = "Lbl_ActivitRecordTitle";
    const string n_Lbl_ActivitAwardTitle = "Lbl_ActivitAwardTitle";
    const string n_Lbl_NeedLevel = "Lbl_NeedLevel";
    const string n_Lbl_NeedTime_LeftCount = "Lbl_NeedTime_LeftCount";
    const string n_Lbl_NeedZhanDouLi = "Lbl_NeedZhanDouLi";
    const string n_Lbl_TopRecord = "Lbl_TopRecord";
    const string n_Lbl_MyRecord = "Lbl_MyRecord";
    const string n_Lbl_ActivityHelp = "Lbl_ActivityHelp";
    const string n_Lbl_SecCenterLabel = "Lbl_SecCenterLabel";
    const string n_Lbl_AwardLabel = "Lbl_AwardLabel";
    const string n_HelpPart = "HelpPart";
    const string n_ActivityInfoGrid = "ActivityInfoGrid";
    const string n_ActivityRecordGrid = "ActivityRecordGrid";
    const string n_ActivityAwardGrid = "ActivityAwardGrid";
    const string n_NetImg_AcitvityIcon = "NetImg_AcitvityIcon";
    
    TMButton m_Btn_Help;
    TMButton m_Btn_Submit;
    TMButton m_Btn_CloseHelp;
    UISprite m_Spr_HelpBak;
    UILabel m_Lbl_ActivityName;
    UILabel m_Lbl_ActivityLeftTime;
    UILabel m_Lbl_ActivitInfoTitle;
    UILabel m_Lbl_ActivitRecordTitle;
    UILabel m_Lbl_ActivitAwardTitle;
    UILabel m_Lbl_NeedLevel;
    UILabel m_Lbl_NeedTime_LeftCount;
    UILabel m_Lbl_NeedZhanDouLi;
    UILabel m_Lbl_TopRecord;
    UILabel m_Lbl_MyRecord;
    UILabel m_Lbl_ActivityHelp;
    UILabel m_Lbl_SecCenterLabel;
    UILabel m_Lbl_AwardLabel;
    GameObject m_HelpPart;
    UIGrid m_ActivityInfoGrid;
    UIGrid m_ActivityRecordGrid;
    UIGrid m_ActivityAwardGrid;
    ShowNetImage m_NetImg_AcitvityIcon; 

    /// <summary>
    /// Start times parsed from config, compared against seconds since midnight in TimerOut, so they
    /// are read as seconds of the day.
    /// </summary>
    List<int> beginTimeList = null;

    #region UIWindow
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_BingHuoZhanGe;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override  void Open()
    {
        m_bIsFullScreenUI = true;
        // Closing an already open window first stops its coroutines and clears the timing state
        // before the prefab is loaded again.
        if (isOpen())
        {
            Close();
        }
        base.Open();

        LoadUIByPath(UIConst.UI_FUBEN_BINGHUOZHANGE);
        OpenForm();
    }

    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            // Stops TimerOut so it no longer writes to labels once the window is closed.
            aTmUIPanel.StopAllCoroutines();
        }
        if (beginTimeList != null)
            beginTimeList.Clear();
        PrepareTime = 0;
        _mapCode = 0;
        m_TimeOneSec = 0;

        base.Close();
    }
    
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_Btn_Help = GetTMButton(n_Btn_Help);
        m_Btn_Submit = GetTMButton(n_Btn_Submit);
        m_Btn_CloseHelp = GetTMButton(n_Btn_CloseHelp);
        m_Spr_HelpBak = GetSprite(n_Spr_HelpBak);
        m_Lbl_ActivityName = GetLabel(n_Lbl_ActivityName);
        m_Lbl_ActivityLeftTime = GetLabel(n_Lbl_ActivityLeftTime);
        m_Lbl_ActivitInfoTitle = GetLabel(n_Lbl_ActivitInfoTitle);
        m_Lbl_ActivitRecordTitle = GetLabel(n_Lbl_ActivitRecordTitle);
        m_Lbl_ActivitAwardTitle = GetLabel(n_Lbl_ActivitAwardTitle);
        m_Lbl_NeedLevel = GetLabel(n_Lbl_NeedLevel);
        m_Lbl_NeedTime_LeftCount = GetLabel(n_Lbl_NeedTime_LeftCount);
        m_Lbl_NeedZhanDouLi = GetLabel(n_Lbl_NeedZhanDouLi);
        m_Lbl_TopRecord = GetLabel(n_Lbl_TopRecord);
        m_Lbl_MyRecord = GetLabel(n_Lbl_MyRecord);
        m_Lbl_ActivityHelp = GetLabel(n_Lbl_ActivityHelp);
        m_Lbl_SecCenterLabel = GetLabel(n_Lbl_SecCenterLabel);
        m_Lbl_AwardLabel = GetLabel(n_Lbl_AwardLabel);
        m_HelpPart = GetGameObject(n_HelpPart);
        m_ActivityInfoGrid = GetGrid(n_ActivityInfoGrid);
        m_ActivityRecordGrid = GetGrid(n_ActivityRecordGrid);
        m_ActivityAwardGrid = GetGrid(n_ActivityAwardGrid);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        InitCtrl();
        InitTextInPrefabs();
        // A fresh list is created before InitData, which replaces it with the parsed config times.
        beginTimeList = new List<int>();
        PrepareTime = 0;
        _mapCode = 0;
        InitData();
    }
#endregion

    /// <summary>
    /// Seconds after a round's start during which entry is shown as open; InitData sums
    /// WaitingEnterSecs and PrepareSecs into it.
    /// </summary>
    private int PrepareTime = 0;
    private int _mapCode = 0;
    private float m_TimeOneSec = 0;
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        // Resetting to zero instead of subtracting drops the overshoot, so with 0.4 s frames the
        // handler fires at 1.2 s, not 1.0 s.
        m_TimeOneSec += deltaTime;
        if (m_TimeOneSec >= 1)
        {
            m_TimeOneSec = 0;
            OneSecHandler();             
        }
    }

    public override void Release()
    {
        m_TimeOneSec = 0;
        base.Release();
    }

    #region init
    void InitCtrl()
    {
        // Clicking the background object named "Bg" closes the window.
        GameObject bgObject = aTmUIPanel.transform.FindChild("Bg").gameObject;
        if (bgObject != null)
            UIEventListener.Get(bgObject).onClick = (GameObject a) => { Close(); };

        m_Btn_Help.MouseLeftButtonUp = (GameObject s) =>
        {
            m_HelpPart.SetActive(true);
        };

        m_Btn_CloseHelp.MouseLeftButtonUp = (GameObject s) =>
        {
            m_HelpPart.SetActive(false);
        };

        m_Btn_Submit.MouseLeftButtonUp = (GameObject s) =>
        {
            // Sends the enter request through SpriteEnterFuBen with the map code set by InitData.
            SpriteEnterFuBen(_mapCode);
        };
    }

    void InitTextInPrefabs()
    {
        m_Lbl_ActivityName.text = Localization.Get("STR_BINGHUOZHANGE4979");
        m_Lbl_ActivitInfoTitle.text = Localization.Get("STR_HUODONGXINXI");
        m_Lbl_ActivitRecordTitle.text = Localization.Get("STR_HUODONGTONGJI");
        m_Lbl_ActivitAwardTitle.text = Localization.Get("STR_HUODONGJIANGLI");
    }
    #endregion

    #region method

    private void OneSecHandler()
    { 
    }

    public void InitData()
    {
        // The request goes out first; its reply arrives asynchronously through the observer in
        // RegisterSocketEvent.
        SpriteQureyBattleInfo();

        PrepareTime = 0;

        // Only the first config row is used; if there is no data the widgets keep their prefab
        // defaults.
        ListView<BattleVO> vos = BattleVO.GetAllData();
        if (vos == null)
            return;

        m_Lbl_ActivityHelp.text = Global.GetLang(Localization.Get("STR_ZHENYINGFENPEI4999") + Localization.Get("STR_XITONGSUIJIANREN5000") + Localization.Get("STR_JIFENHUOQU5001") +
                                Localization.Get("STR_JIBAIJIBAIJINGYING273") + Localization.Get("STR_SHENGFUPANDING5003") + Localization.Get("STR_HUODONGJIESHUSHIZHEN5004"));

        m_Spr_HelpBak.height = 320;
        // Submit stays disabled while the labels are built and is enabled again once the entry
        // time text is set.
        m_Btn_Submit.isEnabled = false;

        int minLevel = vos[0].MinLevel;
        int maxLevel = -1;
        int minZhuanSheng = vos[0].MinZhuanSheng;
        int maxZhuanSheng = -1;

        // A return value of 0 from AvalidLevel is taken as meeting the requirement; -1 is passed
        // for both maxima.
        bool avalid = 0 == UIHelper.AvalidLevel(minLevel, maxLevel, minZhuanSheng, maxZhuanSheng);

        // Gold when the player qualifies and red otherwise; the color tag is inserted as the first
        // format argument.
        string color = avalid ? "[EDD79B]" : "[9E2D1E]";
        m_Lbl_NeedLevel.text = string.Format(Localization.Get("STR_RUCHANGDENGJI5005"), color, UIHelper.FormatLevelLimit(minLevel, maxLevel, minZhuanSheng, maxZhuanSheng));

        _mapCode = vos[0].MapCode;
        int internalSecs = vos[0].WaitingEnterSecs;
        // Example: WaitingEnterSecs 60 and PrepareSecs 120 give PrepareTime 180. A
        // WaitingEnterSecs of 1 is skipped by the > 1 check.
        if (internalSecs > 1)
            PrepareTime += internalSecs;

        internalSecs = vos[0].PrepareSecs;
        if (internalSecs > 0)
            PrepareTime += internalSecs;

        string timesArray = vos[0].TimePoints; 
        beginTimeList = UIHelper.ParserTimeArrayString2(timesArray);

        // The label shows the first start and that start plus PrepareTime; an empty parsed list
        // would fail on this index.
        long beginTime = beginTimeList[0]; 
        m_Lbl_NeedTime_LeftCount.text = Localization.Get("STR_RUCHANGSHIJIAN5006") + UIHelper.FormatSecsHM(beginTime, string.Empty) + " - " + UIHelper.FormatSecsHM(beginTime + PrepareTime, string.Empty) + "[-]";

        m_Btn_Submit.isEnabled = true;

        string award = vos[0].Award;
        List<GoodsData> items = UIHelper.ParseRewardGoodsList(award);
        AddAwardGoods(items);

        // The named coroutine runs until the window closes or its exit checks in TimerOut are hit.
        StartCoroutine(TimerOut(), "BingHuoZhanGe.TimerOut", false);
    }

    private IEnumerator TimerOut()
    {
        int beginTime = 0;
        int nextTime = 0;
        // Each pass recomputes the [beginTime, nextTime) window only when the current time has
        // left it; both start at 0, so the first pass always recomputes.
        while (true)
        {
            bool noCanfig = false;
            if (m_Lbl_ActivityLeftTime == null)
                break;

            if (beginTimeList == null || beginTimeList.Count == 0)
                break;

            DateTime now = Global.GetCorrectDateTime();
            // Current time as seconds since midnight, in the same unit as beginTimeList.
            int currentTime = now.Hour * 3600 + now.Minute * 60 + now.Second;
            if (currentTime < beginTime || nextTime <= currentTime)
            {
                noCanfig = false;
                if (beginTimeList == null)
                {
                    noCanfig = true;
                }
                else if (beginTimeList.Count == 1)
                {
                    // Single start time: the window starts at it and ends at today's occurrence if
                    // it has not passed yet, otherwise at tomorrow's. Example: [72000] at 75000
                    // gives nextTime 158400.
                    beginTime = beginTimeList[0];
                    if (currentTime <= beginTimeList[0])
                        nextTime = beginTimeList[0];
                    else
                        nextTime = beginTimeList[0] + 24 * 3600;
                }
                else if (beginTimeList.Count >= 2)
                {
                    beginTime = beginTimeList[0];
                    nextTime = beginTimeList[beginTimeList.Count - 1];
                    // Inside the day's range, the loop picks the consecutive pair that brackets
                    // the current time.
                    if (currentTime >= beginTime && currentTime < nextTime)
                    {
                        for (int i = 0; i < beginTimeList.Count - 1; i++)
                        {
                            if (currentTime >= beginTimeList[i] && currentTime < beginTimeList[i + 1])
                            {
                                beginTime = beginTimeList[i];
                                nextTime = beginTimeList[i + 1];
                                break;
                            }
                        }
                    }
                    else if (currentTime < beginTime)
                    {
                        // Before the first start, the window runs from yesterday's last start to
                        // today's first. Example: [36000, 72000] at 30000 gives -14400 to 36000.
                        beginTime = nextTime - 24 * 3600;
                        nextTime = beginTimeList[0];
                    }
                    else
                    {
                        // After the last start, the window runs from it to tomorrow's first start.
                        beginTime = nextTime;
                        nextTime = beginTimeList[0] + 24 * 3600;
                    }
                }
            }


            // With no preparation time the label keeps whatever text it had.
            if (noCanfig || PrepareTime <= 0)
            {
            }
            else if (currentTime >= beginTime && beginTimeList.Count == 2 && beginTimeList[1] >= currentTime && currentTime >= beginTimeList[0])
            {
                // With exactly two times and the current time between them, they are used as start
                // and end, and the time left until the second is shown.
                m_Lbl_ActivityLeftTime.text = "[677880]" + Localization.Get("STR_SHENGYUSHIJIAN") + UIHelper.FormatSecs((nextTime - currentTime), "-");
            }
            else if (currentTime >= beginTime && PrepareTime + beginTime >= currentTime)
            {
                // Within PrepareTime after a start, the entry countdown is shown in green.
                // Example: [72000] with PrepareTime 180 at 72100 shows 80 s.
                m_Lbl_ActivityLeftTime.text = "[677880]" + Localization.Get("STR_RUCHANG_TIME") + "[-][3EB431]" + UIHelper.FormatSecs((beginTime + PrepareTime - currentTime), "-") + "[-]";
            }
            else if (nextTime >= currentTime)
            {
                // Otherwise the countdown to the next start is shown in red.
                m_Lbl_ActivityLeftTime.text = "[677880]" + Localization.Get("STR_OPEN_TIME") + "[-][9E2D1E]" + UIHelper.FormatSecs((nextTime - currentTime), string.Empty) + "[-]";
            }

            yield return new WaitForSeconds(0.5f);
        }
    }  

    private void AddAwardGoods(List<GoodsData> list)
    {
        // Clears the previous icons so reopening does not duplicate rewards.
        m_ActivityAwardGrid.ClearListBox();
        for (int i = 0; i < list.Count; i++)
        {
            GoodsIcon icon = GoodIconManager.GetGoodsIcon();
            GoodVO resInfo = ConfigVO<GoodVO>.Instance.GetData(list[i].GoodsID);
            // Only goods found in config get their data and a click tooltip; unknown goods get
            // just their id.
            if (resInfo != null)
            {
                icon.goodsData = list[i];
                // The icon is declared inside the loop, so each lambda captures its own icon.
                icon.OnMouseButtonUp = (GameObject s) => { TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData); };
            }
            else
            {
                icon.GoodsId = list[i].GoodsID;
            }
            m_ActivityAwardGrid.AddChildToListBox(icon);
        }
    }

    /// <summary>
    /// 请求战场信息
    /// </summary>
    public void SpriteQureyBattleInfo()
    {
        AldaRix.GameEngine.Network.GameInstance.Game.SpriteQureyBattleInfo();   
    }

    public void SpriteEnterFuBen(int fuBenID)
    {
        // Nothing is sent unless the game is in play and PlayZone.OnPreChangeMap returns false.
        if (Global.Data.PlayGame == false)
            return;

        if (PlayZone.OnPreChangeMap(-1, 0))
            return;

        if (AldaRix.GameEngine.GameUIFrameLogic.GetInstance().Net != null)
        {
            AldaRix.GameEngine.Network.GameInstance.Game.SpriteBattle(4, 0);
        }
    }

    /// <summary>
    /// 通知活动数据
    /// </summary>
    /// <param name="nSelfScore">自己的分数</param>
    /// <param name="nEnterNum">参加活动的人数</param>
    /// <param name="strName">分数最高的玩家名</param>
    /// <param name="nTopScore">最高分</param>
    public void NotifyHuoDongData(string nSelfScore, int nEnterNum, string strName, string nTopScore)
    {
        // "-1" or "0" as top score, or "-1" as name, are taken as no record: the name becomes the
        // localized "none" text and the score is blanked.
        if ("-1" == nTopScore || "0" == nTopScore || "-1" == strName)
        {
            nTopScore = string.Empty;
            strName = Localization.Get("STR_Common_None");
        }

        string myName = Global.Data.roleData.RoleName;
        if ("0" == nSelfScore || "-1" == nSelfScore)
        {
            myName = Localization.Get("STR_Common_None"); 
            // Scores of "0" or "-1" are both shown as 0.
            nSelfScore = "0";
        }
        m_Lbl_TopRecord.text = Global.GetLang(string.Format(Localization.Get("STR_ZUIGAOJIFEN5007"), strName, nTopScore));
        m_Lbl_MyRecord.text = "[677880]" + Localization.Get("STR_WODEJIFEN") + "[-][EDD79B]" + nSelfScore + "[-]";
    }
    #endregion
}
