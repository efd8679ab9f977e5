/*
 * Shows the lost-city activity window. Only the first entry for ActivityTeamType.LostCity is used:
 * it supplies the info lines, the weekday text and the daily open times. A single-player enter
 * button sends CMD_SPR_LOSTCITY_ENTER after local level, team and entry-count checks.
 * OnUILoadFinish records today's weekday as 1–7 before InitData, because UpdateOneSec compares it
 * with the entry's ActivityDate. Update drives two separate one-second tickers, one for the
 * open-time label and one for the push cooldown, whose start time arrives through
 * RefreshQQPushInfo.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Common;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.Common;
using Server.Tools;

public class ActivityLostCityUILogic : ActivityShowUIBaseLogic, ShareManager.IQQGroupPushable
{
    protected const string n_SingleEnter = "SingleEnter";
    protected const string n_TeamEnter = "TeamEnter";
    protected const string n_ActivityLeftTimeSp = "ActivityLeftTimeSp";
    protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";
    protected const string n_TimeObj = "TimeObj";

    protected TMButton m_SingleEnter;
    protected UISprite m_ActivityLeftTimeSp;
    protected UILabel m_ActivityLeftTimeLb;
    protected GameObject m_TimeObj;
    protected ActivityAllVO m_CurVO;
    /// <summary>
    /// This and isTimeToBegin receive the out values of ActivityTipManager.GetActivityTimeStr on
    /// each tick.
    /// </summary>
    private bool crossDay = false;
    //据开放时间还有多久
    protected bool isTimeToBegin = false;
    private float m_TimeDelta = 0f;
    private bool m_CountTime = false;
    /// <summary>
    /// Open-time pairs parsed from OpenTime by UIHelper.ParserTimeListString; empty until InitData
    /// runs.
    /// </summary>
    protected List<KeyValuePair<int, int>> beginTimeList = new List<KeyValuePair<int, int>>();
    /// <summary>
    /// ReadyTime of the entry, passed with beginTimeList to GetActivityTimeStr.
    /// </summary>
    private int PrepareTime;
    /// <summary>
    /// Weekday sentence built once in InitData; it is shown instead of the countdown on days not
    /// listed in ActivityDate.
    /// </summary>
    private string openDateStr = string.Empty;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_LostCity;
    }

    /// <summary>
    /// 资源地址
    /// </summary>
    /// <returns>The prefab path.</returns>
    public override string GetPrefabPath()
    {
        return UIConst.UI_ACTIVITY_LOSTCITY_PATH;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// Inits the control event.
    /// </summary>
    /// <param name="bSuccess">If set to <c>true</c> b success.</param>
    protected override void InitializeComponent(bool bSuccess)
    {
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.LostCity, false);

        base.InitializeComponent(bSuccess);

        m_SingleEnter = GetTMButton(n_SingleEnter, this.m_ActivityPanel);

        m_ActivityLeftTimeSp = GetSprite(n_ActivityLeftTimeSp, this.m_ActivityPanel);
        m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, this.m_ActivityPanel);

        m_TimeObj = GetGameObject(n_TimeObj, this.m_ActivityPanel);

        m_SingleEnter.MouseLeftButtonUp = OnSingleEnterClick;

        InitQQPushComponent();
    }

    /// <summary>
    /// Today's weekday as text, from "1" for Monday to "7" for Sunday, set in OnUILoadFinish.
    /// </summary>
    string mCurDay = string.Empty;

    /// <summary>
    /// UI加载完成回调
    /// </summary>
    /// <param name="bSuccess">If set to <c>true</c> b success.</param>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);
        var dt = Global.GetCorrectDateTime();
        var localDay = 0;
        // DayOfWeek numbers Sunday as 0, so it is remapped to 7 to match ActivityDate's 1–7 days;
        // for example, Wednesday gives "3".
        if (dt.DayOfWeek == System.DayOfWeek.Sunday)
        {
            localDay = 7;
        }
        else
        {
            localDay = (int)dt.DayOfWeek;
        }
        mCurDay = localDay.ToString();
        InitData();
    }

    private void InitData()
    {
        var arr = GetVoData(ActivityTeamType.LostCity);
        if (arr == null || arr.Count <= 0)
        {
            return;
        }

        m_CurVO = arr[0];
        string dateStr = m_CurVO.ActivityDate;
        if (!string.IsNullOrEmpty(dateStr))
        {
            // ActivityDate is a comma list of days. For example, "1,3,7" gives the prefix, then
            // the words for days 1, 3 and 7 joined by "、", with the suffix after the last. A value
            // outside 1–7 adds no word but still gets a separator or the suffix.
            int[] dateList = ConvertExt.String2IntArray(dateStr, ',');
            openDateStr = Localization.Get("STR_MEIZHOU5056");
            if (dateList != null)
            {
                for (int i = 0; i < dateList.Length; i++)
                {
                    if (dateList[i] == 1)
                    {           // 周一（MON）
                        openDateStr += Localization.Get("STR_YI1988");
                    }
                    else if (dateList[i] == 2)
                    {
                        openDateStr += Localization.Get("STR_ER1989");
                    }
                    else if (dateList[i] == 3)
                    {
                        openDateStr += Localization.Get("STR_SAN1990");
                    }
                    else if (dateList[i] == 4)
                    {
                        openDateStr += Localization.Get("STR_SI1991");
                    }
                    else if (dateList[i] == 5)
                    {
                        openDateStr += Localization.Get("STR_WU1992");
                    }
                    else if (dateList[i] == 6)
                    {
                        openDateStr += Localization.Get("STR_LIU1993");
                    }
                    else if (dateList[i] == 7)
                    {         // 周日（SUN）
                        openDateStr += Localization.Get("STR_QI2665");
                    }
                    if (i == dateList.Length - 1)
                    {
                        openDateStr += Localization.Get("STR_KAIQI7");
                    }
                    else
                    {
                        openDateStr += "、";
                    }
                }
            }
        }
        // The parsed times and ReadyTime feed the countdown, and StartCount shows the first value
        // at once.
        beginTimeList = UIHelper.ParserTimeListString(m_CurVO.OpenTime);
        PrepareTime = m_CurVO.ReadyTime;

        SetBaseInfo(m_CurVO);
        this.m_BtnHint.gameObject.SetActive(true);
        ShowInfo();
        this.StartCount();
    }

    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);
        Close();
    }

    private void ShowInfo()
    {
        if (m_CurVO == null)
        {
            return;
        }

        Dictionary<int, string> dict = new Dictionary<int, string>();

        dict.Add(0, string.Format(Localization.Get("STR_JINRUDENGJI290"), Global.SetLevel(m_CurVO.MinLevel, true), Global.SetLevel(m_CurVO.MaxLevel, true)));
        dict.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_CurVO.HuoDongTime));
        dict.Add(2, string.Format(Localization.Get("STR_HUODONGRENSHU5211"), m_CurVO.HuoDongNum));

        // Key 3 shows the entries used so far against ActivityTime; with no fuben data, the count
        // is 0.
        var fubenData = Global.GetFuBenData(m_CurVO.HuoDongMap);
        var numInt = fubenData != null ? fubenData.EnterNum : 0;

        dict.Add(3, string.Format(Localization.Get("STR_JINRUCISHU5213"), numInt, m_CurVO.ActivityTime));

        SetInfoData(dict);
    }

    /// <summary>
    /// 单人进入
    /// </summary>
    /// <param name="go"></param>
    private void OnSingleEnterClick(GameObject go)
    {
        // Checks run in order: level range, team, then entry count. The first failing check shows
        // a hint, and only after all pass is the role ID sent.
        if (Global.Data.roleData.Level < m_CurVO.MinLevel)
        {
            Super.HintMainText(Localization.Get("STR_DENGJIBUZUWUFA5268"));
            return;
        }
        if (m_CurVO.MaxLevel < Global.Data.roleData.Level)
        {
            Super.HintMainText(Localization.Get("STR_DENGJITAIGAOWUFA5269"));
            return;
        }
        if (TeamUIManager.HasTeam)
        {
            Super.HintMainText(Localization.Get("STR_ZUDUIZHUANGTAIWUFA5270"));
            return;
        }

        var fubenData = Global.GetFuBenData(m_CurVO.HuoDongMap);
        var numInt = fubenData != null ? fubenData.EnterNum : 0;

        // Reaching the limit already blocks: with ActivityTime 2 and EnterNum 2, the hint shows.
        if (numInt >= m_CurVO.ActivityTime)
        {
            Super.HintMainText(Localization.Get("STR_JINRUCISHUBUZU5271"));
            return;
        }

        this.SendMessage(TCPGameServerCmds.CMD_SPR_LOSTCITY_ENTER, Global.Data.roleData.RoleID.ToString());
    }

    /// <summary>
    /// 开始倒修
    /// </summary>
    /// <param name="updateImmediately"></param>
    void StartCount(bool updateImmediately = true)
    {
        // Arms the per-second tick and zeroes the accumulator; with updateImmediately the label is
        // filled at once.
        m_CountTime = true;
        this.m_TimeDelta = 0.0f;
        if (updateImmediately)
        {
            UpdateOneSec();
        }
    }

    void UpdateOneSec()
    {
        if (m_CurVO == null || null == m_ActivityLeftTimeLb) return;

        // A substring test on the raw ActivityDate text. For example, on day 5 with ActivityDate
        // "1,3", the label shows openDateStr instead of a countdown.
        if (!m_CurVO.ActivityDate.Contains(mCurDay))
        {
            m_ActivityLeftTimeLb.text = openDateStr;
            return;
        }

        if (m_ActivityLeftTimeLb)
        {
            // Gets the open or prepare countdown text from GetActivityTimeStr.
            m_ActivityLeftTimeLb.text = ActivityTipManager.GetActivityTimeStr(beginTimeList, PrepareTime, out isTimeToBegin, out crossDay);
        }
    }

    /// <summary>
    /// 外部接口
    /// </summary>
    /// <param name="deltaTime"></param>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;
            // Keeps the remainder over one second, whereas the push ticker resets to zero.
            if (m_TimeDelta > 1.0)
            {
                UpdateOneSec();
                m_TimeDelta -= 1.0f;
            }
        }

        // The push cooldown ticks whether or not m_CountTime is set.
        UpdateQQPush(deltaTime);
    }

    #region QQ群推送

    protected const string n_BtnQQPush = "BtnQQPush";
    protected const string n_CoolDownLb = "CoolDownLb";
    protected const string n_RemindTimesLb = "RemindTimesLb";
    protected const string n_CoolDownObj = "CoolDownObj";

    protected TMButton m_BtnQQPush;
    protected UILabel m_CoolDownLb;
    protected UILabel m_RemindTimesLb;
    protected GameObject m_CoolDownObj;

    private float m_QQPushTimeDelta = 0f;
    private bool m_QQPushCountting = false;
    /// <summary>
    /// Time of the last push, set by RefreshQQPushInfo; the cooldown is measured from it using
    /// Global.GetCorrectDateTime.
    /// </summary>
    private DateTime m_LastSendTime;


    private void InitQQPushComponent()
    {
        m_BtnQQPush = GetTMButton(n_BtnQQPush, this.m_ActivityPanel);
        m_CoolDownLb = GetLabel(n_CoolDownLb, this.m_ActivityPanel);
        m_RemindTimesLb = GetLabel(n_RemindTimesLb, this.m_ActivityPanel);
        m_CoolDownObj = GetGameObject(n_CoolDownObj, this.m_ActivityPanel);

        // The button only sends a request; the cooldown shown here starts when RefreshQQPushInfo
        // supplies a send time.
        m_BtnQQPush.MouseLeftButtonUp = (e) =>
        {
            ShareManager.RequestSendQQPush(ShareManager.QQPushFunction.LostCity);
        };
        var parentObj = m_BtnQQPush.transform.parent.gameObject;
        // With group push off, the button's parent is hidden and no info request is sent.
        if (ShareManager.IsQQGroupPushOpen)
        {
            ShareManager.RequestQQPushInfo(ShareManager.QQPushFunction.LostCity);

            parentObj.SetActive(true);
        }
        else
        {
            parentObj.SetActive(false);
        }
    }

    private void UpdateQQPush(float deltaTime)
    {
        if (m_QQPushCountting)
        {
            m_QQPushTimeDelta += deltaTime;
            // Resets to zero at one second instead of subtracting, so the fraction past each tick
            // is dropped.
            if (m_QQPushTimeDelta >= 1.0f)
            {
                m_QQPushTimeDelta = 0;

                UpdateQQPushCoolDown();
            }
        }
    }

    private void UpdateQQPushCoolDown()
    {
        TimeSpan ts;
        if (CheckQQPushCountDown(out ts))
        {
            // Shows the interval minus the elapsed seconds, cast to long; for example, interval
            // 300 and 120.6 s elapsed gives 179.
            m_CoolDownLb.text = UIHelper.FormatSecs((long)(ShareManager.SEND_QQGROUPMSG_INTERVAL - (float)ts.TotalSeconds));
        }
        else
        {
            HideQQPushCount();
        }
    }

    private bool CheckQQPushCountDown(out TimeSpan ts)
    {
        // Still cooling down while the elapsed seconds are at most the interval; once past it,
        // UpdateQQPushCoolDown hides the cooldown and stops the ticker.
        ts = Global.GetCorrectDateTime() - m_LastSendTime;
        if (ts.TotalSeconds > ShareManager.SEND_QQGROUPMSG_INTERVAL)
        {
            return false;
        }
        return true;
    }

    private void ShowQQPushCount(bool updateImmediately = true)
    {
        // Starts the cooldown ticker and shows its object; with updateImmediately the label is
        // filled at once.
        m_QQPushCountting = true;
        m_CoolDownObj.SetActive(true);
        if (updateImmediately)
        {
            UpdateQQPushCoolDown();
        }
    }

    private void HideQQPushCount()
    {
        m_QQPushCountting = false;
        m_CoolDownObj.SetActive(false);
    }

    public void RefreshQQPushInfo(int remindTimes, DateTime lastSendTime)
    {
        // Stores the send time and shows the cooldown at once. If that time is already older than
        // the interval, the immediate update hides it again.
        m_LastSendTime = lastSendTime;
        ShowQQPushCount(true);

        // Remaining uses are the maximum minus remindTimes; for example, a maximum of 3 with 1
        // used shows 2 of 3.
        int maxRemindTimes = ShareManager.GetQQGRoupPushMaxTimes(ShareManager.QQPushFunction.LostCity);

        m_RemindTimesLb.text = string.Format(Localization.Get("STR_SHIYONG242"), maxRemindTimes - remindTimes, maxRemindTimes);
    }

    #endregion
}
