/*
 * Shows the wedding party list window. Open loads the UI by path; once loading finishes, the grid
 * is cleared, the close button is wired, and a party query is sent to the server. ReturnServerInfo
 * rebuilds one item per party from the reply and passes each item the click callback.
 * ClickItemCallBack keeps a single selected item, and Close clears both the selection and the item
 * list.
 */
using System;
using UnityEngine;

public class WeddingPartyListUILogic : AldaRix.UIEngine.SelroRel
{
    protected const string n_grid = "grid";
    protected const string n_closeBtn = "closeBtn";
    protected const string n_allJoinNumLabel = "allJoinNumLabel";
    protected const string n_noWeddingPartyObj = "NoWeddingPartyObj";

    protected UIGrid m_grid;
    protected TMButton m_closeBtn;
    protected UILabel m_allJoinNumLabel;
    protected GameObject m_noWeddingPartyObj;

    private WeddingPartyListItem m_selectedItem = null;
    private AldaRix.Common.ListView<WeddingPartyListItem> m_weddingPartyListItems = new AldaRix.Common.ListView<WeddingPartyListItem>();

    public WeddingPartyListUILogic()
    {

    }
     
    public override AldaRix.UIEngine.E_UIWindows_Type UIWinowsType()
    {
        return AldaRix.UIEngine.E_UIWindows_Type.E_UIWindows_WeddingPartyList;
    }

   //界面层次
	public override AldaRix.UIEngine.E_UIWindow_Level UIWindowLevel()
	{
		return AldaRix.UIEngine.E_UIWindow_Level.E_UIWindow_Level_NormalTop;
	}

    public override void Open()
    {
        // Reopening while already open closes first, so the old items and selection are dropped
        // before the UI is loaded again.
        if (isOpen())
        {
            Close();
        }

        base.Open();
        LoadUIByPath(UIConst.UI_WeddingPartyList_Path);

        OpenForm();
    }

    public override void Close()
    {
        if (this.aTmUIPanel != null)
        {
            // Stopping is skipped when the panel is null.
            this.aTmUIPanel.StopAllCoroutines();
        }
        m_selectedItem = null;
		m_weddingPartyListItems.Clear();
		base.Close();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }

        m_grid = GetGrid(n_grid);
        m_closeBtn = GetTMButton(n_closeBtn);
        m_allJoinNumLabel = GetLabel(n_allJoinNumLabel);
        m_allJoinNumLabel.text = string.Format(Localization.Get("STR_WeddingParty_ListTitleAllAddNum"), 0, 0);
        m_noWeddingPartyObj = GetGameObject(n_noWeddingPartyObj);
        NGUITools.SetActive(m_noWeddingPartyObj, false);
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        m_grid.Clear();
        m_closeBtn.MouseLeftButtonUp = new ButtonUpEventHandler(this.OncloseBtnClick);

        //请求列表
        WeddingPartyManager.SEND_CMD_SPR_MARRY_PARTY_QUERY();
    }

    private void OncloseBtnClick(GameObject go)
    {
        this.Close();
    }

    /// <summary>
    /// 服务器返回
    /// </summary>
    public void ReturnServerInfo(MarryPartyDataToClient weddingPartyData)
    {
        // The empty-list marker shows when the reply is null or has no parties; on a null reply,
        // the existing grid and label are left unchanged.
        NGUITools.SetActive(m_noWeddingPartyObj, weddingPartyData == null || weddingPartyData.partyDataList.Count <= 0);
        if (weddingPartyData == null)
        {
            return;
        }

        m_grid.ClearListBox();
        m_weddingPartyListItems.Clear();
        GameObject itemPrefab = UnityEngine.Resources.Load("MU2Prefabs/NewUI/WeddingPartyUI/WeddingPartyListItem") as GameObject;
        GameObject itemObj = null;
        for (int i = 0; i < weddingPartyData.partyDataList.Count; i++)
        {
            itemObj = NGUITools.AddChild(m_grid.gameObject, itemPrefab);
            WeddingPartyListItem curItem = new WeddingPartyListItem();
            // The last argument is true once today's join count reaches the daily maximum; for
            // example, 3 joins with a maximum of 3 gives true.
            curItem.SetItemData(itemObj, weddingPartyData.partyDataList[i], ClickItemCallBack, weddingPartyData.playerTodayJoinCount >= WeddingPartyManager.GetEveryOneEveryDayCanJoinMaxNum);
            m_weddingPartyListItems.Add(curItem);
        }

        // Makes the grid lay out the newly added children.
        m_grid.repositionNow = true;
        // Until a reply arrives, this label shows 0 and 0 as set in InitializeComponent.
        m_allJoinNumLabel.text = string.Format(Localization.Get("STR_WeddingParty_ListTitleAllAddNum"), weddingPartyData.playerTodayJoinCount, WeddingPartyManager.GetEveryOneEveryDayCanJoinMaxNum);
    }

    /// <summary>
    /// 点击Item回调
    /// </summary>
    private void ClickItemCallBack(WeddingPartyListItem item)
    {
        // Unmarks the previous item so only one item shows as selected.
        if (this.m_selectedItem != null)
        {
            this.m_selectedItem.SetSelectedStatus(false);
        }
        this.m_selectedItem = item;
        this.m_selectedItem.SetSelectedStatus(true);
    }

}
