/*
 * Shows one list page of the Sudi friend type in a full-screen window and connects the page's
 * events to window actions. A search request from the page opens the search window set to the
 * shield source. A menu request parents the menu on the page above its panel. A confirmation
 * request shows a message box that deletes an entry or moves it to another list. RefreshData and
 * AddItem pass updates straight through to the page.
 */
using System;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using Server.Tools;
using Server.Data;

public class FriendsUI_ShieldLogic : SelroRel {

    #region Control Names
    private const string n_FriendsPartPage = "FriendsPartPage";
    #endregion

    #region Control Variables
    private GameObject m_FriendsPartPage;
    #endregion

    private FriendsPartPage page;
    /// <summary>
    /// DbID, OperType and SubOperType hold the latest confirmation request, and the message box
    /// callback reads them when the box is answered.
    /// </summary>
    private long DbID;
    private int OperType;
    private int SubOperType;
    private string RoleName = string.Empty;

    public override E_UIWindows_Type UIWinowsType()
    {
        return E_UIWindows_Type.E_UIWindows_FriendUIShield;
    }

    public override void Open()
    {
        m_bIsFullScreenUI = true;
        if (isOpen())
        {
            Close();
        }
        base.Open();
        LoadUIByPath(UIConst.UI_Friends_ShieldsPath);
        OpenForm();
    }

    public override void Close()
    {
        base.Close();
    }

    protected override void InitializeComponent(bool bSuccess)
    {
        if (!bSuccess)
        {
            Close();
            return;
        }
        m_FriendsPartPage = GetGameObject(n_FriendsPartPage);
        page = m_FriendsPartPage.GetComponent<FriendsPartPage>();
    }

    protected override void OnUILoadFinish(bool bSuccess)
    {
        InitCtrl();
        InitTextInPrefabs();

        // The page type is set first, ahead of its text setup and the RefreshData call at the end.
        page.PageType = (int)FriendType.Sudi;
        page.InitTextInPrefabs();
        page.SearchEventHandler = this.SearchEventHandler;
        page.ShowMenu = (s, e) =>
        {
            GTxtFrindMenuPart menu = e.Data as GTxtFrindMenuPart;
            // Two depth levels above the page panel draws the menu over the list; the menu is then
            // parented under the page object.
            menu.gameObject.GetComponent<UIPanel>().depth = page.panel.depth + 2;
            U3DUtils.AddChild(page.gameObject, menu.gameObject);
        };
        page.ShowConfirmWinCallback = (s, e) =>
        {
            DbID = e.MyID;
            OperType = e.Flag;
            SubOperType = e.IDType;
            RoleName = e.Title;
            // The target role ID is read from e.Data and captured for the move request;
            // Convert.ToInt32 gives 0 for a null value.
            int roleId = Convert.ToInt32(e.Data);

            string szTitle = string.Empty;

            // Flag 0 asks for deletion and Flag 1 for a move, with SubOperType choosing the name
            // of the destination list; any other flag leaves the prompt text empty.
            if (e.Flag == 0)
            {
                szTitle = Localization.Get("STR_QUEDINGYAOJIANGGAIYONG6003"); //确定要将该用户删除?
            }
            else if (e.Flag == 1)
            {
				string szMoveType = string.Empty;
				switch(SubOperType){
				case (int)FriendType.Friend:
                    szMoveType = Localization.Get("STR_HAOYOU978");  //好友
					break;    
				case (int)FriendType.Sudi:
                    szMoveType = Localization.Get("STR_PINGBI1712");   //屏蔽
					break;
				case (int)FriendType.BlackList:
                    szMoveType = Localization.Get("STR_SUDI51");     //宿敌
					break;
				}
                szTitle = Localization.Get("STR_DUIFANGYIZAININDE6004") + szMoveType + Localization.Get("STR_LIEBIAO5988");
            }
			
            TMUITool.MessageBox(szTitle, (o) =>
            {
                // Deletion uses only the stored DbID, while a move sends DbID, the role ID and the
                // destination type together.
                if (OperType == 0)   //删除
                {
                    GameInstance.Game.SpriteRemoveFriend(DbID);
                }
                else if (OperType == 1) //移除
                {
                    GameInstance.Game.SpriteAddFriendByID(DbID, roleId, SubOperType);
                }
            });
        };

        RefreshData();
    }

    public override void Release()
    {
        base.Release();
    }

    private void InitCtrl()
    {
    }

    private void InitTextInPrefabs()
    {
    }

    private void SearchEventHandler(object sender, DPSelectedItemEventArgs e)
    {
        // Opens the search window first, then looks it up and sets it to the shield source, which
        // also sets its title.
        TMUITool.UI(E_UIWindows_Type.E_UIWindows_FriendUISearch, true, false, true, true);
        FriendsUI_SearchLogic logic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FriendUISearch) as FriendsUI_SearchLogic;
        logic.SetData(FriendsSearchResultDataSource.SearchShield);
    }

    public void RefreshData()
    {
        // Passes false to the page's per-page refresh.
        page.RefreshItemsListPerpage(false);
    }

    public void AddItem(FriendData data)
    {
        // Forwards a single friend entry to the page without refreshing the rest of the list.
        page.AddFriendItem(data);
    }
}
