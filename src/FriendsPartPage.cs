/*
 * Shows one friend-type list as rows cloned from ItemTemplate under ItemGrid, and turns a click on
 * a row into a popup menu for that role. RefreshItemsListPerpage reads the list for PageType from
 * FriendsManager, rebuilds the rows through AddFriendItem and updates the count label. OpenMenu
 * records the clicked role in m_MenuData and builds a fresh menu. OnMenuItemClick later reads that
 * role and m_Menu.SelectIndex and hands the chosen action to the owner through the callback
 * fields; the page never carries the action out itself. InitTextInPrefabs must run once before the
 * search, recommend and QinMiDu buttons respond.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;
using UnityEngine;

/// <summary>
/// One list of the friends window (friends, enemies or the blocked), PageType being the friend type
/// it shows. A row opens a menu; its choices go back through the page's callbacks: private chat
/// (ShowChatBoxCallback, IDType 1, Data the role), delete (ShowConfirmWinCallback, Flag 0) or
/// move to another list (Flag 1, IDType the list, Data the role id).
/// </summary>
public class FriendsPartPage : MonoBehaviour
{
    /// <summary>
    /// Menu item ids; OnMenuItemClick dispatches on m_Menu.SelectIndex against them, so they must
    /// stay distinct.
    /// </summary>
    private const int MENU_CHAT = 1;
    private const int MENU_DELETE = 2;
    private const int MENU_TO_FRIEND = 3;
    private const int MENU_TO_SHIELD = 4;
    private const int MENU_TO_ENEMY = 5;

    public UIPanel panel;
    public UIGrid ItemGrid;
    public GameObject ItemTemplate;
    public GTxtFrindMenuPart MenuTemplate;
    public TMButton BtnSearch;
    public TMButton BtnRecommend;
    public TMButton BtnQinMiDu;
    public UILabel CountLabel;

    /// <summary>
    /// Compared with FriendType values when the menu is built, and passed to FriendsManager both as
    /// the list to show and as the type whose maximum is displayed.
    /// </summary>
    public int PageType;

    /// <summary>
    /// Set while the list is to be built again on the next refresh even when it has rows.
    /// </summary>
    public bool RefreshStatus = true;

    public DPSelectedItemEventHandler SearchEventHandler;
    public DPSelectedItemEventHandler ShowMenu;
    public DPSelectedItemEventHandler ShowConfirmWinCallback;
    public DPSelectedItemEventHandler ShowChatBoxCallback;
    public DPSelectedItemEventHandler ShowRecommendWinCallback;
    public UIEventListener.VoidDelegate qinMiDuDelegate;

    private List<GameObject> m_Items = new List<GameObject>();
    private GTxtFrindMenuPart m_Menu;
    /// <summary>
    /// Role of the row whose menu was opened last; OnMenuItemClick acts on this role, not on
    /// anything carried by the clicked menu item.
    /// </summary>
    private FriendData m_MenuData;

    void Awake()
    {
        if (panel == null)
        {
            panel = GetComponent<UIPanel>();
        }
        if (ItemTemplate != null)
        {
            // The template stays hidden so only its clones appear; AddFriendItem activates each
            // clone itself.
            ItemTemplate.SetActive(false);
        }
    }

    public void InitTextInPrefabs()
    {
        if (BtnSearch != null)
        {
            // Assignment replaces any earlier handler, so calling this again does not stack
            // clicks.
            BtnSearch.MouseLeftButtonUp = go => Raise(SearchEventHandler, new DPSelectedItemEventArgs());
        }
        if (BtnRecommend != null)
        {
            BtnRecommend.MouseLeftButtonUp = go => Raise(ShowRecommendWinCallback, new DPSelectedItemEventArgs());
        }
        if (BtnQinMiDu != null)
        {
            BtnQinMiDu.MouseLeftButtonUp = go =>
            {
                // The delegate is read at click time, so it may be assigned after this method has
                // run.
                if (qinMiDuDelegate != null)
                {
                    qinMiDuDelegate(go);
                }
            };
        }
    }

    /// <summary>
    /// Builds the rows of this page's list again; true when the list has any role.
    /// </summary>
    public bool RefreshItemsListPerpage(bool refresh)
    {
        List<FriendData> datas = FriendsManager.GetFriendDatasByType(PageType);
        bool hasData = datas != null && datas.Count > 0;
        // The existing rows are kept only when the argument does not force a rebuild,
        // RefreshStatus is false and rows exist; the return value still reflects the current data.
        // Example: refresh false, RefreshStatus false and 3 rows shown returns at once without
        // touching the rows.
        if (!refresh && !RefreshStatus && m_Items.Count > 0)
        {
            return hasData;
        }
        // Rebuilds from scratch; a null or empty list leaves no rows, and the label reads 0 over
        // the maximum.
        ClearItems();
        if (hasData)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                AddFriendItem(datas[i]);
            }
        }
        RefreshCount();
        return hasData;
    }

    public void AddFriendItem(FriendData data)
    {
        if (data == null || ItemTemplate == null || ItemGrid == null)
        {
            return;
        }
        GameObject item = NGUITools.AddChild(ItemGrid.gameObject, ItemTemplate);
        item.SetActive(true);
        UILabel nameLb = item.GetLabel("Name");
        if (nameLb != null)
        {
            nameLb.text = data.OtherRoleName;
        }
        UILabel levelLb = item.GetLabel("Level");
        if (levelLb != null)
        {
            levelLb.text = Global.SetLevel(data.OtherLevel, true);
        }
        GameObject online = item.GetGameObject("Online");
        if (online != null)
        {
            online.SetActive(data.OnlineState == (int)OnlineStates.ONLINE);
        }
        // The lambda captures this row's data, so each row opens the menu for its own role.
        UIEventListener.Get(item).onClick = go => OpenMenu(data);
        m_Items.Add(item);
        ItemGrid.repositionNow = true;
        RefreshCount();
    }

    private void ClearItems()
    {
        for (int i = 0; i < m_Items.Count; i++)
        {
            // Unity makes destroyed objects compare equal to null, so rows already destroyed
            // elsewhere are skipped.
            if (m_Items[i] != null)
            {
                NGUITools.Destroy(m_Items[i]);
            }
        }
        m_Items.Clear();
    }

    private void RefreshCount()
    {
        if (CountLabel != null)
        {
            // Example: 12 rows and a maximum of 50 for this type show 12/50.
            CountLabel.text = string.Format("{0}/{1}", m_Items.Count, FriendsManager.GetMaxCountByFriendType((FriendType)PageType));
        }
    }

    private void OpenMenu(FriendData data)
    {
        if (MenuTemplate == null)
        {
            return;
        }
        // Saved before the menu is built so the click handler knows which role was chosen.
        m_MenuData = data;
        // The menu keeps every item added to it, so each role gets a menu of its own.
        if (m_Menu != null)
        {
            Destroy(m_Menu.gameObject);
        }
        m_Menu = UnityEngine.Object.Instantiate(MenuTemplate.gameObject).GetComponent<GTxtFrindMenuPart>();
        m_Menu.MenuItemClick = OnMenuItemClick;
        // Raised before any item is added, with the new menu as Data, so the owner can place it
        // first.
        Raise(ShowMenu, new DPSelectedItemEventArgs() { Data = m_Menu });
        m_Menu.AddMenuItem(MENU_CHAT, Localization.Get("STR_SILIAO1143"));
        // Each move entry is left out on the page of the list it would move the role to; chat and
        // delete always appear.
        if (PageType != (int)FriendType.Friend)
        {
            m_Menu.AddMenuItem(MENU_TO_FRIEND, Localization.Get("STR_JIAWEIHAOYOU1164"));
        }
        if (PageType != (int)FriendType.Sudi)
        {
            m_Menu.AddMenuItem(MENU_TO_SHIELD, Localization.Get("STR_PINGBI1712"));
        }
        if (PageType != (int)FriendType.BlackList)
        {
            m_Menu.AddMenuItem(MENU_TO_ENEMY, Localization.Get("STR_SUDI51"));
        }
        m_Menu.AddMenuItem(MENU_DELETE, Localization.Get("STR_JIECHU5838"));
        m_Menu.RenderMenuUpdate();
        m_Menu.Visibility = true;
    }

    private void OnMenuItemClick(object sender, EventArgs e)
    {
        FriendData data = m_MenuData;
        // The menu is hidden first, so it closes even when no role is recorded.
        m_Menu.Visibility = false;
        if (data == null)
        {
            return;
        }
        switch (m_Menu.SelectIndex)
        {
            case MENU_CHAT:
                RoleData role = new RoleData();
                role.RoleID = data.OtherRoleID;
                role.RoleName = data.OtherRoleName;
                role.Level = data.OtherLevel;
                role.Occupation = data.Occupation;
                role.openid = data.openid;
                role.headIconURL = data.headIconURL;
                // The chat target takes the player's own ZoneID; the friend data supplies none.
                role.ZoneID = Global.Data.roleData.ZoneID;
                Raise(ShowChatBoxCallback, new DPSelectedItemEventArgs() { IDType = 1, Data = role });
                break;
            case MENU_DELETE:
                // Every confirm request carries the record's DbID as MyID and the role name as
                // Title.
                Raise(ShowConfirmWinCallback, new DPSelectedItemEventArgs() { MyID = data.DbID, Flag = 0, Title = data.OtherRoleName, Data = data.OtherRoleID });
                break;
            case MENU_TO_FRIEND:
                Raise(ShowConfirmWinCallback, new DPSelectedItemEventArgs() { MyID = data.DbID, Flag = 1, IDType = (int)FriendType.Friend, Title = data.OtherRoleName, Data = data.OtherRoleID });
                break;
            case MENU_TO_SHIELD:
                Raise(ShowConfirmWinCallback, new DPSelectedItemEventArgs() { MyID = data.DbID, Flag = 1, IDType = (int)FriendType.Sudi, Title = data.OtherRoleName, Data = data.OtherRoleID });
                break;
            case MENU_TO_ENEMY:
                Raise(ShowConfirmWinCallback, new DPSelectedItemEventArgs() { MyID = data.DbID, Flag = 1, IDType = (int)FriendType.BlackList, Title = data.OtherRoleName, Data = data.OtherRoleID });
                break;
        }
    }

    private void Raise(DPSelectedItemEventHandler handler, DPSelectedItemEventArgs e)
    {
        // Raises only when a handler is set; the sender is always this page.
        if (handler != null)
        {
            handler(this, e);
        }
    }
}
