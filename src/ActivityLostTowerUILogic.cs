/*
 * Drives the window for the Lost Tower activity, where a player enters alone or as team leader
 * during the activity's open hours. When loading finishes, it works out today's day number and
 * reads the first LostTower activity record. From that record it builds the open-days text, the
 * start-time list and the info rows, then starts a once-a-second countdown. Each tick refreshes
 * the time label and sets isTimeToBegin. Both enter buttons read that flag before they check
 * level, team and entry count, so entry stays blocked until a tick has found an open window.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

/// <summary>
/// 迷失之塔玩法
/// </summary>
public class ActivityLostTowerUILogic : ActivityShowUIBaseLogic
{
    #region 控件命名
    /// <summary>
    /// Names of child objects that InitializeComponent looks up under m_ActivityPanel.
    /// </summary>
    protected const string n_SingleEnter = "SingleEnter";
    protected const string n_TeamEnter = "TeamEnter";
    protected const string n_ActivityLeftTimeSp = "ActivityLeftTimeSp";
    protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";
    protected const string n_TimeObj = "TimeObj";
    #endregion

    /// <summary>
    /// 单人进入按钮
    /// </summary>
    protected TMButton m_SingleEnter;

    /// <summary>
    /// 组队进入按钮
    /// </summary>
    protected TMButton m_TeamEnter;

    /// <summary>
    /// 活动剩余时间前缀图标
    /// </summary>
    protected UISprite m_ActivityLeftTimeSp;
    /// <summary>
    /// 活动剩余时间
    /// </summary>
    protected UILabel m_ActivityLeftTimeLb;

    /// <summary>
    /// 活动剩余时间相关容器
    /// </summary>
    protected GameObject m_TimeObj;

    /// <summary>
    /// 当前VO
    /// </summary>
    protected ActivityAllVO m_CurVO = null;
    /// <summary>
    /// 开始时间列表
    /// </summary>
    protected System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, int>> beginTimeList = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, int>>();
    /// <summary>
    /// Open-days text built by InitData, such as a prefix followed by day words joined by "、" and a
    /// closing word. UpdateOneSec shows it in place of the countdown when today is not an open day.
    /// </summary>
    string openDateStr = string.Empty;
    /// <summary>
    /// 当前星期几
    /// </summary>
    string mCurDay = string.Empty;
    /// <summary>
    /// 是否跨越一天
    /// </summary>
    bool crossDay = false;
    /// <summary>
    /// 是否达到开始时间
    /// </summary>
    protected bool isTimeToBegin;

    /// <summary>
    /// 计时器
    /// </summary>
    private float m_TimeDelta = 0;

    /// <summary>
    /// 开始倒计时
    /// </summary>
    private bool m_CountTime = false;

    /// <summary>
    /// 准备时间
    /// </summary>
    private int PrepareTime = 0;
    #region 重载函数
    /// <summary>
    /// Prefab this window loads.
    /// </summary>
    public override string GetPrefabPath()
    {
        return UIConst.UI_ACTIVITY_LOSTTOWER_PATH;
    }

    /// <summary>
    /// Window type this logic registers under.
    /// </summary>
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_LostTower;
    }

    /// <summary>
    /// Display layer for this window.
    /// </summary>
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// UI加载完毕后，后续处理
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The base load step runs first. mCurDay is then set before InitData, because
        // UpdateOneSec, reached through InitData and StartCount, compares it against ActivityDate.
        base.OnUILoadFinish(bSuccess);
        // The day is numbered 1 to 7 with Sunday as 7, the same numbering that ActivityDate and
        // the day switch in InitData use. For example, Wednesday gives 3 and Sunday gives 7. It is
        // worked out once per load, so the value stays fixed while the window stays open past
        // midnight.
        DateTime a = Global.GetCorrectDateTime();
        int b = 0;
        if (a.DayOfWeek == DayOfWeek.Sunday)
        {
            b = 7;
        }
        else//Moday-Suturday
        {
            b = (int)a.DayOfWeek;
        }
        mCurDay = b.ToString();
        InitData();
    }

    /// <summary>
    /// 初始化控件
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_SingleEnter = GetTMButton(n_SingleEnter, m_ActivityPanel);
        m_TeamEnter = GetTMButton(n_TeamEnter, m_ActivityPanel);
        m_ActivityLeftTimeSp = GetSprite(n_ActivityLeftTimeSp, m_ActivityPanel);
        m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, m_ActivityPanel);
        m_TimeObj = GetGameObject(n_TimeObj, m_ActivityPanel);
        m_SingleEnter.MouseLeftButtonUp = OnSingleEnterClick;
        m_TeamEnter.MouseLeftButtonUp = OnTeamEnterClick;
    }
    #endregion
    #region 交互函数
    /// <summary>
    /// 重置界面内容
    /// </summary>
    void InitData()
    {
        // Only the first LostTower record is used. With no records the method returns early,
        // m_CurVO stays null and the timer never starts.
        ListView<ActivityAllVO> list = GetVoData(ActivityTeamType.LostTower);
        if (list == null || list.Count <= 0)
            return;
        m_CurVO = list[0];

        //活动日期处理
        string days = m_CurVO.ActivityDate;
        // An empty ActivityDate leaves openDateStr empty.
        if (!string.IsNullOrEmpty(days))
        {
            // ActivityDate is a comma-separated list of day numbers, e.g. "1,3,5".
            int[] dateArray = ConvertExt.String2IntArray(days, ',');
            openDateStr = Localization.Get("STR_MEIZHOU5056");
            if (dateArray != null)
            {
                for (int i = 0; i < dateArray.Length; i++)
                {
                    // Day numbers 1 to 7 each append their own localized word. Any other number
                    // appends nothing but still gets a separator or the closing word.
                    if (dateArray[i] == 1)
                    {
                        openDateStr += Localization.Get("STR_YI1988");
                    }
                    else if (dateArray[i] == 2)
                    {
                        openDateStr += Localization.Get("STR_ER1989");
                    }
                    else if (dateArray[i] == 3)
                    {
                        openDateStr += Localization.Get("STR_SAN1990");
                    }
                    else if (dateArray[i] == 4)
                    {
                        openDateStr += Localization.Get("STR_SI1991");
                    }
                    else if (dateArray[i] == 5)
                    {
                        openDateStr += Localization.Get("STR_WU1992");
                    }
                    else if (dateArray[i] == 6)
                    {
                        openDateStr += Localization.Get("STR_LIU1993");
                    }
                    else if (dateArray[i] == 7)
                    {
                        openDateStr += Localization.Get("STR_QI2665");
                    }
                    // The last entry is followed by the closing word, and every other entry by
                    // "、". For "1,3,5" the result is prefix + day1 + "、" + day3 + "、" + day5 +
                    // closing word.
                    if (i == dateArray.Length - 1)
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
        // Start times parsed from OpenTime as key/value pairs of ints. GetActivityTimeStr reads
        // them each tick.
        beginTimeList = UIHelper.ParserTimeListString(m_CurVO.OpenTime);
        // Preparation time passed to GetActivityTimeStr together with the start times.
        PrepareTime = m_CurVO.ReadyTime;
        SetBaseInfo(m_CurVO, true);
        m_BtnHint.gameObject.SetActive(true);
        // ShowInfo and the first countdown tick run only after m_CurVO and the time data are set,
        // because both read them.
        ShowInfo();
        StartCount(true);
    }

    /// <summary>
    /// 显示界面信息
    /// </summary>
    void ShowInfo()
    {
        // Guards against a window whose InitData found no record.
        if (m_CurVO == null) return;
        // Keys 0 to 3 are the row numbers of the base info panel: level range, activity time,
        // player count, and entries used against entries allowed.
        Dictionary<int, string> updatedInfoDic = new Dictionary<int, string>();
        updatedInfoDic.Add(0, string.Format(Localization.Get("STR_JINRUDENGJI290"), Global.SetLevel(m_CurVO.MinLevel, true, true), Global.SetLevel(m_CurVO.MaxLevel, true, true)));
        updatedInfoDic.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_CurVO.HuoDongTime.ToString()));
        updatedInfoDic.Add(2, string.Format(Localization.Get("STR_HUODONGRENSHU5211"), m_CurVO.HuoDongNum.ToString()));
        FuBenData tempFuBenData = Global.GetFuBenData(m_CurVO.HuoDongMap);
        // When no FuBenData exists for the map, the used count shows as 0. The allowed count is
        // ActivityTime, the same limit both enter buttons check.
        updatedInfoDic.Add(3, string.Format(Localization.Get("STR_JINRUCISHU5213"), tempFuBenData != null ? tempFuBenData.EnterNum : 0, m_CurVO.ActivityTime.ToString()));
        SetInfoData(updatedInfoDic);
    }

    #region 点击事件
    /// <summary>
    /// 关闭按钮
    /// </summary>
    /// <param name="go"></param>
    protected override void OnBtnCloseClick(GameObject go)
    {
        // The base handler runs before the window closes itself.
        base.OnBtnCloseClick(go);
        //返回上级界面
        Close();
    }

    /// <summary>
    /// 单人进入按钮点击
    /// </summary>
    /// <param name="go"></param>
    void OnSingleEnterClick(GameObject go)
    {
        // Checks run in this order, and the first one that fails shows its hint and stops.
        if (Global.IsForbidFun((int)eDisableFuncId.LostTower, true))
        {
            return;
        }
        // isTimeToBegin is set only by a tick of UpdateOneSec, which returns early when m_CurVO is
        // null. So while no record exists the flag stays false, and the m_CurVO reads below are
        // never reached.
        if (!isTimeToBegin)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANBUSHIHUODONG5077"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        // The level range is inclusive. A role is let in when MinLevel <= Level <= MaxLevel.
        if (Global.Data.roleData.Level < m_CurVO.MinLevel)
        {

            Super.HintMainText(Localization.Get("STR_DENGJIBUZUWUFA5268"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        if (m_CurVO.MaxLevel < Global.Data.roleData.Level)
        {
            Super.HintMainText(Localization.Get("STR_DENGJITAIGAOWUFA5269"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        FuBenData tempFuBenData = Global.GetFuBenData(m_CurVO.HuoDongMap);
        int count = tempFuBenData != null ? tempFuBenData.EnterNum : 0;
        // EnterNum counts entries already used. With ActivityTime 2 and EnterNum 2, entry is
        // refused.
        if (count >= m_CurVO.ActivityTime)
        {
            //次数不足
            Super.HintMainText(Localization.Get("STR_JINRUCISHUBUZU5271"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        // The window stays open after a single entry request, unlike the team path.
        GameInstance.Game.SpriteEnterFuBen(m_CurVO.HuoDongMap, true);
    }

    /// <summary>
    /// 组队进入按钮点击
    /// </summary>
    /// <param name="go"></param>
    void OnTeamEnterClick(GameObject go)
    {
        if (Global.IsForbidFun((int)eDisableFuncId.LostTower, true))
        {
            return;
        }
        // Team entry is refused in any scene UI class other than None, unless the system parameter
        // normalmapteamlimit equals 1.
        if (Global.GetMapSceneUIClass() != SceneUIClasses.None && 1 != ConfigSystemParam.GetSystemParamIntByName("normalmapteamlimit"))
        {
            Super.HintMainText(Localization.Get("STR_FEIYEWAIDITUBU280"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        if (TieXueLuJingManager.IsSignUp)       //铁血正在活动中，不可进行其他活动
        {
            Super.HintMainText(Localization.Get("STR_ZHENGZAICANJIATIEXUE5272"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        if (DragonBattleManager.IsSignUp)       //守卫雷泽正在活动中，不可进行其他活动
        {
            Super.HintMainText(Localization.Get("STR_ZHENGZAICANJIAZHENGZHAN5273"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        // The time check comes after the sign-up checks, so a player signed up elsewhere sees that
        // hint first.
        if (!isTimeToBegin)
        {
            Super.HintMainText(Localization.Get("STR_DANGQIANBUSHIHUODONG5077"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        if (!TeamUIManager.HasTeam)
        {
            Super.HintMainText(Localization.Get("STR_QINGXIANCHUANGJIANYIGE5274"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        if (Global.Data.roleData.Level < m_CurVO.MinLevel)
        {

            Super.HintMainText(Localization.Get("STR_DENGJIBUZUWUFA5268"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        if (m_CurVO.MaxLevel < Global.Data.roleData.Level)
        {
            Super.HintMainText(Localization.Get("STR_DENGJITAIGAOWUFA5269"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        // Only the team leader can start team entry. The level check above looks only at this
        // role's own level.
        if (!TeamUIManager.IsMeLeader)
        {
            Super.HintMainText(Localization.Get("STR_ZHIYOUDUICHANGNENGGOU5275"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        FuBenData tempFuBenData = Global.GetFuBenData(m_CurVO.HuoDongMap);
        int count = tempFuBenData != null ? tempFuBenData.EnterNum : 0;
        if (count >= m_CurVO.ActivityTime)
        {
            //次数不足
            Super.HintMainText(Localization.Get("STR_JINRUCISHUBUZU5271"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            return;
        }
        // The team handler takes the LostTower team target, and the window then closes.
        TeamUIManager.TeamEnterHandler((int)TeamUIManager.TeamTargetType.LostTower);
        Close();
    }
    #endregion
    #endregion

    #region 计时器
    /// <summary>
    /// 开始计时
    /// </summary>
    void StartCount(bool updateImmediately = true)
    {
        // Restarting resets the accumulator, so the next timed tick comes a full second later.
        m_CountTime = true;
        m_TimeDelta = 0;
        if (updateImmediately)
        {
            UpdateOneSec();
        }
    }

    /// <summary>
    /// 每秒更新一次
    /// </summary>
    void UpdateOneSec()
    {
        // Skips ticks when no record was loaded or the label was not found.
        if (m_CurVO == null || null == m_ActivityLeftTimeLb)
            return;
        // A plain substring test on the comma list. With ActivityDate "1,3,5", day "3" matches.
        // When today does not match, isTimeToBegin keeps its last value, which is false unless an
        // earlier tick set it.
        if (!m_CurVO.ActivityDate.Contains(mCurDay))
        {
            m_ActivityLeftTimeLb.text = openDateStr;
            return;
        }
        // GetActivityTimeStr returns the label text and writes isTimeToBegin and crossDay through
        // out parameters. Both enter buttons read isTimeToBegin.
        if (m_ActivityLeftTimeLb)
            m_ActivityLeftTimeLb.text = ActivityTipManager.GetActivityTimeStr(beginTimeList, PrepareTime, out isTimeToBegin, out crossDay);
    }

    /// <summary>
    /// 帧更新函数
    /// </summary>
    /// <param name="deltaTime"></param>
    public override void Update(float deltaTime)
    {
        // The countdown runs only after StartCount has set m_CountTime.
        base.Update(deltaTime);
        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;
            // At most one tick runs per frame. The leftover time carries over: 0.6 + 0.5 = 1.1
            // ticks once and leaves 0.1.
            if (m_TimeDelta > 1)
            {
                UpdateOneSec();
                //扣秒
                m_TimeDelta -= 1;
            }
        }
    }
    #endregion
}
