/*
 * Lists incoming friend applications and lets the player accept or reject a chosen subset. When
 * loading finishes, it wires the controls and builds one row per entry in
 * Global.Data.FriendApplyList. It then removes the matching entry from the hint queue. Row
 * selection and the select-all toggle stay in step both ways: the toggle pushes its value to every
 * row, and clicking a row recalculates the toggle without that change feeding back. Accept and
 * reject send the selected role IDs to the server in one FriendTranslate message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using Server.Tools;
using Server.Data;
using Share.Protocol;

public class FriendsUI_RequesetListLogic : SelroRel {

    #region Control Names
    protected const string btnClose = "btnClose";
    protected const string BtnApply = "BtnApply";
    protected const string BtnRefuse = "BtnRefuse";
    protected const string BtnCancel = "BtnCancel";
    protected const string QJBG = "QJBG";
    protected const string NoRequestHint = "NoRequestHint";
    protected const string Mask = "Mask";
    protected const string toggleSelectAll = "toggleSelectAll";
    protected const string NoRequest = "NoRequest";
	protected const string HaveRequest = "HaveRequest";
    protected const string FriendRequestItem = "FriendRequestItem";
    protected const string listBox = "listBox";
	#endregion

	#region Control Variables
	protected TMButton m_btnClose;
    protected TMButton m_BtnApply;
    protected TMButton m_BtnRefuse;
    protected TMButton m_BtnCancel;
    protected UISprite m_QJBG;
    protected UILabel m_NoRequestHint;
    protected UITexture m_Mask;
    protected UIToggle m_toggleSelectAll;
	protected GameObject m_NoRequest;
	protected GameObject m_HaveRequest;
	protected GameObject m_FriendRequestItem;
    protected UIGrid m_listBox;
	#endregion

	/// <summary>
	/// Rows built by SetData, in display order; both selection checks and the role IDs sent to the
	/// server are read from this list.
	/// </summary>
	private List<FriendRequestItem> mItems = new List<FriendRequestItem>();

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FriendUIRequestList;
    }

    public override E_UIWindow_Level UIWindowLevel()
    {
        return E_UIWindow_Level.E_UIWindow_Level_MsgBox;
    }

    public override void Open()
    {
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_Friends_RequestListPath);
        OpenForm();
    }

    public override void Close()
    {
        // Row references are dropped on close; SetData rebuilds them on the next load.
        mItems.Clear();
        base.Close();
        // The blur texture is released only while one is still set, and mainTexture is nulled
        // afterwards. A repeated Close therefore does not release it twice, and
        // InitializeComponent requests a fresh one on the next load.
        if (m_Mask && m_Mask.mainTexture)
        {
            UIEventListener.Get(m_Mask.gameObject).onClick = null;
            UIManage.GetInstance().ReleaseBlurSceneBackground(m_Mask.mainTexture as RenderTexture);
            m_Mask.mainTexture = null;
        }
    }

    /// <summary>
    /// OnUILoadFinish dereferences the controls looked up here, so it depends on this lookup having
    /// run; on a failed load the window closes and nothing is bound.
    /// </summary>
    protected override void InitializeComponent(bool bSuccess){
	   if(!bSuccess){
		   Close();
		   return;
	   }
		m_btnClose = GetTMButton(btnClose);
		m_BtnApply = GetTMButton(BtnApply);
		m_BtnRefuse = GetTMButton(BtnRefuse);
		m_BtnCancel = GetTMButton(BtnCancel);
		m_QJBG = GetSprite(QJBG);
		m_NoRequestHint = GetLabel(NoRequestHint);
		m_Mask = GetUITexture(Mask);
		m_toggleSelectAll = GetToggle(toggleSelectAll);
		m_NoRequest = GetGameObject(NoRequest); 
		m_HaveRequest = GetGameObject(HaveRequest); 
		m_FriendRequestItem = GetGameObject(FriendRequestItem); 
		m_listBox = GetGrid(listBox);
        if (m_Mask != null && m_Mask.mainTexture == null)
        {
            m_Mask.mainTexture = UIManage.GetInstance().GetBlurUIBackground();
        }
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        // Handlers are attached before SetData, so SetData's final change to the toggle reaches
        // OnSelectAllTogglChange and marks the new rows selected.
        InitCtrl();
        InitTextInPrefabs();
        SetData(Global.Data.FriendApplyList);
        HintQueueUILogic hqUILogic = GameUIFrameLogic.GetInstance().m_HintQueueUILogic;
        if (hqUILogic != null)
        {
            // Any queued HaoYouTianJia hint is removed once the list has been shown.
            hqUILogic.RemoveHint(HintQueueUILogic.HintTypes.HaoYouTianJia, false);
        }
    }

    public override void Release()
    {
        base.Release();
    }

    private void InitCtrl()
    {
        m_btnClose.MouseLeftButtonUp = new ButtonUpEventHandler(OnbtnCloseClick);
        m_BtnApply.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtnApplyClick);
        m_BtnRefuse.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtnRefuseClick);
        m_BtnCancel.MouseLeftButtonUp = new ButtonUpEventHandler(OnBtnCancelClick);
        // The blurred mask closes the window like the close button; Close sets this handler back
        // to null.
        UIEventListener.Get(m_Mask.gameObject).onClick = OnbtnCloseClick;

        EventDelegate.Add(m_toggleSelectAll.onChange, OnSelectAllTogglChange);
    }

    private void OnbtnCloseClick(GameObject go)
    {
        // Closes by passing this window's type to TMUITool.UI with false, rather than by calling
        // Close directly; ShieldLogic makes the same call with true to open the search window.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FriendUIRequestList, false, false, true, true);
    }

    private void OnBtnApplyClick(GameObject go)
    {
        List<int> roleIDList = GetSelectRoleIdList();    //选择的
        // With nothing selected, the player gets a hint and no request is sent.
        if (null == roleIDList || roleIDList.Count <= 0)
        {
            Super.HintMainText(Localization.Get("STR_QINGGOUXUANXIANGYAOCAO5997"));
            return;
        }
        // The message carries the current session's role ID as the acting player, the agree
        // operation and every selected applicant ID; the rows themselves are not changed here.
        int roleid = GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID;
        FriendTranslate ftData = new FriendTranslate();
        ftData.nOpType = (int)FriendTranslateTypes.EFTT_Agree;
        ftData.nRoleID = roleid;
        ftData.nTargetRoleIDs = roleIDList;
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_TRANSLATE_FRIEND, DataHelperEx.ObjectToBytes<FriendTranslate>(ftData));
    }

    private void OnBtnRefuseClick(GameObject go)
    {
        List<int> roleIDList = GetSelectRoleIdList();    //选择的
        if (null == roleIDList || roleIDList.Count <= 0)
        {
            Super.HintMainText(Localization.Get("STR_QINGGOUXUANXIANGYAOCAO5997"));
            return;
        }
        int roleid = GameUIFrameLogic.GetInstance().Net.GetCurrentSession().RoleID;
        FriendTranslate ftData = new FriendTranslate();
        // Identical to the accept path except for the reject operation type.
        ftData.nOpType = (int)FriendTranslateTypes.EFTT_Reject;
        ftData.nRoleID = roleid;
        ftData.nTargetRoleIDs = roleIDList;
        GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_TRANSLATE_FRIEND, DataHelperEx.ObjectToBytes<FriendTranslate>(ftData));
    }

    private void OnBtnCancelClick(GameObject go)
    {
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FriendUIRequestList, false, false, true, true);
    }

    private void OnFriendRequestItemClick(GameObject go)
    {
        FriendRequestItem pFriendRequestItem = go.GetComponent<FriendRequestItem>();
        if (pFriendRequestItem == null)
        {
            return;
        }

        // Flips only the clicked row; the select-all toggle is then recalculated from all rows.
        pFriendRequestItem.SelectedState = !pFriendRequestItem.SelectedState;

        // An empty list counts as not all selected, so the toggle ends up off; a single unselected
        // row also turns it off, e.g. 2 of 3 selected gives false.
        bool allSelected = mItems != null && mItems.Count > 0;
        if (mItems != null)
        {
            for (int i = 0; i < mItems.Count; i++)
            {
                if (!mItems[i].SelectedState)
                {
                    allSelected = false;
                    break;
                }
            }
        }

        if (m_toggleSelectAll != null && m_toggleSelectAll.value != allSelected)
        {
            // The listener is detached while the toggle is set. Otherwise unchecking one row would
            // switch the toggle off, and its change handler would then clear every other row as
            // well.
            EventDelegate.Remove(m_toggleSelectAll.onChange, OnSelectAllTogglChange);
            m_toggleSelectAll.value = allSelected;
            EventDelegate.Add(m_toggleSelectAll.onChange, OnSelectAllTogglChange);
        }
    }

    private void OnSelectAllTogglChange()
    {
        // Copies the toggle's current value to every row, selecting or clearing them all at once.
        mItems.ForEach((FriendRequestItem ui) =>
        {
            ui.SelectedState = m_toggleSelectAll.value;
        });
    }

    private void InitTextInPrefabs()
    {
    }

    private List<int> GetSelectRoleIdList()
    {
        List<int> list = new List<int>();
        // Walks rows in display order, so IDs come out newest application first; the result is an
        // empty list, not null, when nothing is selected.
        for (int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i].SelectedState)
            {
                list.Add(mItems[i].RoleID);
            }
        }

        return list;
    }

    public void SetData(List<FriendapplyProperty> datas)
    {
        // Old rows are removed from both the list and the grid before rebuilding, so a second
        // SetData replaces the contents instead of appending to them.
        mItems.Clear();
        NGUITools.DestroyGridChild(m_listBox);
        bool hasData = datas != null && datas.Count > 0;
        // With no applications, only the empty-state objects and the cancel button show; with
        // some, the accept and reject buttons and the select-all toggle show instead.
        m_NoRequest.SetActive(!hasData);
        m_QJBG.gameObject.SetActive(!hasData);
        m_NoRequestHint.gameObject.SetActive(!hasData);
        m_BtnApply.gameObject.SetActive(hasData);
        m_BtnRefuse.gameObject.SetActive(hasData);
        m_toggleSelectAll.gameObject.SetActive(hasData);
        m_BtnCancel.gameObject.SetActive(!hasData);
        // Forced off before the rows exist, so that setting it to true at the end is a real change
        // that runs the change handler and selects every new row.
        m_toggleSelectAll.value = false;
        if (hasData)
        {
            // Sorts the passed list in place, newest first: for a at 100 and b at 200, the
            // comparer returns 100, so b is placed before a.
            datas.Sort(delegate(FriendapplyProperty a, FriendapplyProperty b)
            {
                return (int)(b.apply_datetime - a.apply_datetime);
            });

			for (int i = 0; i < datas.Count; i++)
            {
				GameObject item = NGUITools.AddChild(m_listBox.gameObject, m_FriendRequestItem);
                FriendRequestItem pFriendRequestItem = item.GetComponent<FriendRequestItem>();
                pFriendRequestItem.RoleID = datas[i].applicant_roleid;
                pFriendRequestItem.RoleName = datas[i].applicant_rolename;
                pFriendRequestItem.Occupation = Global.GetOccupationStr((Occupation)datas[i].applicant_occ);
                // Levels of 400 and above go through Global.SetLevel; lower ones show plainly,
                // e.g. 57 becomes "Lv57".
                if (datas[i].applicant_level >= 400)
                {
                    pFriendRequestItem.RoleLevel = Global.SetLevel(datas[i].applicant_level, true);
                }
                else
                {
                    pFriendRequestItem.RoleLevel = "Lv" + datas[i].applicant_level;
                }
                pFriendRequestItem.ZhanLi = datas[i].applicant_fight.ToString();
                pFriendRequestItem.RequestTime = datas[i].apply_datetime;
                // Even rows (0, 2, 4, …) show the background texture and odd rows hide it, giving
                // alternating stripes.
                if (i % 2 != 0)
                {
                    pFriendRequestItem.texBak.gameObject.SetActive(false);
                }
                else
                {
                    pFriendRequestItem.texBak.gameObject.SetActive(true);
                }
                // A click anywhere on the row toggles its selection through
                // OnFriendRequestItemClick.
                UIEventListener.Get(pFriendRequestItem.gameObject).onClick = OnFriendRequestItemClick;

                mItems.Add(pFriendRequestItem);
            }

            m_toggleSelectAll.value = true;
        }
    }

}
