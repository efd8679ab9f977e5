/*
 * Runs the DragonBattle activity window on top of its ActivityBingHuoUILogic base. InitData picks
 * the activity config entry for the player's level and fills in the open days, the times
 * parameter, the start times and the match state. RequestData asks DragonBattleManager for server
 * info. RefreshMatchState sets the team-match button's label from the team target and
 * DragonBattleManager.IsSignUp, and the button handlers read that label as state, so both must use
 * the same localized cancel text.
 */
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;
using Share.Protocol;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DragonBattleUILogic : ActivityBingHuoUILogic
{
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_DragonBattle;
    }

    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    /// <summary>
    /// After base initialization, the DragonBattle activity tip is turned off.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        base.InitializeComponent(bSuccess);
        AldaRix.GameEngine.Logic.ActivityTipManager.SetActivityTipItemActive(
            AldaRix.GameFramework.Logic.ActivityTipTypes.DragonBattle, false);
    }

    protected override void InitData()
    {
        PrepareTime = 0;

        //根据等级查找Xml活动数据
        m_CurVO = GetXmlDataByLv(AldaRix.GameEngine.Logic.Global.Data.roleData.Level);
        // Without a config entry for the level, the method stops here, before the open days,
        // times, labels and count are set.
        if (m_CurVO == null) return;

        Dictionary<int, string> InfoData = new Dictionary<int, string>();

        string openDateStr0 = m_CurVO.ActivityDate;
        if (string.IsNullOrEmpty(openDateStr0))
        {
            openDate = new int[0];
        }
        else
        {
            // Each weekday number 1–7 adds its localized name after the weekly prefix. Names are
            // joined by '、', with the open suffix after the last; values outside 1–7 add only the
            // separator or suffix. For example, "1,3" gives prefix, day 1, '、', day 3, suffix. An
            // empty ActivityDate leaves openDateStr unchanged.
            openDate = AldaRix.GameEngine.Common.ConvertExt.String2IntArray(openDateStr0, ',');
            this.openDateStr = Localization.Get("STR_MEIZHOU5056");             //每周

            if (openDate != null)
            {
                for (int i = 0; i < openDate.Length; i++)
                {
                    if (openDate[i] == 1)
                    {
                        openDateStr += Localization.Get("STR_YI1988");
                    }
                    else if (openDate[i] == 2)
                    {
                        openDateStr += Localization.Get("STR_ER1989");
                    }
                    else if (openDate[i] == 3)
                    {
                        openDateStr += Localization.Get("STR_SAN1990");
                    }
                    else if (openDate[i] == 4)
                    {
                        openDateStr += Localization.Get("STR_SI1991");
                    }
                    else if (openDate[i] == 5)
                    {
                        openDateStr += Localization.Get("STR_WU1992");
                    }
                    else if (openDate[i] == 6)
                    {
                        openDateStr += Localization.Get("STR_LIU1993");
                    }
                    else if (openDate[i] == 7)
                    {
                        openDateStr += Localization.Get("STR_QI2665");
                    }

                    if (i == openDate.Length - 1)
                        openDateStr += Localization.Get("STR_KAIQI7");
                    else
                        openDateStr += "、";
                }
            }
        }

        SetInfoData(InfoData);

        // The maximum count comes from the system parameter IronBloodTimes.
        mMaxTimes = System.Convert.ToInt32(ConfigSystemParam.GetSystemParamByName("IronBloodTimes"));
        ConfigSomething.LoadActivityTipCfg();
        //开始时间参数
        beginTimeList = UIHelper.ParserTimeListString(m_CurVO.OpenTime);

        m_ZuDuiEnter.gameObject.SetActive(true);
        m_BtnEnter.Text = Localization.Get("STR_DANRENPIPEI366");

        RefreshMatchState();
        SetBaseInfo(m_CurVO, true);
        StartCount(true);
    }

    //请求数据，由ShowUILogic的基类调用
    public override void RequestData()
    {
        DragonBattleManager.RequestServerInfo();
    }

    protected override void OnBtnCloseClick(GameObject go)
    {
        IsOnClose = true;
        TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_DragonBattle, false, false, true, true);
    }

    protected override void OnBtnZuDuiClick(GameObject obj)
    {
        // Checks run in order and each stops the click. Forbidden function 303 returns silently. A
        // hint is shown instead for a cross-server map, for a non-common scene unless
        // normalmapteamlimit is 1, for the entry limit, and for a visible cancel button during
        // single matching.
        if (AldaRix.GameEngine.Logic.Global.IsForbidFun(303)) return;

        if (AldaRix.GameEngine.Logic.Global.isKuaFuMap(-1, true))
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

        //未开启匹配队伍人数限制
        if (AldaRix.GameEngine.Logic.Global.GetMapSceneUIClass(-1) != AldaRix.GameFramework.Logic.SceneUIClasses.Common)
        {
            if (ConfigSystemParam.GetSystemParamIntByName("normalmapteamlimit") != 1)
            {
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_FEIYEWAIDITUBU280"));
                return;
            }
        }

        if (curEnterTime >= maxEnterTime)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HUODONGCISHUDADAO5057"));
            return;
        }

        if (m_BtnCancel != null &&
            m_BtnCancel.gameObject.activeInHierarchy)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHENGCHUYUDANRENPI5058"));
            return;
        }

        // The cancel label means a team match is running. Auto-matching is stopped and a withdraw
        // is sent with the team checks off, because JoinHandle's label check would otherwise
        // reject this very state. Any other label enters team matching with target 23.
        if (m_ZuDuiEnter != null && m_ZuDuiEnter.Text == Localization.Get("STR_QUXIAOPIPEI1006"))
        {
            TeamUIManager.RequestAutoMatchRole(TeamUIManager.CurTeamTarget, TeamUIManager.NewTeamAutoMatchState.NotMatch);
            JoinHandle(false, false);
        }
        else
        {
            TeamUIManager.TeamEnterHandler(23);
        }

    }

    //更改活动开启选项的状态
    public override void RefreshMatchState()
    {
        // The cancel label shows only when the team target is 23 and the player is signed up;
        // every other case shows the team-match label.
        if (TeamUIManager.CurTeamTarget == 23)
        {
            if (DragonBattleManager.IsSignUp)
            {
                m_ZuDuiEnter.Text = Localization.Get("STR_QUXIAOPIPEI1006");
            }
            else
            {
                m_ZuDuiEnter.Text = Localization.Get("STR_ZUDUIPIPEI29");
            }
        }
        else
        {
            m_ZuDuiEnter.Text = Localization.Get("STR_ZUDUIPIPEI29");
        }
    }

    protected override void JoinHandle(bool isJoin, bool checkInTeam = true)
    {
        // Returns silently when not playing or when function 303 is forbidden. With checkInTeam
        // true, a running team match or team membership blocks the request with a hint. The count
        // limit applies both when joining and when withdrawing.
        if (!AldaRix.GameEngine.Logic.Global.Data.PlayGame) return;
        if (AldaRix.GameEngine.Logic.Global.IsForbidFun(303)) return;

        //与当前活动和组队冲突
        if (checkInTeam && m_ZuDuiEnter != null && m_ZuDuiEnter.Text == Localization.Get("STR_QUXIAOPIPEI1006"))
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHENGZAIZUDUIPIPEI5059"));
            return;
        }

        if (curEnterTime >= maxEnterTime)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HUODONGCISHUDADAO5057"));
            return;
        }

        if (checkInTeam && TeamManager.IsInTeam(AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID))
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHENGZAIZUDUIZHONGWU5060"));
            return;
        }

        DragonBattleManager.RequestJoin(isJoin);
    }

    public override void OnBtnStoreClick(GameObject obj)
    {
        // The store is opened before this window closes. SetStore(800) is applied only if the
        // store window is open, and a close callback on the store reopens this window.
        TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_BaseStore, true, true, true, true);
        this.Close();
        AldaRix.GameEngine.GameStoreBaseUILogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_BaseStore) as AldaRix.GameEngine.GameStoreBaseUILogic;
        if (logic != null && logic.isOpen())
        {
            logic.SetStore(800);
        }
       TMUITool.SetUICloseCallBack(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindow_BaseStore, () => {
            TMUITool.UI(AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_DragonBattle, true, true, true, true);
        });
    }


    /// <summary>
    /// 根据人物等级查找活动表
    /// </summary>
    /// <param name="lv"></param>
    /// <returns></returns>
    static public ActivityAllVO GetXmlDataByLv(int lv)
    {
        // Returns the first DragonBattle entry, in enumeration order, whose inclusive
        // MinLevel–MaxLevel range holds lv. A MaxLevel of -1 means no cap, so level 200 fits an
        // entry of 50 to -1. Returns null when none match.
        foreach (var item in ActivityAllVO.GetEnumrator())
        {
            ActivityAllVO xmlPair = item.Value as ActivityAllVO;

            if (xmlPair == null)
                continue;

            if (xmlPair.ActivityTeam != (int)ActivityTeamType.DragonBattle) continue;
            int levelMin = xmlPair.MinLevel;
            int levelMax = xmlPair.MaxLevel;
            levelMax = ((levelMax == -1) ? int.MaxValue : levelMax);
            if (lv >= levelMin && lv <= levelMax)
            {
                return xmlPair;
            }
        }
        return null;
    }
}
