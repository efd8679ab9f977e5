/*
 * Shows the team invitations the player has received, read from TeamUIManager, and lets the player
 * select one and accept it. Open loads the layout. InitializeComponent then finds the controls,
 * and OnUILoadFinish clears the invite hint, binds the buttons and calls SetData. SetData fills
 * pooled TeamAskRoleItem rows and selects the first one, and clicking a row stores its invitation
 * for the apply button. Every close sends a clear-all for invitations.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;
using AldaRix.GameEngine;

public class TeamAskListUILogic : SelroRel
{
    protected const string n_btnClose = "btnClose";
    protected const string n_BtnApply = "BtnApply";
    protected const string n_RoleItem = "RoleItem";
    protected const string n_NoRequest = "NoRequest";
    protected const string n_HaveRequest = "HaveRequest";
    protected const string n_listBox = "listBox";

    protected TMButton m_btnClose;
    protected TMButton m_BtnApply;
    protected GameObject m_RoleItem;
    protected GameObject m_NoRequest;
    protected GameObject m_HaveRequest;
    protected UIGrid m_listBox;

    private NewTeamBeInvitedData m_CurSelectData;

    private List<TeamAskRoleItem> m_ItemUIs = new List<TeamAskRoleItem>();

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_TeamNewAsk;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        if (isOpen())
        {
            // Because Close sends ClearAll, reopening a window that is already open also clears
            // pending invitations before the layout loads again.
            Close();
        }

        base.Open();

        LoadUIByPath(UIConst.UI_TEAM_ASK_PATH);
        OpenForm();
    }

    public override void Close()
    {
        if (null != aTmUIPanel)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        // Runs on every close, including the one Open makes on reopen and the one a blocked apply
        // makes.
        TeamUIManager.RequestAgreeRefuseInvite(0, TeamUIManager.NewTeamAgreeOrRefuse.ClearAll);//清空入队请求
        base.Close();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_btnClose = GetTMButton(n_btnClose);
        m_BtnApply = GetTMButton(n_BtnApply);
        m_RoleItem = GetGameObject(n_RoleItem);
        m_NoRequest = GetGameObject(n_NoRequest);
        m_HaveRequest = GetGameObject(n_HaveRequest);
        m_listBox = GetGrid(n_listBox);
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {
        HintQueueUILogic hintLogic = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
        if (hintLogic != null)
        {
            // The invite hint is removed only once the layout has loaded.
            hintLogic.RemoveHint(HintQueueUILogic.HintTypes.TeamInvite, false);
        }

        m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;
        m_BtnApply.MouseLeftButtonUp = OnBtnApplyClick;
        SetData(TeamUIManager.TeamBeInvitedData);
    }

    public void SetData(List<NewTeamBeInvitedData> datas)
    {
        // With no invitations, the pooled rows and m_CurSelectData are left as they are; only the
        // empty-state object changes.
        if (datas == null || datas.Count <= 0)
        {
            m_NoRequest.SetActive(true);
            m_HaveRequest.SetActive(false);
        }
        else
        {
            m_NoRequest.SetActive(false);
            m_HaveRequest.SetActive(true);
            int count = datas.Count - m_ItemUIs.Count;
            for (int i = 0; i < count; ++i)
            {
                GameObject go = NGUITools.AddChild(m_listBox.gameObject, m_RoleItem);
                // Only rows created here get the click listener. Reused rows keep the listener
                // they got when they were created.
                UIEventListener.Get(go).onClick = OnItemClick;
                m_ItemUIs.Add(go.GetComponent<TeamAskRoleItem>());
            }

            m_ItemUIs.ForEach(e => e.gameObject.SetActive(false));
            
            for (int i = 0; i < datas.Count; ++i)
            {
                m_ItemUIs[i].gameObject.SetActive(true);
                m_ItemUIs[i].SetData(datas[i]);
            }
            // After the grid lays out the rows, the enclosing scroll view, if there is one, goes
            // back to its start position.
            m_listBox.repositionNow = true;

            UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(m_listBox.gameObject);
            if (scrollView)
            {
                scrollView.ResetPosition();
            }

            // This branch always has at least one invitation, so row 0 holds datas[0]. Selecting
            // it lets the apply button work without a click.
            OnItemClick(m_ItemUIs[0].gameObject);
        }
    }

    private void OnbtnCloseClick(GameObject go)
    {
        Close();
    }

    private void OnBtnApplyClick(GameObject go)
    {
        // In the PKKing, TieXueLuJing or DragonBattle scene class, or in a lost-city scene, a
        // notice is shown and the window closes. Closing also clears all invitations through
        // Close.
        if(Global.GetMapSceneUIClass(-1)== AldaRix.GameFramework.Logic.SceneUIClasses.PKKing
            ||Global.GetMapSceneUIClass(-1) == AldaRix.GameFramework.Logic.SceneUIClasses.TieXueLuJing
            ||Global.GetMapSceneUIClass(-1) == AldaRix.GameFramework.Logic.SceneUIClasses.DragonBattle
            || LostCityInfoUILogic.InLostCity(Global.GetMapSceneUIClass(-1)))
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGBUYUN6493"));
            Close();
            return;
        }
        if (m_CurSelectData != null)
        {
            // Accepts by team id, and the window stays open afterward.
            TeamUIManager.RequestAgreeRefuseInvite(m_CurSelectData.TeamID, TeamUIManager.NewTeamAgreeOrRefuse.Agree);
        }
    }

    private void OnItemClick(GameObject go)
    {
        // Turns off the highlight on every pooled row, hidden ones included, so only the clicked
        // row stays marked.
        m_ItemUIs.ForEach(e => e.selectGo.SetActive(false));
        TeamAskRoleItem item = go.GetComponent<TeamAskRoleItem>();
        m_CurSelectData = item.Data;
        item.selectGo.SetActive(true);
    }
}
