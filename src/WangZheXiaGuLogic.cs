/*
 * Drives a full-screen activity window: Open loads a prefab by path, InitializeComponent binds its
 * controls by name, and OnUILoadFinish wires the buttons, fills static text, reads the config row
 * for the player's combat force and asks the manager for server info. The public SetUIInfo and
 * SetUIJoinType fill the record labels and swap the submit and cancel buttons. InitData starts a
 * coroutine that refreshes a countdown label every half second from beginTimeList and PrepareTime.
 * Close stops coroutines on the panel and resets that shared state, so a later Open starts clean.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using AldaRix.GameFramework;
using Server.Data;
using UnityEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Data;
using GameEngine = AldaRix.GameEngine;

[Obsolete("ActivityBingHuoUILogic")]
public class WangZheXiaGuLogic : SelroRel
{
    /// <summary>
    /// Each n_ constant is the lookup name passed to GetTMButton, GetLabel, GetGrid and similar
    /// calls in InitializeComponent.
    /// </summary>
    protected const string n_Btn_Help		  = "Btn_Help";
    protected const string n_Btn_Submit     = "Btn_Submit";
    protected const string n_Btn_Cancel     = "Btn_Cancel";
    protected const string n_Btn_CloseHelp  = "Btn_CloseHelp"; 
    protected const string n_Close_Button   = "Close_Button";
    protected const string n_Spr_HelpBak	  = "Spr_HelpBak";

    protected const string n_Lbl_ActivityName       = "Lbl_ActivityName";  //标题
    protected const string n_Lbl_ActivityLeftTime      = "Lbl_ActivityLeftTime";
    protected const string n_Lbl_ActivitInfoTitle       = "Lbl_ActivitInfoTitle";
    protected const string n_Lbl_ActivitRecordTitle       = "Lbl_ActivitRecordTitle";
    protected const string n_Lbl_ActivitAwardTitle       = "Lbl_ActivitAwardTitle";
    protected const string n_Lbl_NeedLevel       = "Lbl_NeedLevel";
    protected const string n_Lbl_NeedTime_LeftCount      = "Lbl_NeedTime_LeftCount";
    protected const string n_Lbl_NeedZhanDouLi       = "Lbl_NeedZhanDouLi";
    protected const string n_Lbl_TopRecord       = "Lbl_TopRecord";
    protected const string n_Lbl_MyRecord       = "Lbl_MyRecord";
    protected const string n_Lbl_ActivityHelp       = "Lbl_ActivityHelp";
    protected const string n_Lbl_SecCenterLabel       = "Lbl_SecCenterLabel";
    protected const string n_Lbl_AwardLabel       = "Lbl_AwardLabel";
    protected const string n_Lbl_RemineTimes       = "Lbl_RemineTimes";

    protected const string n_HelpPart       = "HelpPart"; 
    protected const string n_ActivityInfoGrid = "ActivityInfoGrid";
    protected const string n_ActivityRecordGrid = "ActivityRecordGrid";
    protected const string n_ActivityAwardGrid = "ActivityAwardGrid";

    protected const string n_NetImg_AcitvityIcon = "NetImg_AcitvityIcon";

    /// <summary>
    /// The m_ control fields stay null until InitializeComponent runs with bSuccess true.
    /// </summary>
    protected TMButton m_Btn_Help;
    protected TMButton m_Btn_Submit;
    protected TMButton m_Btn_Cancel;
    protected TMButton m_Btn_CloseHelp;
    protected TMButton m_Close_Button;
    protected UISprite m_Spr_HelpBak;

    protected UILabel m_Lbl_ActivityName;
    protected UILabel m_Lbl_ActivityLeftTime;
    protected UILabel m_Lbl_ActivitInfoTitle;
    protected UILabel m_Lbl_ActivitRecordTitle;
    protected UILabel m_Lbl_ActivitAwardTitle;
    protected UILabel m_Lbl_NeedLevel;
    protected UILabel m_Lbl_NeedTime_LeftCount;
    protected UILabel m_Lbl_NeedZhanDouLi;
    protected UILabel m_Lbl_TopRecord;
    protected UILabel m_Lbl_MyRecord;
    protected UILabel m_Lbl_ActivityHelp;
    protected UILabel m_Lbl_SecCenterLabel;
    protected UILabel m_Lbl_AwardLabel;
    protected UILabel m_Lbl_RemineTimes;

    protected GameObject m_HelpPart;
    protected UIGrid m_ActivityInfoGrid;
    protected UIGrid m_ActivityRecordGrid;
    protected UIGrid m_ActivityAwardGrid;
    protected ShowNetImage m_NetImg_AcitvityIcon;

    /// <summary>
    /// TimerOut compares these entries with seconds since midnight, so they are treated as times of
    /// day in seconds, in ascending order.
    /// </summary>
    protected List<int> beginTimeList;

    /// <summary>
    /// Length in seconds of the entry window after beginTime. TimerOut writes the countdown label
    /// only while this is above zero.
    /// </summary>
    protected int PrepareTime;

    protected int _mapCode;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_WangZheXiaGu;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()// 打开
    {
        m_bIsFullScreenUI = true;

        // An already open window is closed first, so Close's reset runs before the prefab is
        // loaded again.
        if (isOpen())
        {
            Close();
        }

        base.Open();

        // LoadUIByPath loads the prefab. The InitializeComponent and OnUILoadFinish callbacks then
        // bind the controls and fill them.
        LoadUIByPath(UIConst.UI_WANGZHEXIAGU_PATH);
        OpenForm();
    }

    public override void Close() // 关闭
    {
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }

        // Emptying the list also makes TimerOut leave its loop at its next check, because that
        // loop stops on a count of zero.
        if (beginTimeList != null)
        {
            beginTimeList.Clear();
        }
        PrepareTime = 0;
        _mapCode = 0;
        // Reset so the next opening waits a full second before the first tick.
        m_TimeOneSec = 0;

        base.Close();
    }

    /// <summary>
    /// On a failed load the window closes and every control field stays unbound.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            this.Close();
            return;
        }

        m_Btn_Help    = GetTMButton(n_Btn_Help);
        m_Btn_Submit  = GetTMButton(n_Btn_Submit);
        m_Btn_Cancel  = GetTMButton( n_Btn_Cancel );
        m_Btn_CloseHelp = GetTMButton( n_Btn_CloseHelp );
        m_Close_Button  = GetTMButton( n_Close_Button );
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
        m_Lbl_RemineTimes = GetLabel(n_Lbl_RemineTimes);

        m_HelpPart = GetGameObject(n_HelpPart);
        m_ActivityInfoGrid = GetGrid(n_ActivityInfoGrid);
        m_ActivityRecordGrid = GetGrid(n_ActivityRecordGrid);
        m_ActivityAwardGrid = GetGrid(n_ActivityAwardGrid);
    }

    /// <summary>
    /// The order matters: buttons are wired and text is set first. InitData then replaces
    /// beginTimeList and starts the timer. RequestData comes last, so a server reply finds the
    /// controls already filled.
    /// </summary>
    protected override void OnUILoadFinish(bool bSuccess)// 界面打开或则关闭，监听回调
    {
        this.InitCtrl();
        this.InitTextInPrefabs();
        beginTimeList = new List<int>();
        PrepareTime = 0;
        _mapCode = 0;
        InitHelpPart();
        InitData();
        RequestData();
    }

    protected float m_TimeOneSec = 0f;

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // Time is summed frame by frame, and the excess is dropped on reset. At 0.4 s per frame
        // the sum reaches 1.2 on the third frame, goes back to 0, and the 0.2 is lost.
        m_TimeOneSec += deltaTime;
        if (m_TimeOneSec >= 1.0f)
        {
            m_TimeOneSec = 0;
            OneSecHandler();
        }
    }

    public override void Release() // 关闭销毁
    {
        m_TimeOneSec = 0;

        base.Release();
    }
    /// <summary>
    /// Virtual, so a subclass can request different server data. This version asks
    /// WangZheXiaGuManager for the activity info.
    /// </summary>
    public virtual void RequestData()
    {
        WangZheXiaGuManager.RequestServerInfo();
    }
    #region event

    protected void InitCtrl()
    {
        // The handlers are assigned with "=" rather than added, so running InitCtrl again replaces
        // them instead of stacking them.
        m_Close_Button.MouseLeftButtonUp = (ButtonUpEventHandler)delegate(GameObject s)
        {
            Close();
        };
        m_Btn_Help.MouseLeftButtonUp = (ButtonUpEventHandler)delegate(GameObject s)
        {
            m_HelpPart.SetActive(true);
        };
        m_Btn_CloseHelp.MouseLeftButtonUp = (ButtonUpEventHandler)delegate(GameObject s)
        {
            m_HelpPart.SetActive(false);
        };
        m_Btn_Submit.MouseLeftButtonUp = (ButtonUpEventHandler)delegate(GameObject s)
        {
            // When the auto backpack alert is on, joining happens only through the bag-full
            // check's callback.
            if (GameEngine.Logic.Global.Data.AutoAlertBackpackIsFull)
            {
                //检测背包是否已满，可以进入本活动的入口调用此方法
                TMUITool.CheckBagFullCanEnterActivity(delegate
                {
                    JoinHandle(true);
                });
            }
            else
            {
                JoinHandle(true);
            }
        };
        m_Btn_Cancel.MouseLeftButtonUp = (ButtonUpEventHandler)delegate(GameObject s)
        {
            // Cancelling skips the entry check. JoinHandle sends the request with false directly.
            JoinHandle(false);
        };
    }

    /// <summary>
    /// Virtual, so a subclass can set its own localized titles.
    /// </summary>
    protected virtual void InitTextInPrefabs()
    {
        m_Lbl_ActivityName.text = Localization.Get("STR_BINGHUOZHANGE4979");
        m_Lbl_ActivitInfoTitle.text = Localization.Get("STR_HUODONGXINXI");
        m_Lbl_ActivitRecordTitle.text = Localization.Get("STR_HUODONGTONGJI");
        m_Lbl_ActivitAwardTitle.text = Localization.Get("STR_HUODONGJIANGLI");
    }
    private void OneSecHandler()
    {

    }

    protected BingHuoVO mCurData;

    protected int mMaxTimes;

    /// <summary>
    /// Chooses the config row that matches the player's combat force. With no match it returns
    /// before any label, reward or timer is set up, so the countdown never starts.
    /// </summary>
    protected virtual void InitData()
    {
        this.PrepareTime = 0;
        mCurData = WangZheXiaGuManager.GetXmlDataByFightNum(GameEngine.Logic.Global.Data.roleData.CombatForce);

        if (mCurData == null)
        {
            return;
        }

        try
        {
            // ZhanLiLimit is read as "low,high", where a high of -1 means no upper bound.
            // "5000,-1" fills the localized template with 5000 alone, and "5000,8000" is shown as
            // "5000-8000". A value with no comma throws on index 1 and is only logged.
            string[] zhanLiSections = mCurData.ZhanLiLimit.Split(',');
            if (string.Equals(zhanLiSections[1], "-1"))
            {
                m_Lbl_NeedLevel.text = string.Format(Localization.Get("STR_YISHANG5143"), zhanLiSections[0]);
            }
            else
            {
                m_Lbl_NeedLevel.text = mCurData.ZhanLiLimit.Replace(',', '-');
            }
        }
        catch
        {
            
            MUDebug.LogError("BingHuo.xml战斗力区间配置错了");
        }
        int singleTime = Convert.ToInt32(mCurData.SingleBattleTime);
        // The value is treated as seconds. 300 gives the minutes-only template with 5, and 330
        // gives the minutes-and-seconds template with 5 and 30.
        if (singleTime % 60 == 0)
        {
            m_Lbl_NeedTime_LeftCount.text = string.Format(Localization.Get("STR_FENZHONG2332"), singleTime / 60);
        }
        else
        {
            m_Lbl_NeedTime_LeftCount.text = string.Format(Localization.Get("STR_FENZHONGMIAO3544"), singleTime / 60, singleTime % 60);
        }

        int playersNum =  Convert.ToInt32(ConfigSystemParam.GetSystemParamByName("BingHuoPlayers", true));
        // The player count is split evenly by integer division. 10 shows "5vs5", and an odd 9
        // shows "4vs4".
        m_Lbl_NeedZhanDouLi.text = string.Format("{0}vs{1}", playersNum / 2, playersNum / 2);
        this.mMaxTimes = Convert.ToInt32(ConfigSystemParam.GetSystemParamByName("BingHuoTimes", true));

        ConfigSomething.LoadActivityTipCfg();
        // Only the first time window of tip config entry 5 is used. Its start and end, as HH:mm,
        // are joined with a comma and parsed into beginTimeList.
        ActivityTipConfigItem item = ConfigSomething.GetActivityOpenTimeData(5);
        var begintime_param = item.TimeList[0].DateTimeLeft.ToString("HH:mm");
        var endtime_param = item.TimeList[0].DateTimeRight.ToString("HH:mm");
        this.beginTimeList = UIHelper.ParserTimeArrayString2(begintime_param + "," + endtime_param);

        #region 活动奖励
        string rewardString = mCurData.VictoryAward;
        List<GoodsData> rewardGoodList = UIHelper.ParseRewardGoodsList(rewardString, 0, int.MaxValue);
        AddAwardGoods(rewardGoodList);
        #endregion

        // Started last, after beginTimeList has been filled, because TimerOut exits at once on an
        // empty list.
        StartCoroutine(TimerOut(), "WangZheXiaGuLogic.TimerOut", false);
    }
    protected void InitHelpPart()
    {
        m_Lbl_ActivityHelp.text = GameEngine.Logic.Global.GetLang(
            Localization.Get("STR_ZHENYINGFENPEI4999") + Localization.Get("STR_XITONGSUIJIANREN5000") + Localization.Get("STR_JIFENHUOQU5001") +
            Localization.Get("STR_JIBAIJIBAIJINGYING273") +
            Localization.Get("STR_SHENGFUPANDING5003") +
            Localization.Get("STR_HUODONGJIESHUSHIZHEN5004"));
     
        m_Spr_HelpBak.height = 320;
    }

    /// <summary>
    /// beginTime and nextTime start at 0, so the first pass always meets nextTime &lt;= currentTime
    /// and computes the window. After that the window is computed again only when the clock leaves
    /// [beginTime, nextTime).
    /// </summary>
    protected IEnumerator TimerOut()
    {
        int beginTime = 0;
        int nextTime = 0;
        while (true)
        {
            if(m_Lbl_ActivityLeftTime == null || beginTimeList == null || beginTimeList.Count == 0)
            {
                break;
            }

            DateTime dt = GameEngine.Logic.Global.GetCorrectDateTime();
            // Seconds since midnight, taken from the game's corrected clock.
            int currentTime = dt.Hour * 3600 + dt.Minute * 60 + dt.Second;
            bool noCanfig = false;
            if (currentTime < beginTime || nextTime <= currentTime)
            {
                noCanfig = false;
                if(beginTimeList == null)
                {
                    noCanfig = true;
                }
                else if (beginTimeList.Count == 1)
                {
                    // With a single time there is no end point. When the current time has passed
                    // today's time, the target moves on by one day.
                    beginTime = beginTimeList[0];
                    //始发点 > 结束点 说明跨凌晨
                    if (currentTime <= beginTimeList[0])
                    {
                        nextTime = beginTimeList[0];
                    }
                    else
                    {
                        // Once today's single time has passed, the target is that time plus 86400,
                        // the same time tomorrow.
                        nextTime = beginTimeList[0] + 86400;

                    }
                }
                else if (beginTimeList.Count >= 2)
                {
                    // With the list [72000, 75600] at 73800, the loop finds the segment
                    // 72000..75600. At 36000 the window becomes -10800 (the end time one day
                    // earlier) to 72000. At 80000 it becomes 75600 to 158400.
                    beginTime = beginTimeList[0];
                    nextTime = beginTimeList[beginTimeList.Count - 1];
                    if (currentTime >= beginTime && currentTime < nextTime)
                    {
                        for (int i = 0; i < beginTimeList.Count - 1;i++ )
                        {
                            if(currentTime >= beginTimeList[i] && currentTime < beginTimeList[i + 1])
                            {
                                beginTime = beginTimeList[i];
                                nextTime = beginTimeList[i + 1];
                                break;
                            }
                        }

                    }
                    else if(currentTime < beginTime)
                    {
                        beginTime = nextTime - 86400;
                        nextTime = beginTimeList[0];
                    }
                    else
                    {
                        beginTime = nextTime;
                        nextTime = beginTimeList[0] + 86400;
                    }

                }
            }
            if (!noCanfig)
            {
                // The bracketed hex codes are NGUI colour tags, and "[-]" ends a colour.
                if (PrepareTime > 0 )
                {
                    // Only with exactly two entries, and while inside that span, does the label
                    // count down to nextTime.
                    if(currentTime >= beginTime && beginTimeList.Count == 2 && beginTimeList[1] >= currentTime && currentTime >= beginTimeList[0])
                    {
                        m_Lbl_ActivityLeftTime.text = "[677880]" + Localization.Get("STR_SHENGYUSHIJIAN") + UIHelper.FormatSecs(nextTime - currentTime, "-");
                    }
                    else if (currentTime >= beginTime && (PrepareTime + beginTime) >= currentTime)
                    {
                        m_Lbl_ActivityLeftTime.text = "[677880]" + Localization.Get("STR_RUCHANG_TIME") + "[-][3EB431]" + UIHelper.FormatSecs(beginTime + PrepareTime - currentTime,"-") + "[-]";
                    }
                    else if (nextTime >= currentTime)
                    {
                        m_Lbl_ActivityLeftTime.text = "[677880]" + Localization.Get("STR_OPEN_TIME") + "[-][9E2D1E]" + UIHelper.FormatSecs(nextTime - currentTime, string.Empty) + "[-]";
                    }
                }
            }
            // The label is refreshed twice a second, not on every frame.
            yield return new WaitForSeconds(0.5f);
        }
    }

    #region 活动奖励

    /// <summary>
    /// Clears the award grid and then adds one icon per reward entry.
    /// </summary>
    protected void AddAwardGoods(List<GoodsData> list)
    {
        UIGrid grid = m_ActivityAwardGrid;
        grid.ClearListBox();

        for (int i = 0; i < list.Count; ++i)
        {
            GoodsIcon icon = GoodIconManager.GetGoodsIcon();
            GoodVO goodData = ConfigVO<GoodVO>.Instance.GetData(list[i].GoodsID);
            if (goodData != null )
            {
            
                // Sets the count on the caller's own GoodsData objects to 1 for goods found in the
                // config.
                list[i].GCount = 1;
                icon.goodsData = list[i];

                // icon is declared inside the loop body, so each lambda captures its own icon and
                // tip data.
                icon.OnMouseButtonUp = (go) => TMTools.ShowTip(icon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, icon.goodsData, true, null, true, true);
            }
            else
            {
                // Goods missing from the config get only their id, with no tip handler.
                icon.GoodsId = list[i].GoodsID;
            }
            grid.AddChildToListBox(icon);
        }
    }

    #endregion

    protected bool mIsJoining = false;

    /// <summary>
    /// Does nothing unless the game is in play. A join request also has to pass the entry check for
    /// this activity type first.
    /// </summary>
    protected virtual void JoinHandle(bool isJoin)
    {
        if (!GameEngine.Logic.Global.Data.PlayGame)
        {
            return;
        }
        if (isJoin)
        {
            JoinItemType joinItemType = JoinItemType.None;
            if (!JoiningDataManager.CanEnterFuBen(JoinItemType.BingHuo, out joinItemType, true))
            {
                return;
            }
        }
        WangZheXiaGuManager.RequestJoin(isJoin);                                                      
    }
    #endregion

    /// <summary>
    /// Exactly one of submit and cancel is visible: cancel while signed up, submit otherwise.
    /// </summary>
    public void SetUIJoinType(bool isJoin)
    {
        mIsJoining = isJoin;
        m_Btn_Submit.gameObject.SetActive(!isJoin);
        m_Btn_Cancel.gameObject.SetActive(isJoin);
    }

    /// <summary>
    /// 收到服务器信息 更新界面显示
    /// </summary>
    public void SetUIInfo(int myLastScore, int myMaxScore, string serverMaxScorePlayerName, int serverMaxScore,int lastTimes,bool signUpState)
    {
        // With no top player name, only the top score is shown.
        m_Lbl_TopRecord.text = (!string.IsNullOrEmpty(serverMaxScorePlayerName)) 
            ? string.Format("{0}    {1}", serverMaxScorePlayerName, serverMaxScore) 
            : string.Format("{0}", serverMaxScore);
        m_Lbl_MyRecord.text = myLastScore.ToString();
        m_Lbl_SecCenterLabel.text = myMaxScore.ToString();
        m_Lbl_RemineTimes.text = string.Format(Localization.Get("STR_SHENGYUSHOUYICISHU5144"), lastTimes);
        SetUIJoinType(signUpState);
    }
}
