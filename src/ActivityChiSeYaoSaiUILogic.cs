/*
 * Drives an activity info window for one team activity. When the UI finishes loading, it asks the
 * server for activity info and picks the first config row whose level range holds the role's
 * level. From that row it fills the info rows, builds a localized list of open weekdays and starts
 * a one-second ticker. Each tick compares today's weekday with the open days and shows either the
 * countdown text from ActivityTipManager or the open-days text. Close stops the ticker and drops
 * the row list, and the enter button runs a server script after feature and map checks.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.UIEngine;
using System;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using Server.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Common;

public class ActivityChiSeYaoSaiUILogic : ActivityShowUIBaseLogic
{

    protected const string n_ActivityLeftTimeSp = "ActivityLeftTimeSp";
    protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";

    protected UISprite m_ActivityLeftTimeSp;
    protected UILabel m_ActivityLeftTimeLb;

    /// <summary>
    /// Seconds gathered since the last tick. Update fires UpdateOneSec once this passes 1, then
    /// subtracts 1 and keeps the remainder.
    /// </summary>
    private float m_TimeDelta = 0;

    private bool m_CountTime = false;

    private ListView<ActivityAllVO> m_VoDatas;
    private ActivityAllVO vo;
    /// <summary>
    /// Preparation time from the chosen row, passed with beginTimeList to GetActivityTimeStr on
    /// every tick.
    /// </summary>
    private int PrepareTime = 0;
    private int _mapCode;
    /// <summary>
    /// Open weekdays from the chosen row, compared with the week value in UpdateOneSec, where
    /// Monday is 1 and Sunday is 7.
    /// </summary>
    protected int[] openDate;
    private List<KeyValuePair<int, int>> beginTimeList = new List<KeyValuePair<int, int>>();
    protected string openDateStr = string.Empty;
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_ChiSeYaoSai;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
    public override void Open()
    {
        base.Open();
    }
    /// <summary>
    /// Clears this activity's tip marker as soon as the window builds, then looks up the countdown
    /// sprite and label under the activity panel.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.ChiSeYaoShai, false);
        m_ActivityLeftTimeSp = GetSprite(n_ActivityLeftTimeSp, m_ActivityPanel);
        m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, m_ActivityPanel);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        base.OnUILoadFinish(bSuccess);

        m_VoDatas = GetVoData(ActivityTeamType.ChiSeYaoSai);



        SetDescWidth(600);

        GameInstance.Game.SpriteGetTheKingOfPKActivityInfoCmd();

        // InitData must run before StartCount, because StartCount(true) ticks at once and that
        // first tick already needs beginTimeList, PrepareTime and openDate.
        InitData();



        StartCount(true);



    }

    protected override void OnBtnCloseClick(GameObject obj)
    {
        base.OnBtnCloseClick(obj);
        Close();
    }

    protected override void OnBtnEnterClick(GameObject obj)
    {
        // Refuses entry while feature 2911 is forbidden or the player is on a cross-server map;
        // the map case also shows a hint.
        if (Global.IsForbidFun(2911, true))
        {
            return;
        }

        if (Global.isKuaFuMap())
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

        GameInstance.Game.SpriteRunNPCScript(-1, 400);

    }

    public override string GetPrefabPath()
    {
        return UIConst.UI_CHISEYAOSAIACTIVITY_PATH;
    }

    private void StartCount(bool updateImmediately = true)
    {
        m_CountTime = true;
        m_TimeDelta = 0f;
        if (updateImmediately)
        {
            UpdateOneSec();
        }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;
            // At most one tick per frame. With 0.6 s frames the delta goes 0.6, then 1.2 (tick,
            // back to 0.2), 0.8, then 1.4 (tick, back to 0.4). A single 2.5 s frame ticks once and
            // leaves 1.5, so the next frame ticks again.
            if (m_TimeDelta > 1.0f)
            {
                UpdateOneSec();
                m_TimeDelta -= 1;
            }
        }
    }

    public override void Close()
    {
        m_VoDatas = null;
        // Clearing the flag stops Update from ticking after the window closes.
        m_CountTime = false;
        m_TimeDelta = 0;
        base.Close();
    }

    /// <summary>
    /// Only the first row whose MinLevel..MaxLevel holds the role level is used, then the loop
    /// breaks. If no row matches, vo, beginTimeList and openDate keep their earlier values.
    /// </summary>
    private void InitData()
    {
        if (m_VoDatas != null)
        {
            for (int i = 0; i < m_VoDatas.Count; i++)
            {
                if (m_VoDatas[i].MaxLevel >= Global.Data.roleData.Level &&
                    m_VoDatas[i].MinLevel <= Global.Data.roleData.Level)
                {
                    vo = m_VoDatas[i];

                    Dictionary<int, string> configData = new Dictionary<int, string>();

                    // Info rows are keyed 1 to 3: level range, activity time and player count,
                    // each a localized label followed by the row's value.
                    configData.Add(1, Localization.Get("STR_JINRUDENGJI5218") + Global.SetLevel(m_VoDatas[i].MinLevel, true) + "-" + Global.SetLevel(m_VoDatas[i].MaxLevel, true));
                    configData.Add(2, Localization.Get("STR_HUODONGSHIJIAN5219") + m_VoDatas[i].HuoDongTime);
                    configData.Add(3, Localization.Get("STR_HUODONGRENSHU5220") + m_VoDatas[i].HuoDongNum);

                    SetInfoData(configData);

                    PrepareTime = vo.ReadyTime;
                    beginTimeList = UIHelper.ParserTimeListString(vo.OpenTime);

                    SetBaseInfo(vo);

                    string activityDate = vo.ActivityDate;
                    // An empty ActivityDate leaves no open days, so no day is ever in schedule and
                    // each tick shows openDateStr.
                    if (string.IsNullOrEmpty(activityDate))
                    {
                        openDate = new int[] { };
                    }
                    else
                    {
                        openDate = ConvertExt.String2IntArray(activityDate);
                        // Builds a prefix, then one weekday label per entry joined by '、', then a
                        // closing suffix. For example, {1,3} gives prefix + label(1) + '、' +
                        // label(3) + suffix. Values outside 1..7 add no label but still get a
                        // separator or the suffix.
                        openDateStr = Localization.Get("STR_MEIZHOU5056");
                        if (openDate != null)
                        {
                            for (int k = 0; k < openDate.Length; k++)
                            {
                                if (openDate[k] == 1)
                                {
                                    openDateStr += Localization.Get("STR_YI1988");
                                }
                                else if (openDate[k] == 2)
                                {
                                    openDateStr += Localization.Get("STR_ER1989");
                                }
                                else if (openDate[k] == 3)
                                {
                                    openDateStr += Localization.Get("STR_SAN1990");
                                }
                                else if (openDate[k] == 4)
                                {
                                    openDateStr += Localization.Get("STR_SI1991");
                                }
                                else if (openDate[k] == 5)
                                {
                                    openDateStr += Localization.Get("STR_WU1992");
                                }
                                else if (openDate[k] == 6)
                                {
                                    openDateStr += Localization.Get("STR_LIU1993");
                                }
                                else if (openDate[k] == 7)
                                {
                                    openDateStr += Localization.Get("STR_QI2665");
                                }

                                if (k == openDate.Length - 1)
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

                    break;
                }
            }
        }
    }

    /// <summary>
    /// 通知相关活动数据
    /// </summary>
    /// <param name="nSelfScore">自己的积分</param>
    /// <param name="nEnterNum">进入次数</param>
    /// <param name="strName">最高积分玩家名字</param>
    public void NotifyHuoDongData(string nSelfScore, int nEnterNum, string strName, string LastPlayerNum)
    {
        string strPlayerName = string.Empty;
        if (strName.Equals(string.Empty))
        {
            strPlayerName = TMUITool.GetStringByLocalization("STR_Common_None");
        }
        else
        {
            strPlayerName = strName + "" + "";
        }

        string str = string.Empty;
        int remainingCount = int.Parse(LastPlayerNum.Split('|')[0]);
        if (remainingCount == -1 || remainingCount == 0)
        {
            str = LastPlayerNum.Split('|')[1] + "/" + LastPlayerNum.Split('|')[1];
        }
        else
        {
            str = (int.Parse(LastPlayerNum.Split('|')[1]) - remainingCount).ToString() + "/" + LastPlayerNum.Split('|')[1];
        }

    }

    private void UpdateOneSec()
    {
        bool isTimeToBegin = false;
        DateTime now = Global.GetCorrectDateTime();
        int week = 0;

        // DayOfWeek counts Sunday as 0, so Sunday is remapped to 7 to match the 1..7 open-day
        // values; Monday stays 1.
        if (now.DayOfWeek == DayOfWeek.Sunday)
        {
            week = 7;
        }
        else
        {
            week = (int)now.DayOfWeek;
        }
        bool isinshadule = false;
        int i = 0;
        // openDate is only set once InitData finds a matching level row; while null, no day is in schedule.
        for (; openDate != null && i < openDate.Length; i++)
        {
            if (openDate[i] == week)
            {
                isinshadule = true;
                break;
            }
        }
        bool crossDay = false;
        // GetActivityTimeStr also reports whether the start time has come and whether the schedule
        // crosses a day; only crossDay is used here.
        string time = ActivityTipManager.GetActivityTimeStr(beginTimeList, PrepareTime, out isTimeToBegin, out crossDay);

        // The countdown shows only on an open day without a day crossing; otherwise the open-days
        // text appears. For example, open days {1,3} on a Tuesday show openDateStr.
        if (isinshadule && !crossDay)
        {
            m_ActivityLeftTimeLb.text = time;
        }
        else
        {
            m_ActivityLeftTimeLb.text = openDateStr;
        }
    }
}
