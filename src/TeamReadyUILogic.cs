/*
 * Runs the dialog in which team members confirm entering the team's target, with a countdown bar.
 * On load, InitData fills the member rows from the current team with the leader first, sets every
 * row to NoReady and picks the leader or member button group. Each SetData call then applies a
 * confirm-state update, marking rows Ready, NoReady or Refuse. Update ticks the countdown once per
 * second through UpdateOneSec and runs the two-second close that starts when anyone refuses. The
 * buttons send yes or no to TeamUIManager, with targets 4 and 5 going through a consume-goods
 * dialog first.
 */
using System;
using System.Collections.Generic;
using Server.Data;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using UnityEngine;

/// <summary>
/// 新的队伍准备界面
/// </summary>
public class TeamReadyUILogic : SelroRel
{
    #region 节点

    protected const string n_CloseBtn = "CloseBtn";
    protected const string n_YesBtn = "YesBtn";
    protected const string n_NoBtn = "NoBtn";
    protected const string n_TitleLb = "TitleLb";
    protected const string n_TimeLb = "TimeLb";
    protected const string n_mask = "mask";
    protected const string n_LeaderGo = "LeaderGo";
    protected const string n_MemberGo = "MemberGo";
    protected const string n_Slider = "Slider";
    protected const string n_GridObj = "GridObj";
    #endregion

    #region 变量
    protected TMButton m_CloseBtn;
    protected TMButton m_YesBtn;
    protected TMButton m_NoBtn;
    protected UILabel m_TitleLb;
    protected UILabel m_TimeLb;
    protected GameObject m_mask;
    protected GameObject m_LeaderGo;
    protected GameObject m_MemberGo;
    protected UISlider m_Slider;
    protected UIGrid m_GridObj;

    /// <summary>
    /// Holds the latest confirm state from SetData. It is null until the first call, and
    /// UpdateOneSec does nothing while it is null.
    /// </summary>
    private NewTeamMemberConfirmState m_ConfirmData;

    protected float m_TimeDelta = 0;
    /// <summary>
    /// Set by SetData, so the countdown starts only after the first update arrives.
    /// </summary>
    protected bool m_CountTime = false;

    private List<TeamReadyRoleItem> m_ItemUIs = new List<TeamReadyRoleItem>();

    //自动关闭 延迟
    public const float DELAY_TO_CLOSE_TIME = 2f;
    //自动关闭
    private bool delayToCloseFlag = false;
    //延迟关闭计时
    private float delayTimeToClose = 0f;

