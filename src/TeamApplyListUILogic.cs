/*
 * Shows pending requests to join the player's team, read from TeamUIManager, and lets the player
 * clear them all or switch automatic acceptance on or off. Open loads the layout.
 * InitializeComponent then looks up the controls, and OnUILoadFinish binds the handlers and calls
 * SetData. SetData sorts the requests by level and shows one pooled TeamApplyRoleItem per request,
 * or the empty-state object when there are none.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;
using AldaRix.GameEngine;

public class TeamApplyListUILogic : SelroRel
{
    protected const string n_btnClose = "btnClose";
    protected const string n_BtnClear = "BtnClear";
    protected const string n_toggleSelectAll = "toggleSelectAll";
    protected const string n_NoRequest = "NoRequest";
    protected const string n_HaveRequest = "HaveRequest";
    protected const string n_RoleItem = "RoleItem";
    protected const string n_listBox = "listBox";

    protected TMButton m_btnClose;
    protected TMButton m_BtnClear;
    protected UIToggle m_toggleSelectAll;
    protected GameObject m_NoRequest;
    protected GameObject m_HaveRequest;
    protected GameObject m_RoleItem;
    protected UIGrid m_listBox;


    private List<TeamApplyRoleItem> m_ItemUIs = new List<TeamApplyRoleItem>();
   
    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_TeamNewApplyList;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open()
    {
        // An already open window is closed first, so Open always runs the full close-then-load
        // sequence.
        if (isOpen())
        {
            Close();
        }

        base.Open();

		// When the team display window is open, this window's depth is set 10 above that window's
		// depth.
		TeamShowUILogic showUI = GameUIFrameLogic.GetInstance ().GetUIInstanceByType (E_UIWindows_Type.E_UIWindows_TeamNewShow) as TeamShowUILogic;
		if (showUI != null && showUI.isOpen ()) {
			WindowDepth = showUI.WindowDepth + 10;
		}

        LoadUIByPath(UIConst.UI_TEAM_APPLYLIST_PATH);
        OpenForm();
        //去掉红点提示
        HintQueueUILogic hintLogic = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
        if (hintLogic != null)
        {
            // Opening this list removes the team-request hint from the hint queue.
            hintLogic.RemoveHint(HintQueueUILogic.HintTypes.TeamRequest, false);
        }
    }

    public override void Close()
    {
        if (null != aTmUIPanel)
        {
            aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }

    /// <summary>
    /// If loading fails, the window closes and no controls are looked up.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_btnClose = GetTMButton(n_btnClose);
        m_BtnClear = GetTMButton(n_BtnClear);
        m_toggleSelectAll = GetToggle(n_toggleSelectAll);
        m_NoRequest = GetGameObject(n_NoRequest);
        m_HaveRequest = GetGameObject(n_HaveRequest);
        m_RoleItem = GetGameObject(n_RoleItem);
        m_listBox = GetGrid(n_listBox);
    }
    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;
        m_BtnClear.MouseLeftButtonUp = OnBtnClearClick;
        EventDelegate.Add(m_toggleSelectAll.onChange, OnToggleSelectChange);
        // The toggle starts out showing the stored auto-accept setting, and later changes are
        // written back through OnToggleSelectChange.
        m_toggleSelectAll.value = TeamUIManager.AutoAgreeApply;
        SetData(TeamUIManager.TeamApplyRoleData);
    }

    private void OnbtnCloseClick(GameObject go)
    {
        Close();
    }

    private void OnBtnClearClick(GameObject go)
    {
        TeamUIManager.ClearTeamApplyListData();
        // The local list is emptied first, and then ClearAll with role id 0 is sent. This handler
        // does not redraw the rows itself.
        TeamUIManager.RequestAgreeRefuseApply(0, TeamUIManager.NewTeamAgreeOrRefuse.ClearAll);//清空入队申请
        
    }

    private void OnToggleSelectChange()
    {
        TeamUIManager.AutoAgreeApply = m_toggleSelectAll.value;
    }

    public void SetData(List<NewTeamApplyRoleData> datas)
    {
        // This count is taken before sorting. A null list counts as zero, which gives a shortfall
        // of zero or less, so no rows are created.
        int count = (datas != null ? datas.Count : 0) - m_ItemUIs.Count;
        if (datas != null)
        {
            // Sorts the caller's list in place, highest level first; for example, levels 30, 50,
            // 40 become 50, 40, 30.
            datas.Sort((a,b)=>{return b.Lvl - a.Lvl;});
        }
        for (int i = 0; i < count; ++i)
        {
            GameObject go = NGUITools.AddChild(m_listBox.gameObject, m_RoleItem);
            m_ItemUIs.Add(go.GetComponent<TeamApplyRoleItem>());
        }

        // All pooled rows are hidden before the first datas.Count rows are shown, so leftover rows
        // from a longer earlier list disappear.
        m_ItemUIs.ForEach(e => e.gameObject.SetActive(false));

        if (datas == null || datas.Count <= 0)
        {
            m_HaveRequest.SetActive(false);
            m_NoRequest.SetActive(true);
        }
        else
        {
            m_HaveRequest.SetActive(true);
            m_NoRequest.SetActive(false);

            for (int i = 0; i < datas.Count; ++i)
            {
                m_ItemUIs[i].gameObject.SetActive(true);
                m_ItemUIs[i].SetData(datas[i]);
            }
            // Asks the grid to lay out the rows that were just shown.
            m_listBox.repositionNow = true;
        }
    }
}
