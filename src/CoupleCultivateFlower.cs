/*
 * Fills an activity info panel from the first ActivityAllVO of the CouoleCultivateFlower activity
 * type and wires its two team buttons. OnUILoadFinish caches the VO and its parsed open times,
 * binds the buttons, then calls SetActivityCondition to write the info lines, rewards and texts.
 * The team-enter button walks a chain of checks: function 389 not forbidden, feature open,
 * Global.isKuaFuMap false, town scene, marriage type above 0, in a team, leader, exactly two
 * members, the other one the spouse, and nobody offline. If all pass, it retargets the team to 70
 * when needed and confirms entry; without a team it offers to create one. The other button creates
 * a team with target 70 when there is none.
 */
using System.Collections.Generic;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Data;

/// <summary>
/// 配于花会
/// </summary>
public class CoupleCultivateFlower : ActivityShowUIBaseLogic
{
    #region const
    private const string n_TeamBtn = "TeamEnter";
    private const string n_GoToTeam = "SingleEnter";

    #endregion
    #region 变量

    /// <summary>
    /// The first ActivityAllVO returned for this activity type. It is loaded once in OnUILoadFinish
    /// and reused on later loads.
    /// </summary>
    private ActivityAllVO m_CoupleCultivateFlowerVo = null;
    /// <summary>
    /// Open times parsed from the VO's OpenTime, built once and only when the VO exists.
    /// </summary>
    private List<KeyValuePair<int, int>> m_BeginTimeList = null;
    private bool CanEnter = false;
    float m_TimeDelta = 0;
    private bool CrossDay = false;
    private bool m_CountTime = false;
    private TMButton m_TeamEnter = null;
    private TMButton m_GoToTeam = null;
    #endregion
    #region 重载方法
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()        //窗体类型
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_CultivateFlowers;
    }
    public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()       //窗体层级
    {
        return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }
    public override string GetPrefabPath()
    {
        return UIConst.UI_PeiYuHuaHuiPath;
    }
    public override void Open()
    {
        base.Open();
    }
    public override void Close()
    {
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }
    /// <summary>
    /// UI加载完成后调用
    /// </summary>
    /// <param name="bSuccess"></param>
    protected override void OnUILoadFinish(bool bSuccess)
    {
        // The VO lookup is skipped once a value is cached. With no data the field stays null, and
        // SetActivityCondition returns without filling the panel.
        if (m_CoupleCultivateFlowerVo == null)
        {
            ListView<ActivityAllVO> tData = GetVoData(ActivityTeamType.CouoleCultivateFlower);

            if (tData != null && tData.Count > 0)
            {
                m_CoupleCultivateFlowerVo = tData[0];
            }
        }
        if (m_BeginTimeList == null && m_CoupleCultivateFlowerVo != null)
        {

            m_BeginTimeList = UIHelper.ParserTimeListString(m_CoupleCultivateFlowerVo.OpenTime);

        }
        // The buttons are looked up on every load and bound only if found.
        m_TeamEnter = GetTMButton(n_TeamBtn);
        m_GoToTeam = GetTMButton(n_GoToTeam);
        if (m_TeamEnter != null)
        {
            m_TeamEnter.MouseLeftButtonUp = TeamEnterOnClick;
        }
        if (m_GoToTeam != null)
        {
            m_GoToTeam.MouseLeftButtonUp = GoToTeamOnClick;
        }

        SetActivityCondition();
    }
    /// <summary>
    /// 点击一键组队按钮
    /// </summary>
    /// <param name="go"></param>
    private void TeamEnterOnClick(GameObject go)
    {
        // Each failed check shows a hint and stops: function 389 forbidden, the feature not yet
        // open, Global.isKuaFuMap() true, or a scene class other than TownArea.
        if (Global.IsForbidFun(389, false))
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.CoupleCultivateFlower) == false)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        if (Global.isKuaFuMap() == true)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        if (Global.GetMapSceneUIClass() != AldaRix.GameFramework.Logic.SceneUIClasses.TownArea)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUNENG5276"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        // Team target 70 is sent with every create or modify request here; num stays 0 throughout
        // this method.
        int teamTrarget = 70;
        int num = 0;
        // A byMarrytype above 0 is required; otherwise the final hint is shown.
        if (MarrySystemUIManager.mMarriageData != null && MarrySystemUIManager.mMarriageData.byMarrytype > 0)
        {
            if (TeamUIManager.HasTeam == true)
            {
                if (TeamUIManager.IsMeLeader == true)
                {
                    int iCount = Global.Data.CurrentCopyTeamData.TeamRoles.Count;
                    // Only a team of exactly two can enter. A lone member and a team of more than
                    // two each get their own hint.
                    if (iCount == 2)
                    {
                        bool isSpouse = false;
                        if (MarrySystemUIManager.mOtherMarriageData != null
                            && MarrySystemUIManager.mOtherMarriageData.myMarriageData != null)
                        {
                            // Looks for a member other than the local role whose id equals
                            // nSpouseID. The scan only runs when mOtherMarriageData and its
                            // myMarriageData are loaded; otherwise isSpouse stays false and the
                            // hint below is shown.
                            for (int i = 0; i < iCount; i++)
                            {
                                int roleId = Global.Data.CurrentCopyTeamData.TeamRoles[i].RoleID;
                                if (roleId != Global.Data.roleData.RoleID &&
                                    roleId == MarrySystemUIManager.mMarriageData.nSpouseID)
                                {
                                    isSpouse = true;
                                }
                            }
                        }
                        if (isSpouse == false)
                        {
                            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_NINHEDUIYOUBUSHI331"), 0, MainHintLogic.HintIconType.Goods);
                            return;
                        }

                        CopyTeamData data = Global.Data.CurrentCopyTeamData;
                        int j = 0;
                        // Any offline member blocks entry, and this is checked before the team is
                        // changed.
                        for (j = 0; j < data.TeamRoles.Count; j++)
                        {
                            var role = data.TeamRoles[j];
                            if (role.OnlineState == (byte)RoleOnlineState.Offline)
                            {
                                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DUIYOUYILIXIANWU330"), 0,
                                    MainHintLogic.HintIconType.Goods);
                                return;
                            }
                        }

                        // The target is changed only when it differs from the current one. With
                        // num at 0 the else branch is taken, which keeps the team's current
                        // MinLevel and MaxLvl.
                        if (teamTrarget != TeamUIManager.CurTeamTarget)
                        {
                            if (num > 0)
                            {
                                FuBenVO fubenVO = ConfigVO<FuBenVO>.Instance.GetData(num);
                                if (fubenVO != null)
                                {
                                    TeamUIManager.RequestModifyTeam(fubenVO.MinLevel, fubenVO.MaxLevel, teamTrarget, num);
                                }
                                else
                                {
                                    TeamUIManager.RequestModifyTeam(Global.Data.CurrentCopyTeamData.MinLevel,
                                        Global.Data.CurrentCopyTeamData.MaxLvl, teamTrarget, num);
                                }
                            }
                            else
                            {
                                TeamUIManager.RequestModifyTeam(Global.Data.CurrentCopyTeamData.MinLevel,
                                    Global.Data.CurrentCopyTeamData.MaxLvl, teamTrarget);
                            }
                        }
                        // Confirms entry after any retarget request; both requests are sent in
                        // order in the same click.
                        TeamUIManager.RequestConfirmEnter(TeamUIManager.NewTeamConfirmEnter.Yes, num);
                    }
                    else if (iCount == 1)
                    {
                        AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DUIWUNEIZHIYOUYI332"), 0, MainHintLogic.HintIconType.Goods);
                        return;
                    }
                    else if (iCount > 2)
                    {
                        AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DUIWURENSHUGUODUO333"), 0, MainHintLogic.HintIconType.Goods);
                        return;
                    }
                }
                else
                {
                    // Non-leaders get a hint, so only the leader's click can drive these requests.
                    AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_ZHIYOUDUICHANGKEYI6841"), 0, MainHintLogic.HintIconType.Goods);
                    return;
                }
            }
            else
            {
                // Without a team a confirmation box is shown. Only on confirm is a new team
                // created, with level bounds -1, -1 and target 70.
                TMUITool.MessageBox(
                    Localization.Get("STR_NINDANGQIANMEIYOUDUI6842"),
                    (o) =>
                    {
                        TeamUIManager.RequestCreateTeam(-1, -1, teamTrarget, num);
                    });
            }
        }
        else
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_MEIYOUJIEHUNBUNENG336"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }

    }

    /// <summary>
    /// 点击前往组队按钮
    /// </summary>
    /// <param name="go"></param>
    private void GoToTeamOnClick(GameObject go)
    {
        // Creates a team with level bounds -1, -1, target 70 and fuben id 0, or shows a hint when
        // a team already exists.
        if (TeamUIManager.HasTeam == false)
        {
            int teamTarget = 70;
            int fubenId = 0;
            TeamUIManager.RequestCreateTeam(-1, -1, teamTarget, fubenId);
        }
        else
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_NIYIJINGZAIDUIWU337"), 0,
                    MainHintLogic.HintIconType.Goods);
        }

    }
    /// <summary>
    /// Builds four info lines keyed 0 to 3: level range, activity time, head count and completion
    /// count. The completion count uses FuBenData.EnterNum for HuoDongMap (0 when there is none)
    /// against ActivityTime; EnterNum 1 and ActivityTime 3, for example, fill the format with 1 and
    /// 3. It then sets the rewards, texts, team button label and blurred background.
    /// </summary>
    public void SetActivityCondition()
    {
        if (m_CoupleCultivateFlowerVo == null)
            return;
        Dictionary<int, string> tInfoData = new Dictionary<int, string>();
        tInfoData.Add(0, string.Format(Localization.Get("STR_JINRUDENGJI290"), Global.SetLevel(m_CoupleCultivateFlowerVo.MinLevel, true), Global.SetLevel(m_CoupleCultivateFlowerVo.MaxLevel, true)));
        tInfoData.Add(1, string.Format(Localization.Get("STR_HUODONGSHIJIAN5210"), m_CoupleCultivateFlowerVo.HuoDongTime));
        tInfoData.Add(2, string.Format(Localization.Get("STR_HUODONGRENSHU5211"), m_CoupleCultivateFlowerVo.HuoDongNum));
        FuBenData fuben = Global.GetFuBenData(m_CoupleCultivateFlowerVo.HuoDongMap);
        tInfoData.Add(3, string.Format(Localization.Get("STR_WANCHENGCISHU338"), fuben == null ? 0 : fuben.EnterNum, m_CoupleCultivateFlowerVo.ActivityTime));
        SetRewardGoods(m_CoupleCultivateFlowerVo.AwardGoods,false);
        m_DescLb.text = m_CoupleCultivateFlowerVo.HuoDongDes;
        m_TitleLb.text = m_CoupleCultivateFlowerVo.ActivityName;
        m_NameLb.text = m_CoupleCultivateFlowerVo.HuoDongName;
        m_GoToTeam.Text = Localization.Get("STR_QIANWANGZUDUI339");
        SetInfoData(tInfoData);
        SetBaseInfo(m_CoupleCultivateFlowerVo);
        ShowBlur();
    }
    /// <summary>
    /// Runs the base close handling, then this class's Close, which also stops the panel's
    /// coroutines.
    /// </summary>
    protected override void OnBtnCloseClick(GameObject go)
    {
        base.OnBtnCloseClick(go);
        Close();
    }
    /// <summary>
    /// Repeats TeamEnterOnClick's forbid, feature-open and Global.isKuaFuMap checks. Here the
    /// forbid case returns without a hint, and the not-open case uses a different hint key.
    /// </summary>
    protected override void OnBtnEnterClick(GameObject go)
    {
        if (Global.IsForbidFun(389, false))
        {
            return;
        }
        if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.CoupleCultivateFlower) == false)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_HUODONGWEIKAIQI6786"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
        if (Global.isKuaFuMap() == true)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"), 0, MainHintLogic.HintIconType.Goods);
            return;
        }
    }

    #endregion
}
