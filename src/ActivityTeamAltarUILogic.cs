/*
 * Window for the team altar activity, reusing the behaviour of ActivityKaLiMaTempleUILogic. It
 * picks the ActivityAllVO row for the team altar whose level range contains the player's level. It
 * fills four info lines and the base info from that row, and it always uses the TeamAltar team
 * target. The enter button text follows the team auto-match state.
 */
using UnityEngine;
using System.Collections.Generic;
using Server.Data;
using Server;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;

public class ActivityTeamAltarUILogic : ActivityKaLiMaTempleUILogic
{
    public ActivityTeamAltarUILogic()
        : base()
    { }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindow_ActivityTeamAltar;
    }

    protected override void OnBtnCloseClick(GameObject go)
    {
        // Closes through TMUITool under this window's own type instead of only setting the base
        // close flag.
        TMUITool.UI(E_UIWindows_Type.E_UIWindow_ActivityTeamAltar, false, false, true, true);
    }

    protected override void InitData()
    {
        // The first row whose MinLevel..MaxLevel range includes the role level wins. With ranges
        // 1-50 and 51-100, level 60 picks the second row.
        m_VODatas = GetVoData(ActivityTeamType.TeamAltar);
        isShowLevelBtn = false;
        for (int i = 0; i < m_VODatas.Count; i++)
        {
            if (Global.Data.roleData.Level >= m_VODatas[i].MinLevel && Global.Data.roleData.Level <= m_VODatas[i].MaxLevel)
            {
                m_CurVO = m_VODatas[i];
                break;
            }
        }

        // With no matching row, an error is logged and nothing is filled or refreshed.
        if (m_CurVO == null)
        {
            Debug.LogError("ActivityAll.xml不存在等级为" + Global.Data.roleData.Level + "的狼魂副本");
            return;
        }
        Dictionary<int, string> infoStrList = new Dictionary<int, string>();
        infoStrList.Add(0, string.Format(Localization.Get("STR_JINRUDENGJI288"), Global.SetLevel(m_CurVO.MinLevel, true, true), Global.SetLevel(m_CurVO.MaxLevel, true, true)));
        infoStrList.Add(1, Localization.Get("STR_HUODONGSHIJIAN5260") + m_CurVO.HuoDongTime);
        infoStrList.Add(2, string.Format(Localization.Get("STR_HUODONGRENSHU5211"), m_CurVO.HuoDongNum));
        // The used-entry count is written as 0 here, against the row's ActivityTime.
        infoStrList.Add(3, string.Format(Localization.Get("STR_JINRUCISHU5213"), 0, m_CurVO.ActivityTime));
        SetInfoData(infoStrList);
        SetBaseInfo(m_CurVO);
        RefreshTimes();
        RefreshData();
    }

    protected override void UpdateCopyType(int idx)
    {
        // Every index, 0 or any other, selects TeamAltar as the copy type.
        switch (idx)
        {
            case 0:
                curSelectCopyType = TeamUIManager.TeamTargetType.TeamAltar;
                break;
            default:
                curSelectCopyType = TeamUIManager.TeamTargetType.TeamAltar;
                break;
        }
    }

    public override void RefreshMatchState()
    {
        // The text only follows the match state when the current team target is 40; otherwise it
        // always shows the auto-match text.
        if (TeamUIManager.CurTeamTarget == 40)
        {
            // States other than NotMatch and Matching leave the button text unchanged.
            switch (TeamUIManager.MatchState)
            {
                case TeamUIManager.NewTeamAutoMatchState.NotMatch:
                    m_BtnEnter.Text = Localization.Get("STR_ZIDONGPIPEI34");
                    break;
                case TeamUIManager.NewTeamAutoMatchState.Matching:
                    m_BtnEnter.Text = Localization.Get("STR_QUXIAOPIPEI1006");
                    break;
            }
        }
        else
        {
            m_BtnEnter.Text = Localization.Get("STR_ZIDONGPIPEI34");
        }
    }
}
