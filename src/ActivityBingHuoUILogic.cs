/*
 * Shows an activity window whose config row is picked by the player's level, fills its numbered
 * info rows, and keeps a once-per-second countdown label running. InitializeComponent wires the
 * buttons, then InitData builds the rows, the open-weekday text and the start-time list, and
 * starts the timer, and RequestData then asks WangZheXiaGuManager for server info. The public
 * SetUIInfo rewrites the same numbered rows and toggles the enter and cancel buttons. Update
 * drives UpdateOneSec, which reads the openDate, beginTimeList and PrepareTime values that
 * InitData sets, until Close stops the timer.
 */
using AldaRix.Drawing;
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Mellalia.Xml;
using UnityEngine;
using GameEngine = AldaRix.GameEngine;
using AldaRix.GameEngine;

public class ActivityBingHuoUILogic : ActivityShowUIBaseLogic
{
    protected TMButton m_BtnCancel;
    protected TMButton m_BtnStore;
    protected TMButton m_ZuDuiEnter;
    protected UISprite m_ActivityLeftTimeSp;
    protected UILabel m_ActivityLeftTimeLb;
    protected UILabel m_InfoTitleLbEx1;
    protected UILabel m_InfoTitleLbEx2;
    /// <summary>
    /// Seconds built up since the last UpdateOneSec; Update adds to it only while m_CountTime is
    /// true.
    /// </summary>
    protected float m_TimeDelta = 0;
    protected bool m_CountTime = false;
    /// <summary>
    /// Passed to ActivityTipManager.GetActivityTimeStr on every tick; in this class it is only set,
    /// to 0, in InitData.
    /// </summary>
    protected int PrepareTime = 0;
    protected int mMaxTimes = 0;
    protected string openDateStr = string.Empty;
    /// <summary>
    /// Weekdays the activity opens, compared against UpdateOneSec's numbering of 1 for Monday
    /// through 7 for Sunday; an empty array when the config has no ActivityDate.
    /// </summary>
    protected int[] openDate = null;
    /// <summary>
    /// Start times parsed from the config's OpenTime string by UIHelper.ParserTimeListString.
    /// </summary>
    protected List<KeyValuePair<int, int>> beginTimeList = new List<KeyValuePair<int, int>>();

    protected const string n_BtnCancel = "BtnCancel";
    protected const string n_BtnStore = "BtnStore";
    protected const string n_ActivityLeftTimeSp = "ActivityLeftTimeSp";
    protected const string n_ActivityLeftTimeLb = "ActivityLeftTimeLb";
    protected const string n_InfoTitleLbEx1 = "InfoTitleLbEx1";
    protected const string n_InfoTitleLbEx2 = "InfoTitleLbEx2";

    protected ActivityAllVO m_CurVO = null;
    /// <summary>
    /// curEnterTime is ActivityTime minus the server's lastTimes, and maxEnterTime is ActivityTime;
    /// both are set only in SetUIInfo.
    /// </summary>
    protected int curEnterTime = 0;
    protected int maxEnterTime = 0;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_WangZheXiaGu;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// Finds the controls, hides the store and team-entry buttons, and sets the button texts.
    /// InitData runs before RequestData, so m_CurVO and the numbered info rows exist before
    /// SetUIInfo can rewrite them. InitData shows the team-entry button again only when an
    /// ActivityDate is configured.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        m_BtnCancel = GetTMButton(n_BtnCancel, m_ActivityPanel);
        m_BtnStore = GetTMButton(n_BtnStore);
        m_ZuDuiEnter = GetTMButton("ZuDuiEnter");
        m_ActivityLeftTimeSp = GetSprite(n_ActivityLeftTimeSp, m_ActivityPanel);
        m_ActivityLeftTimeLb = GetLabel(n_ActivityLeftTimeLb, m_ActivityPanel);
        m_InfoTitleLbEx1 = GetLabel(n_InfoTitleLbEx1, m_ActivityPanel);
        m_InfoTitleLbEx2 = GetLabel(n_InfoTitleLbEx2, m_ActivityPanel);

