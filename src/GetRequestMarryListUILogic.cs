/*
 * Shows the list of incoming marriage requests. Setup looks up the panels and asks
 * MarrySystemUIManager for the request data. When the layout finishes loading, twenty hidden rows
 * are cloned from a template under the grid. SetSearchRequestDatas then fills the window. With no
 * data it shows a hint panel. Otherwise it grows the row pool when needed, hides every row, shows
 * one row per entry and re-lays out the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using AldaRix.UIEngine;
using Server.Data;

public class GetRequestMarryListUILogic : AldaRix.UIEngine.SelroRel {
    #region 控件
    protected const string n_btnClose = "btnClose";
    protected const string n_NoRequestHint = "NoRequestHint";
    protected const string n_NoRequest = "NoRequest";
    protected const string n_HaveRequest = "HaveRequest";
    protected const string n_RoleItem = "RoleItem";
    protected const string n_listBox = "listBox";
    protected const string n_LblTitle = "LblTitle";

    protected TMButton m_btnClose;
    protected UILabel m_NoRequestHint;
    protected GameObject m_NoRequest;
    protected GameObject m_HaveRequest;
    protected GameObject m_RoleItem;
    protected UIGrid m_listBox;
    protected UILabel m_LblTitle;

    #endregion

    /// <summary>
    /// 请求还是邀请界面
    /// </summary>
    private TeamInviteUIPanelType _currType;
    /// <summary>
    /// Row components reused across refreshes; the code shown adds to this pool but never removes
    /// from it.
    /// </summary>
    private List<TeamInviteRoleItem> m_ItemUIs = new List<TeamInviteRoleItem>();

    #region 继承的方法
    public override E_UIWindows_Type UIWinowsType() {
        return E_UIWindows_Type.E_UIWindows_GetRequestMarryListUI;
    }

    public override E_UIWindow_Level UIWindowLevel() {
        return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
    }

    public override void Open() {
        if (isOpen()) {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_RequestMarryList_Path);
        OpenForm();

      
    }

    //关闭该窗口的方法
    public override void Close() {
        if (this.aTmUIPanel != null) {
            this.aTmUIPanel.StopAllCoroutines();
        }
        base.Close();
    }
    #endregion

    #region 继承的处理UI界面事件侦听的方法

    protected override void InitializeComponent(bool bSuccess) {
        if (!bSuccess) {
            Close();
            return;
        }

        m_btnClose = GetTMButton(n_btnClose);
        m_NoRequestHint = GetLabel(n_NoRequestHint);
        m_NoRequest = GetGameObject(n_NoRequest);
        m_HaveRequest = GetGameObject(n_HaveRequest);
        m_RoleItem = GetGameObject(n_RoleItem);
        m_listBox = GetGrid(n_listBox);
        m_LblTitle = GetLabel(n_LblTitle);

        MarrySystemUIManager.RequestDataList(false);
    }

    protected override void OnUILoadFinish(bool bSuccess) {
        m_btnClose.MouseLeftButtonUp = OnbtnCloseClick;

        // Pre-creates twenty inactive rows; SetSearchRequestDatas adds more only when a list is
        // longer than the pool.
        for (int i = 0; i < 20; i++) {
            GameObject child = NGUITools.AddChild(m_listBox.gameObject, m_RoleItem);
            child.SetActive(false);
            m_ItemUIs.Add(child.GetComponent<TeamInviteRoleItem>());
        }
    }
    #endregion

    private void OnbtnCloseClick(GameObject go) {
        this.Close();
    }

    public void SetSearchRequestDatas(List<MarryApplyPlayerData> datas)
    {
        // Null and empty lists are treated alike and show the no-request panel with its hint text.
        if (datas == null || datas.Count <= 0)
        {
            m_NoRequestHint.text = Localization.Get("STR_MEIYOUMANZUTIAOJIAN466");
            m_NoRequest.SetActive(true);
            m_HaveRequest.SetActive(false);
        }
        else
        {
            m_NoRequest.SetActive(false);
            m_HaveRequest.SetActive(true);


            int dirCount = m_ItemUIs.Count;
            int count = datas != null ? datas.Count : 0;
            // Rows to add: 23 entries with 20 pooled gives 3, while 5 entries gives -15 and the
            // loop below adds none.
            int moreCount = count - dirCount;

            for (int i = 0; i < moreCount; i++) {
                GameObject child = NGUITools.AddChild(m_listBox.gameObject, m_RoleItem);
                m_ItemUIs.Add(child.GetComponent<TeamInviteRoleItem>());
            }
            // Hides every row first, so rows from a longer earlier list don't stay visible.
            m_ItemUIs.ForEach(e => {
                e.gameObject.SetActive(false);
            });

            for (int i = 0; i < datas.Count; i++) {
                m_ItemUIs[i].gameObject.SetActive(true);
                m_ItemUIs[i].SetData(datas[i]);
            }
            // Makes the grid re-lay out its children once the set of active rows has changed.
            m_listBox.repositionNow = true;
        }
    }


}
