/*
 * Shows the wolf-soul team activity in the temple-style activity window. InitData picks the
 * activity row whose level range holds the player's level, fills four info rows and then refreshes
 * counts and data through the base class. UpdateCopyType turns a difficulty tab index into a team
 * target, and RefreshMatchState sets the enter button text from the team match state.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using UnityEngine;


public class ActivityWolfSoulUILogic : ActivityKaLiMaTempleUILogic
{
    public ActivityWolfSoulUILogic()
    {
    }

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindwos_WolfSoulUILogic;
    }

    /// <summary>  
    /// 点击关闭按钮 
    /// </summary>  
    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);
        // The base handler runs first, then TMUITool closes the window of this type.
        TMUITool.UI(E_UIWindows_Type.E_UIWindwos_WolfSoulUILogic, false, false, true, true);
    }

    protected override void InitData()
    {
        this.m_VODatas = ActivityShowUIBaseLogic.GetVoData(ActivityTeamType.LangHunYaoSai);
        isShowLevelBtn = false;
            int i;
            // The first row whose MinLevel to MaxLevel range holds the player's level is chosen,
            // with both bounds inclusive: for rows 1-49 and 50-99, level 50 picks the second row.
            for (i = 0; i < this.m_VODatas.Count; i++)
            {
                if (Global.Data.roleData.Level >= this.m_VODatas[i].MinLevel && Global.Data.roleData.Level <= this.m_VODatas[i].MaxLevel)
                {
                    this.m_CurVO = this.m_VODatas[i];
                    break;
                }
            }
        // With no matching row nothing below runs, so the info rows, base info and counts stay
        // unfilled.
        if (m_CurVO == null)
        {
            Debug.LogError("ActivityAll.xml不存在等级为" + Global.Data.roleData.Level + "的狼魂副本");
            return;
        }
        Dictionary<int, string> dictionary = new Dictionary<int, string>();
        dictionary.Add(0, string.Format(Localization.Get("STR_JINRUDENGJI288"), Global.SetLevel(this.m_CurVO.MinLevel), Global.SetLevel(this.m_CurVO.MaxLevel)));
        dictionary.Add(1, Localization.Get("STR_HUODONGSHIJIAN5260") + this.m_CurVO.HuoDongTime);
        dictionary.Add(2, string.Format(Localization.Get("STR_HUODONGRENSHU5211"), this.m_CurVO.HuoDongNum));
        // The entry row always shows 0 used entries against ActivityTime.
        dictionary.Add(3, string.Format(Localization.Get("STR_JINRUCISHU5213"), 0, this.m_CurVO.ActivityTime));
        base.SetInfoData(dictionary);
        base.SetBaseInfo(this.m_CurVO, true);
        this.RefreshTimes();
        RefreshData();
    }

    /// <summary>
    /// Indices 0 to 5 map in order to Easy, Normal, Hard, Abyss, Hell and End; any other index,
    /// such as 7 or -1, falls back to WolfSoulNormal.
    /// </summary>
    protected override void UpdateCopyType(int idx)
    {
        switch (idx)
        {
            case 0:
                curSelectCopyType = TeamUIManager.TeamTargetType.WolfSoulEasy;
                break;
            case 1:
                curSelectCopyType = TeamUIManager.TeamTargetType.WolfSoulNormal;
                break;
            case 2:
                curSelectCopyType = TeamUIManager.TeamTargetType.WolfSoulHard;
                break;
            case 3:
                curSelectCopyType = TeamUIManager.TeamTargetType.WolfSoulAbyss;
                break;
            case 4:
                curSelectCopyType = TeamUIManager.TeamTargetType.WolfSoulHell;
                break;
            case 5:
                curSelectCopyType = TeamUIManager.TeamTargetType.WolfSoulEnd;
                break;
            default:
                curSelectCopyType = TeamUIManager.TeamTargetType.WolfSoulNormal;
                break;
        }
    }
    public override void RefreshMatchState()
    {
        // For the six listed target codes the text follows the match state, and a state other than
        // NotMatch or Matching leaves it unchanged; every other target shows the auto-match text.
        if(TeamUIManager.CurTeamTarget == 30 || TeamUIManager.CurTeamTarget == 31 || TeamUIManager.CurTeamTarget == 33 || TeamUIManager.CurTeamTarget == 32 || TeamUIManager.CurTeamTarget == 34 || TeamUIManager.CurTeamTarget == 35)
        {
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
