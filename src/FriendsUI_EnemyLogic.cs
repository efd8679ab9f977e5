/*
 * Drives a full-screen friends window for the enemy list by loading its prefab and wiring
 * callbacks on the FriendsPartPage component found in it. OnUILoadFinish uses the page that
 * InitializeComponent looked up. Search opens the friend search window set to enemy results, and
 * the menu callback parents popups onto the page. The confirm callback saves the clicked entry in
 * fields and shows a message box. Accepting it removes a friend or adds one by id.
 */
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System;
using UnityEngine;

public class FriendsUI_EnemyLogic : SelroRel
{
	private const string n_FriendsPartPage = "FriendsPartPage";

	private GameObject m_FriendsPartPage;

	private FriendsPartPage page;

	private string RoleName = string.Empty;

	private long DbID;

	private int OperType;

	private int SubOperType;

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_FriendUIEnemy;
	}

	public override void Open()
	{
		this.m_bIsFullScreenUI = true;
		// An instance that is already open is closed before base.Open, so reopening starts from a
		// fresh load.
		if (this.isOpen())
		{
			this.Close();
		}
		base.Open();
		this.LoadUIByPath(UIConst.UI_Friends_EnemysPath);
		this.OpenForm();
	}

	public override void Close()
	{
		base.Close();
	}

	protected override void InitializeComponent(bool bSuccess)
	{
		if (!bSuccess)
		{
			this.Close();
			return;
		}
		this.m_FriendsPartPage = this.GetGameObject("FriendsPartPage");
		this.page = this.m_FriendsPartPage.GetComponent<FriendsPartPage>();
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{
		this.InitCtrl();
		this.InitTextInPrefabs();
		this.page.PageType = 2;
		this.page.InitTextInPrefabs();
		this.page.SearchEventHandler = new DPSelectedItemEventHandler(this.SearchEventHandler);
		this.page.ShowMenu = delegate(object s, DPSelectedItemEventArgs e)
		{
			GTxtFrindMenuPart gTxtFrindMenuPart = e.Data as GTxtFrindMenuPart;
			// Two above the page's panel depth keeps the popup menu drawn over the list.
			gTxtFrindMenuPart.gameObject.GetComponent<UIPanel>().depth = this.page.panel.depth + 2;
			U3DUtils.AddChild(this.page.gameObject, gTxtFrindMenuPart.gameObject, false, false);
		};
		this.page.ShowConfirmWinCallback = delegate(object s, DPSelectedItemEventArgs e)
		{
			// The selection is kept in fields because the message box callback reads them only
			// when the player answers, while roleId is captured per call.
			this.DbID = e.MyID;
			this.OperType = e.Flag;
			this.SubOperType = e.IDType;
			this.RoleName = e.Title;
			int roleId = Convert.ToInt32(e.Data);
			string promptText = string.Empty;
			if (e.Flag == 0)
			{
				promptText = Localization.Get("STR_QUEDINGYAOJIANGGAIYONG352");
			}
			else if (e.Flag == 1)
			{
				string listName = string.Empty;
				// Subtypes 0, 1 and 2 pick the list named in the prompt; any other value leaves
				// listName empty.
				switch (this.SubOperType)
				{
				case 0:
					listName = Localization.Get("STR_HAOYOU978");
					break;
				case 1:
					listName = Localization.Get("STR_PINGBI1712");
					break;
				case 2:
					listName = Localization.Get("STR_SUDI51");
					break;
				}
				promptText = Localization.Get("STR_DUIFANGYIZAININDE353") + listName + Localization.Get("STR_LIEBIAO5988");
			}
			TMUITool.MessageBox(promptText, delegate(GameObject o)
			{
				// Only operation types 0 and 1 send a request; any other flag gives an empty
				// prompt and does nothing.
				if (this.OperType == 0)
				{
					GameInstance.Game.SpriteRemoveFriend(this.DbID);
				}
				else if (this.OperType == 1)
				{
					GameInstance.Game.SpriteAddFriendByID(this.DbID, roleId, this.SubOperType);
				}
			}, null, string.Empty, string.Empty, true, -1, null, null, true);
		};
		this.RefreshData();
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
		TMUITool.UI(E_UIWindows_Type.E_UIWindows_FriendUISearch, true, false, true, true, null);
		FriendsUI_SearchLogic friendsUI_SearchLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_FriendUISearch) as FriendsUI_SearchLogic;
		// This tells the search window that its results come from an enemy search.
		friendsUI_SearchLogic.SetData(FriendsSearchResultDataSource.SearchEnemy);
	}

	public void RefreshData()
	{
		this.page.RefreshItemsListPerpage(false);
	}

	public void AddItem(FriendData data)
	{
		this.page.AddFriendItem(data);
	}
}