    #endregion
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_TeamNewReady;
    }
    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }
    // 界面打开调用
    public override void Open()
    {
        //如果界面打开则刷新一次界面
        if (isOpen())
        {
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_TEAM_READY_PATH);//方便查看UI绘制层级  
        OpenForm();
    }

    public override void Close()
    {
        // Clearing the flag keeps Update from calling Close again on the following frames.
        delayToCloseFlag = false;
        if (aTmUIPanel != null)
        {
            aTmUIPanel.StopAllCoroutines();
        }

        base.Close();
    }
    // UI预设体加载成功后调用
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_CloseBtn = GetTMButton(n_CloseBtn);
        m_YesBtn = GetTMButton(n_YesBtn);
        m_NoBtn = GetTMButton(n_NoBtn);
        m_TitleLb = GetLabel(n_TitleLb);
        m_TimeLb = GetLabel(n_TimeLb);
        m_mask = GetGameObject(n_mask);
        m_LeaderGo = GetGameObject(n_LeaderGo);
        m_MemberGo = GetGameObject(n_MemberGo);
        m_Slider = GetSlider(n_Slider);
        m_GridObj = GetGrid(n_GridObj);

        for (int i = 0; i < m_GridObj.transform.childCount; i++)
        {
            GameObject item = m_GridObj.transform.GetChild(i).gameObject;
            m_ItemUIs.Add(item.GetComponent<TeamReadyRoleItem>());
        }
    }

    // UI预设体加载成功,并且InitializeComponent成功后调用
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_CloseBtn.MouseLeftButtonUp = OnCloseBtnClick;
        m_YesBtn.MouseLeftButtonUp = OnYesBtnClick;
        m_NoBtn.MouseLeftButtonUp = OnNoBtnClick;

        InitData();
    }
    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (m_CountTime)
        {
            // At most one tick fires per frame, and the excess is kept: an accumulated 1.02 fires
            // a tick and leaves 0.02.
            m_TimeDelta += deltaTime;
            if (m_TimeDelta > 1)
            {
                UpdateOneSec();
                m_TimeDelta--;
            }
        }

        if (delayToCloseFlag)
        {
            // Counts DELAY_TO_CLOSE_TIME down by deltaTime and then closes.
            if (delayTimeToClose > 0)
            {
                delayTimeToClose -= deltaTime;
            }
            else
            {
                Close();
            }
        }
    }
    private void UpdateOneSec()
    {
        if (m_ConfirmData == null)
            return;
        // Both time differences are divided by 1000 with truncation. For example, 30000 total and
        // 12500 left give 30 and 12, so the label shows 12 and the slider 0.4.
        long leftTime = (m_ConfirmData.ConfirmEndTime - Global.GetCorrectLocalTime()) / 1000;
        long totalTime = (m_ConfirmData.ConfirmEndTime - m_ConfirmData.ConfirmStartTime) / 1000;
        if (leftTime < 0)
        {
            Close();
        }
        else
        {
            m_TimeLb.text = UIHelper.FormatSecs(leftTime, "-");
            m_Slider.value = (float)leftTime / (float)totalTime;
        }
    }
    /// <summary>
    /// 数据初始化
    /// </summary>
    private void InitData()
    {
        //初始化进度条
        m_Slider.value = 1;

        // 界面刷新
        m_ItemUIs.ForEach(e => { e.gameObject.SetActive(false); });
        // The leader goes to slot 0. Roles listed before the leader shift up one slot, and roles
        // after it keep index i; for example, roles [A, L, B] with leader L fill slots 1, 0 and 2.
        bool isFirst = false;
        for (int i = 0; i < Global.Data.CurrentCopyTeamData.TeamRoles.Count; i++)
        {
            if (Global.Data.CurrentCopyTeamData.TeamRoles[i].RoleID == Global.Data.CurrentCopyTeamData.LeaderRoleID) // 队长放第一位
            {
                m_ItemUIs[0].SetData(Global.Data.CurrentCopyTeamData.TeamRoles[i]);
                isFirst = true;
            }
            else if (!isFirst)
            {
                m_ItemUIs[i + 1].SetData(Global.Data.CurrentCopyTeamData.TeamRoles[i]);
            }
            else
            {
                m_ItemUIs[i].SetData(Global.Data.CurrentCopyTeamData.TeamRoles[i]);
            }

            // Slots 0 to count-1 are shown; the remaining slots stay hidden from the pass above.
            m_ItemUIs[i].gameObject.SetActive(true);
            m_ItemUIs[i].SetReadyState(TeamReadyRoleItem.TeamRoleReadyState.NoReady);
        }

        if (TeamUIManager.IsMeLeader)
        {
            m_LeaderGo.SetActive(true);
            m_MemberGo.SetActive(false);
        }
        else
        {
            m_LeaderGo.SetActive(false);
            m_MemberGo.SetActive(true);
        }

        TeamTargetListVO vo = TeamTargetListVO.GetDataByType(Global.Data.CurrentCopyTeamData.TeamTargetType);
        if (vo != null)
        {
            // 名称
            string name = vo.NameStr;

            // A name containing '-' is shown alone. Other names get the team's level range, with
            // each level colored by whether it is 400 or higher, using NGUI color tags.
            if (name.Contains("-"))
            {//跨服副本

                m_TitleLb.text = "[8DACC8]" + name + "[-]";
            }
            else
            {
                m_TitleLb.text = string.Format("[8dacc8]{0}[-]  {1}[-]-{2}[-]", name,
               Global.Data.CurrentCopyTeamData.MinLevel >= 400 ? "[ffffff]" + Global.SetLevel(Global.Data.CurrentCopyTeamData.MinLevel, true, true) : "[8dacc8]" + Global.SetLevel(Global.Data.CurrentCopyTeamData.MinLevel, true, true),
               Global.Data.CurrentCopyTeamData.MaxLvl >= 400 ? "[ffffff]" + Global.SetLevel(Global.Data.CurrentCopyTeamData.MaxLvl, true, true) : "[8dacc8]" + Global.SetLevel(Global.Data.CurrentCopyTeamData.MaxLvl, true, true));
            }
        }


    }
    public void SetData(NewTeamMemberConfirmState data)
    {
        // The countdown flag is set even for null data, which then closes the window.
        m_ConfirmData = data;
        m_CountTime = true;


        if (data == null)
        {
            Close();
            return;
        }

        // 有人不同意
        if (data.DeniedRoles != null && data.DeniedRoles.Count > 0)
        {
            // The flag makes the refusal handling run only once, so later updates neither restart
            // the close delay nor redraw the rows. All further handling is skipped while anyone
            // has refused.
            if (!delayToCloseFlag)
            {
                // 检测是否已经拒绝过了，拒绝过的话就自动关闭
                StartDelayToClose();

                // 界面刷新
                m_MemberGo.SetActive(false);
                // Rows whose member appears in DeniedRoles are marked Refuse; FindAll returns an
                // empty list rather than null when none match.
                List<TeamReadyRoleItem> list = m_ItemUIs.FindAll(item => item.Data != null && data.DeniedRoles.ContainsKey(item.Data.RoleID));
                if (list != null)
                    list.ForEach(e => { e.SetReadyState(TeamReadyRoleItem.TeamRoleReadyState.Refuse); });
            }
            return;
        }

        // 时间问题
        if (Global.GetCorrectLocalTime() > data.ConfirmEndTime)
        {
            Super.HintMainText(Localization.Get("STR_QINGQIUJINRUFUBEN6814"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
            Close();
            return;
        }

        // 已经同意进入的人
        for (int i = 0; i < m_ItemUIs.Count; i++)
        {
            // Only rows that are shown and hold a member are updated, and ConfirmRoles decides
            // between Ready and NoReady.
            if (m_ItemUIs[i].Data == null || !m_ItemUIs[i].gameObject.activeSelf)
                continue;
            if (data.ConfirmRoles.ContainsKey(m_ItemUIs[i].Data.RoleID)) // 已准备
            {
                m_ItemUIs[i].SetReadyState(TeamReadyRoleItem.TeamRoleReadyState.Ready);
            }
            else
            {
                m_ItemUIs[i].SetReadyState(TeamReadyRoleItem.TeamRoleReadyState.NoReady);
            }
        }
        // Once the local player has confirmed, a member's view switches to the node group shown to
        // the leader.
        if (data.ConfirmRoles.ContainsKey(Global.Data.roleData.RoleID))
        {
            m_LeaderGo.SetActive(true);
            m_MemberGo.SetActive(false);
        }
        // Refreshes the countdown at once instead of waiting for the next one-second tick.
        UpdateOneSec();
    }

    #region 自动关闭处理函数

    /// <summary>
    /// 开始延迟关闭
    /// </summary>
    private void StartDelayToClose()
    {
        delayToCloseFlag = true;
        delayTimeToClose = DELAY_TO_CLOSE_TIME;
    }
    #endregion

    #region 按钮相应
    private void OnCloseBtnClick(GameObject go)
    {
        Close();
    }

    private void OnYesBtnClick(GameObject go)
    {
        // 是否需要消耗物品
        if (TeamUIManager.CurTeamTarget == 4 || TeamUIManager.CurTeamTarget == 5)
        {
            // Target 4 maps to XingZuoZhuLi and target 5 to PeaceExploit for the consume-goods
            // dialog.
            ActivityTeamType teamType = (ActivityTeamType)(TeamUIManager.CurTeamTarget == 4 ? (int)ActivityTeamType.XingZuoZhuLi : (int)ActivityTeamType.PeaceExploit);

            TeamUIManager.ShowConsumeGoodDialog(teamType, (activityAllVo, actionEvent) =>
            {
                // Codes 1 and 3 confirm entry and codes 2 and 4 decline it; any other code sends
                // nothing.
                switch (actionEvent)
                {
                    case 1://绑定消耗继续参加
                        TeamUIManager.RequestConfirmEnter(TeamUIManager.NewTeamConfirmEnter.Yes);
                        break;
                    case 2://绑定消耗取消参加
                        TeamUIManager.RequestConfirmEnter(TeamUIManager.NewTeamConfirmEnter.No);
                        break;
                    case 3://道具消耗继续参加
                        TeamUIManager.RequestConfirmEnter(TeamUIManager.NewTeamConfirmEnter.Yes);
                        break;
                    case 4://道具消耗取消参加
                        TeamUIManager.RequestConfirmEnter(TeamUIManager.NewTeamConfirmEnter.No);
                        break;
                }
            });
        }
        else
        {
            TeamUIManager.RequestConfirmEnter(TeamUIManager.NewTeamConfirmEnter.Yes);
        }
    }

    private void OnNoBtnClick(GameObject go)
    {
        // The window is not closed here. It closes through the close button, a later SetData
        // update or the countdown.
        TeamUIManager.RequestConfirmEnter(TeamUIManager.NewTeamConfirmEnter.No);
    }
    #endregion
}
