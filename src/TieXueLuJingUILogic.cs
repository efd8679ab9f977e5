/*
 * Adapts an activity window base class for the TieXueLuJing activity. InitData picks the
 * ActivityAllVO row for the role's level, builds a localized opening-days text from its
 * ActivityDate, sets up the single-match and team-match buttons, and starts the base class
 * countdown. Team matching goes through TeamUIManager with target 22, while single matching and
 * server info go through TieXueLuJingManager. RefreshMatchState sets the team button's label from
 * those two, and the click handlers read that label back to decide whether a click cancels
 * matching or starts it. Opening the store closes this window and registers a callback that
 * reopens it when the store closes.
 */
using System;
using System.Collections.Generic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix;
using AldaRix.GameEngine.Common;
using AldaRix.GameFramework.Logic;
using UnityEngine;
using AldaRix.GameEngine;

public class TieXueLuJingUILogic : ActivityBingHuoUILogic
{
    public TieXueLuJingUILogic() { }
    public override E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TieXueLuJing;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
    /// <summary>
    /// After the base setup, the IronBlood activity tip is hidden.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        ActivityTipManager.SetActivityTipItemActive(ActivityTipTypes.IronBlood, false);
    }
    protected override void InitData()
    {
        PrepareTime = 0;

        // If no row matches the role's level, InitData stops here and leaves the buttons, the
        // labels and the countdown untouched.
        m_CurVO = TieXueLuJingUILogic.GetXmlDataByLv(AldaRix.GameEngine.Logic.Global.Data.roleData.Level);
        if (m_CurVO == null)
        {
            return;
        }
        
        // The dictionary stays empty, so SetInfoData receives no entries.
        Dictionary<int, string> dic = new Dictionary<int, string>();
        string openDateStr = m_CurVO.ActivityDate;

        // An empty ActivityDate gives an empty openDate and leaves openDateStr as it was.
        if (string.IsNullOrEmpty(openDateStr))
        {
            this.openDate = new int[0];
        }
        else
        {
            // Comma-separated day numbers, e.g. "1,3,5".
            this.openDate = ConvertExt.String2IntArray(openDateStr, ',');
            this.openDateStr = Localization.Get("STR_MEIZHOU5056");            
            if (this.openDate != null)
            {
                // Each number from 1 to 7 appends its localized string; any other number appends
                // nothing but still gets a separator. The last entry gets STR_KAIQI7 instead of
                // "、". For "1,3,5" the result is the prefix, then text for 1, "、", text for 3,
                // "、", text for 5, then STR_KAIQI7.
                for (int i = 0; i < this.openDate.Length; i++)
                {
                    if (this.openDate[i] == 1)
                    {
                        this.openDateStr += Localization.Get("STR_YI1988");
                    }
                    else if (this.openDate[i] == 2)
                    {
                        this.openDateStr += Localization.Get("STR_ER1989");
                    }
                    else if (this.openDate[i] == 3)
                    {
                        this.openDateStr += Localization.Get("STR_SAN1990");
                    }
                    else if (this.openDate[i] == 4)
                    {
                        this.openDateStr += Localization.Get("STR_SI1991");
                    }
                    else if (this.openDate[i] == 5)
                    {
                        this.openDateStr += Localization.Get("STR_WU1992");
                    }
                    else if (this.openDate[i] == 6)
                    {
                        this.openDateStr += Localization.Get("STR_LIU1993");
                    }
                    else if (this.openDate[i] == 7)
                    {
                        this.openDateStr += Localization.Get("STR_QI2665");
                    }
                    if (i == this.openDate.Length - 1)
                    {
                        this.openDateStr += Localization.Get("STR_KAIQI7");
                    }
                    else
                    {
                        this.openDateStr += "、";
                    }
                }
            }
            
        }
            
        this.SetInfoData(dic);
        // Convert.ToInt32 throws FormatException if IronBloodTimes is not numeric.
        this.mMaxTimes = Convert.ToInt32(ConfigSystemParam.GetSystemParamByName("IronBloodTimes", true));
        ConfigSomething.LoadActivityTipCfg();

        this.beginTimeList = UIHelper.ParserTimeListString(m_CurVO.OpenTime);
        // The team-match button is shown unless CloseTieXueZuDui equals 666.
        if (ConfigSystemParam.GetSystemParamIntByName("CloseTieXueZuDui") != 666)
        {
            this.m_ZuDuiEnter.gameObject.SetActive(true);
        }
        else
        {
            this.m_ZuDuiEnter.gameObject.SetActive(false);
        }
        this.m_BtnEnter.Text = Localization.Get("STR_DANRENPIPEI366");
        // Sets the team button label from the current team target and sign-up state.
        this.RefreshMatchState();
        this.SetBaseInfo(m_CurVO, true);
        this.StartCount(true);
    }
    public override void RequestData()
    {
        // Server info is requested through TieXueLuJingManager rather than by this window.
        TieXueLuJingManager.RequestServerInfo();
    }
    protected override void OnBtnCloseClick(GameObject go)
    {
        this.IsOnClose = true;
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_TieXueLuJing, false, false, true, true);
    }
    /// <summary>
    /// Checks run in this order. A forbidden feature 302 returns silently. Then a hint is shown for
    /// a cross-server map, for a non-normal map unless normalmapteamlimit is 1, and while single
    /// matching runs (cancel button visible). Only after these does the label decide between
    /// cancelling and starting.
    /// </summary>
    protected override void OnBtnZuDuiClick(GameObject obj)
    {
        if (AldaRix.GameEngine.Logic.Global.IsForbidFun(302))
        {
            return;
        }

        if (AldaRix.GameEngine.Logic.Global.isKuaFuMap(-1))
        {
            Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        if (AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1) != E_MapSceneUIClass.Normal && ConfigSystemParam.GetSystemParamIntByName("normalmapteamlimit") != 1)
        {
            Super.HintMainText(Localization.Get("STR_FEIYEWAIDITUBU280"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        if (this.m_BtnCancel != null && this.m_BtnCancel.gameObject.activeInHierarchy)
        {
            Super.HintMainText(Localization.Get("STR_ZHENGCHUYUDANRENPI5058"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        if (this.m_ZuDuiEnter != null && this.m_ZuDuiEnter.Text == Localization.Get("STR_QUXIAOPIPEI1006"))
        {
            // The label reads the cancel text, so the click stops team auto-matching and withdraws
            // the sign-up.
            TeamUIManager.RequestAutoMatchRole((int)TeamUIManager.CurTeamTarget, TeamUIManager.NewTeamAutoMatchState.NotMatch);
            // checkInTeam is false because, with the label still showing the cancel text, the
            // label and team checks in JoinHandle would block this withdrawal with a hint.
            this.JoinHandle(false, false);
            return;
        }
        // A target of -1 counts as not being in a team flow; otherwise only the leader may start
        // matching.
        if (TeamUIManager.CurTeamTarget != -1 && !TeamUIManager.IsMeLeader)
        {
            Super.HintMainText(Localization.Get("STR_NIDANGQIANBUSHIDUI5127"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        TeamUIManager.TeamEnterHandler(22);
        
    }
    /// <summary>
    /// The label shows the cancel text only when the team target is 22 and TieXueLuJingManager
    /// reports a sign-up; every other case shows the team-match text.
    /// </summary>
    public override void RefreshMatchState()
    {
        if (TeamUIManager.CurTeamTarget == 22)
        {
            if (TieXueLuJingManager.IsSignUp)
            {
                this.m_ZuDuiEnter.Text = Localization.Get("STR_QUXIAOPIPEI1006");
            }
            else
            {
                this.m_ZuDuiEnter.Text = Localization.Get("STR_ZUDUIPIPEI29");
            }
        }
        else
        {
            this.m_ZuDuiEnter.Text = Localization.Get("STR_ZUDUIPIPEI29");
        }
    }
    /// <summary>
    /// Not in game, or a forbidden feature 302, returns silently. When checkInTeam is true, a team
    /// match in progress or membership in a team blocks the request with a hint. Otherwise isJoin
    /// is sent as is.
    /// </summary>
    protected override void JoinHandle(bool isJoin, bool checkInTeam = true)
    {
        if (!AldaRix.GameEngine.Logic.Global.Data.PlayGame)
        {
            return;
        }
        if (AldaRix.GameEngine.Logic.Global.IsForbidFun(302))
        {
            return;
        }
        if (checkInTeam && this.m_ZuDuiEnter != null && this.m_ZuDuiEnter.Text == Localization.Get("STR_QUXIAOPIPEI1006"))
        {
            Super.HintMainText(Localization.Get("STR_ZHENGZAIZUDUIPIPEI5059"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        if (checkInTeam && TeamManager.IsInTeam(AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID))
        {
            Super.HintMainText(Localization.Get("STR_ZHENGZAIZUDUIZHONGWU5060"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        TieXueLuJingManager.RequestJoin(isJoin);
    }
    public override void OnBtnStoreClick(GameObject obj)
    {
        // The store is opened before this window closes; if it is open, it is switched to store
        // 800.
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_BaseStore, true, true, true, true);
        this.Close();
        GameStoreBaseUILogic storeUI = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_BaseStore) as GameStoreBaseUILogic;
        if (storeUI != null && storeUI.isOpen())
        {
            storeUI.SetStore(800);
        }
        // When the store closes, this window is opened again.
        TMUITool.SetUICloseCallBack(E_UIWindows_Type.E_UIWindow_BaseStore, new Action(() =>
        {
            TMUITool.UI(E_UIWindows_Type.E_UIWindows_TieXueLuJing, true, true, true, true);
            return;
        }));
    }
    /// <summary>
    /// Returns the first row in enumeration order whose ActivityTeam is 1009 and whose level range
    /// holds lv, or null if none does. Rows that are not ActivityAllVO are skipped. A MaxLevel of
    /// -1 means no upper bound, so lv 80 matches a row with MinLevel 70 and MaxLevel -1.
    /// </summary>
    public static ActivityAllVO GetXmlDataByLv(int lv)
    {
        var enumerator = ActivityAllVO.GetEnumrator();
        while (enumerator.MoveNext())
        {
            var vo = enumerator.Current.Value as ActivityAllVO;
            if (vo == null) continue;
            if (vo.ActivityTeam != 1009) continue;
            int _min = vo.MinLevel;
            int _max = vo.MaxLevel;
            _max = _max != -1 ? _max : int.MaxValue;
            if (lv >= _min && lv <= _max) return vo;
        }
        return null;
    }
}