        m_BtnCancel.MouseLeftButtonUp = OnBtnCancelClick;
        m_BtnStore.MouseLeftButtonUp = OnBtnStoreClick;
        m_BtnStore.gameObject.SetActive(false);
        m_ZuDuiEnter.MouseLeftButtonUp = OnBtnZuDuiClick;
        m_ZuDuiEnter.Label.text = Localization.Get("STR_ZUDUIJINRU33");
        m_ZuDuiEnter.gameObject.SetActive(false);
        m_BtnEnter.Label.text = Localization.Get("STR_KAISHIPIPEI5207");
        m_BtnCancel.Label.text = Localization.Get("STR_QUXIAOPIPEI1006");
        InitData();
        RequestData();
    }

    /// <summary>
    /// Calls UpdateOneSec at most once per frame, once more than a second has built up, and keeps
    /// the remainder: a 2.5 s frame fires once and leaves 1.5 s, so the next frame fires again.
    /// </summary>
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (m_CountTime)
        {
            m_TimeDelta += deltaTime;
            if (m_TimeDelta > 1)
            {
                UpdateOneSec();
                m_TimeDelta -= 1;
            }
        }
    }

    /// <summary>
    /// Stops and resets the timer before the base close, so Update stops calling UpdateOneSec.
    /// </summary>
    public override void Close()
    {
        m_CountTime = false;
        m_TimeDelta = 0;
        base.Close();
    }

    public override string GetPrefabPath()
    {
        return UIConst.UI_ACTIVITY_BINGHUO_PATH;
    }

    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_WangZheXiaGu, false, false, true, true);
    }

    protected override void OnColliderClick(GameObject go)
    {
        base.OnColliderClick(go);
        MainUILogic tmLogic1 = GameUIFrameLogic.GetInstance().m_MainUILogic;
        // The main camera is turned back on only when the main UI logic exists and is open, its
        // panel is active, and the camera exists.
        if (tmLogic1 != null && tmLogic1.isOpen() && tmLogic1.aTmUIPanel != null
    && tmLogic1.aTmUIPanel.gameObject.activeSelf && GameEngine.Logic.Global.MainCamera != null)
            GameEngine.Logic.Global.MainCamera.enabled = true;
    }

    protected override void OnBtnEnterClick(GameObject go)
    {
        // When Global.isKuaFuMap(-1) is true, the hint is shown and no join request is sent;
        // otherwise the request goes out and the window closes.
        if (GameEngine.Logic.Global.isKuaFuMap(-1))
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }
        JoinHandle(true);
        Close();
    }

    protected virtual void JoinHandle(bool isJoin, bool checkInTeam = true)
    {
        // No request is sent unless Global.Data.PlayGame is true.
        if (!Global.Data.PlayGame)
            return;

        WangZheXiaGuManager.RequestJoin(isJoin);
    }

    #region 计时相关
    /// <summary>
    /// Starts the timer from zero. By default it fills the label at once instead of waiting for the
    /// first full second.
    /// </summary>
    protected void StartCount(bool updateImmediately = true)
    {
        m_CountTime = true;
        m_TimeDelta = 0;
        if (updateImmediately)
            UpdateOneSec();
    }
    #endregion

    #region 初始化数据

    protected virtual void InitData()
    {
        PrepareTime = 0;
        // Picks the first BingHuo row whose level range holds the role's level. With no match, the
        // rows stay empty and the timer never starts.
        m_CurVO = GetXmlDataByLv(GameEngine.Logic.Global.Data.roleData.Level);
        if (m_CurVO == null)
            return;

        Dictionary<int, string> list = new Dictionary<int, string>();
        // Keys 0 to 3 are the same keys that SetUIInfo later passes to ModifyInfoData. If
        // formatting the level range throws, row 0 is left out and only an error is logged.
        try
        {
            if (m_CurVO.MaxLevel == -1)
                list.Add(0, string.Format(Localization.Get("STR_JINRUDENGJIYISHANG287"), GameEngine.Logic.Global.SetLevel(m_CurVO.MinLevel, true, true)));
            else
                list.Add(0, string.Format(Localization.Get("STR_JINRUDENGJI288"), GameEngine.Logic.Global.SetLevel(m_CurVO.MinLevel, true, true), GameEngine.Logic.Global.SetLevel(m_CurVO.MaxLevel, true, true)));
        }
        catch
        {
            MUDebug.LogError("BingHuo.xml战斗力区间配置错了");
        }

        list.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_CurVO.HuoDongTime));
        list.Add(2, string.Format(Localization.Get("STR_HUODONGRENSHU5211"), m_CurVO.HuoDongNum));
        // The entry count shows 0 until SetUIInfo replaces it.
        list.Add(3, string.Format(Localization.Get("STR_JINRUCISHU5212"), "0"));

        int maxPeople = Convert.ToInt32(ConfigSystemParam.GetSystemParamByName("BingHuoPlayers"));

        string dateStr = m_CurVO.ActivityDate;
        // With no ActivityDate, openDate is empty, openDateStr stays empty and the team-entry
        // button stays hidden.
        if (string.IsNullOrEmpty(dateStr))
            openDate = new int[] { };
        else
        {
            openDate = ConvertExt.String2IntArray(dateStr);
            openDateStr = Localization.Get("STR_MEIZHOU5056");
            if (openDate != null)
            {
                for (int i = 0; i < openDate.Length; i++)
                {
                    // Example: {1,3,5} becomes the STR_MEIZHOU5056 prefix, then the names for 1, 3
                    // and 5 joined by '、', then STR_KAIQI7. A value outside 1 to 7 adds no name
                    // but still gets a separator.
                    if (openDate[i] == 1)
                        openDateStr += Localization.Get("STR_YI1988");
                    else if (openDate[i] == 2)
                        openDateStr += Localization.Get("STR_ER1989");
                    else if (openDate[i] == 3)
                        openDateStr += Localization.Get("STR_SAN1990");
                    else if (openDate[i] == 4)
                        openDateStr += Localization.Get("STR_SI1991");
                    else if (openDate[i] == 5)
                        openDateStr += Localization.Get("STR_WU1992");
                    else if (openDate[i] == 6)
                        openDateStr += Localization.Get("STR_LIU1993");
                    else if (openDate[i] == 7)
                        openDateStr += Localization.Get("STR_QI2665");

                    if (i == openDate.Length - 1)
                        openDateStr += Localization.Get("STR_KAIQI7");
                    else
                        openDateStr += "、";
                }
            }
            m_ZuDuiEnter.gameObject.SetActive(true);
        }

        SetInfoData(list);

        mMaxTimes = Convert.ToInt32(ConfigSystemParam.GetSystemParamByName("BingHuoTimes"));

        ConfigSomething.LoadActivityTipCfg();
        // beginTimeList must be set before StartCount, because StartCount fills the label from it
        // straight away.
        beginTimeList = UIHelper.ParserTimeListString(m_CurVO.OpenTime);
        SetBaseInfo(m_CurVO, true);
        StartCount();
    }

    private void UpdateOneSec()
    {
        bool bIsOpen = false;
        if (m_ActivityLeftTimeLb)
        {
            // Maps DayOfWeek, where Sunday is 0, onto 1 to 7 with Sunday as 7, the numbering
            // openDate is compared in.
            DateTime today = Global.GetCorrectDateTime();
            int week = 0;
            if (today.DayOfWeek == DayOfWeek.Sunday)
                week = 7;
            else
                week = (int)today.DayOfWeek;

            bool isOk = false;
            for (int i = 0; i < openDate.Length; i++)
            {
                if (openDate[i] == week)
                {
                    isOk = true;
                    break;
                }
            }
            bool shouldNext = false;
            // The countdown text is shown only on an open weekday when shouldNext is false.
            // Otherwise the weekday text shows, which is empty when no dates are configured.
            string str = ActivityTipManager.GetActivityTimeStr(beginTimeList, PrepareTime, out bIsOpen, out shouldNext);
            if (isOk && !shouldNext)
                m_ActivityLeftTimeLb.text = str;
            else
                m_ActivityLeftTimeLb.text = openDateStr;
        }
    }
    #endregion

    private void OnBtnCancelClick(GameObject go)
    {
        JoinHandle(false);
    }

    /// <summary>
    /// 点击了商店按钮
    /// </summary>
    /// <param name="obj"></param>
    public virtual void OnBtnStoreClick(GameObject obj)
    {
        // Opens the store and closes this window. It passes 800 to SetStore only if the store is
        // already open, and it registers a close callback that reopens this window type when the
        // store closes.
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_BaseStore, true, true, true, true);
        Close();
        GameStoreBaseUILogic storeLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_BaseStore) as GameStoreBaseUILogic;
        if (storeLogic != null && storeLogic.isOpen())
            storeLogic.SetStore(800);
        TMUITool.SetUICloseCallBack(E_UIWindows_Type.E_UIWindow_BaseStore, 
            () => TMUITool.UI(E_UIWindows_Type.E_UIWindows_WangZheXiaGu, true, true, true, true));
    }

    /// <summary>
    /// Empty here; derived classes can override it to handle the team-entry button.
    /// </summary>
    protected virtual void OnBtnZuDuiClick(GameObject obj)
    {
    }

    /// <summary>
    /// 请求数据
    /// </summary>
    public virtual void RequestData()
    {
        WangZheXiaGuManager.RequestServerInfo();
    }

    /// <summary>
    /// 是否点击报名按钮了
    /// </summary>
    /// <param name="isJoin"></param>
    public void SetUIJoinType(bool isJoin)
    {
        // With a team, the enter and cancel buttons are left as they are; without one, exactly one
        // of them shows, depending on isJoin. RefreshMatchState runs in both cases.
        if (!TeamUIManager.HasTeam)
        {
            m_BtnEnter.gameObject.SetActive(!isJoin);
            m_BtnCancel.gameObject.SetActive(isJoin);
        }
        RefreshMatchState();
    }

    /// <summary>
    /// Empty hook called from SetUIJoinType; derived classes can override it.
    /// </summary>
    public virtual void RefreshMatchState()
    {
    }

    public void SetUIInfo(int myLastScore, int myMaxScore, string serverMaxScorePlayerName, int serverMaxScore, int lastTimes, bool signUpState)
    {
        // Nothing changes if InitData found no config row for the role's level.
        if (m_CurVO == null) return;

        try
        {
            if (m_CurVO.MaxLevel == -1)
                ModifyInfoData(0, string.Format(Localization.Get("STR_JINRUDENGJIYISHANG287"), GameEngine.Logic.Global.SetLevel(m_CurVO.MinLevel, true, true)));
            else
                ModifyInfoData(0, string.Format(Localization.Get("STR_JINRUDENGJI288"), GameEngine.Logic.Global.SetLevel(m_CurVO.MinLevel, true, true), GameEngine.Logic.Global.SetLevel(m_CurVO.MaxLevel, true, true)));
        }
        catch
        {
            MUDebug.LogError("BingHuo.xml战力区间配置错了");
        }

        ModifyInfoData(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_CurVO.HuoDongTime));
        ModifyInfoData(2, string.Format(Localization.Get("STR_HUODONGRENSHU5211"), m_CurVO.HuoDongNum));

        // Example: ActivityTime 3 and lastTimes 1 give curEnterTime 2, shown against 3.
        curEnterTime = m_CurVO.ActivityTime - lastTimes;
        ModifyInfoData(3, string.Format(Localization.Get("STR_JINRUCISHU5213"), curEnterTime, m_CurVO.ActivityTime));
        maxEnterTime = m_CurVO.ActivityTime;
        SetUIJoinType(signUpState);
    }

    /// <summary>
    /// Walks every ActivityAllVO and returns the first row, in enumerator order, whose ActivityTeam
    /// is ActivityTeamType.BingHUo and whose range holds lv; it returns null when none match.
    /// MaxLevel -1 means no upper bound: lv 85 fits a row with MinLevel 80 and MaxLevel -1, because
    /// maxLv becomes int.MaxValue.
    /// </summary>
    public static ActivityAllVO GetXmlDataByLv(int lv)
    {
        var iter = ActivityAllVO.GetEnumrator();
        while (iter.MoveNext())
        {
            var billBoard = iter.Current.Value;
            if (billBoard == null)
                continue;
            if (billBoard.ActivityTeam != (int)ActivityTeamType.BingHUo)
                continue;
            int minLv = billBoard.MinLevel;
            int maxLv = billBoard.MaxLevel;
            maxLv = maxLv != -1 ? maxLv : int.MaxValue;
            if (lv >= minLv && lv <= maxLv)
                return billBoard;
        }
        return null;
    }
}
