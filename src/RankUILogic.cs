/*
 * Drives a ranking window whose list, counters and 3D preview are shared by subclasses that supply
 * the rank type, sorting and row texts. InitializeComponent binds widgets by name, fills the
 * chongbai counter, wires events, then calls RequestRankData. The reply comes back through
 * RefreshRankInfo, which sorts, numbers and hands rows to XWrapContent. Each recycled row is
 * filled by InitItemInfo and recorded in rankDir by RoleID, so later per-role updates can reach
 * it. Clicking a row stores the selected role and rank, which the chongbai and detail requests and
 * SaveContext use.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Msdk;
using Server;
using UnityEngine;

/// <summary>
/// Inst returns whichever instance last ran Open; Close does not reset it.
/// </summary>
public abstract class RankUILogic : SelroRel, IRecoverable
{
	private const string chongbaiBtn = "chongbaiBtn";

	private const string playerDetail = "playerDetail";

	private const string chongbaiMine = "chongbaiMine";

	private const string chongbaiTheirs = "chongbaiTheirs";

	private const string myrank = "myrank";

	private const string RefreshRule = "RefreshRule";

	private const string item = "item";

	private const string RenWuModel = "RenWuModel";

	private const string ChiangBangModel = "ChiangBangModel";

	private const string ShengHuiModel = "ShengHuiModel";

	private const string LeftFlowerUI = "LeftFlowerUI";

	private const string Grid = "Grid";

	private const string n_norank = "norank";

	private const string n_NoInfoObj = "NoInfoObj";

	private const string n_ShareBtn = "ShareBtn";

	protected const string n_NoInfoLb = "NoInfoLb";

	protected const string n_bg = "bg";

	protected const string n_flowerLb = "flowerLb";

	/// <summary>
	/// Cap on the player's own chongbai count; the checks below compare AdorationCount against the
	/// literal 10, which is the same value.
	/// </summary>
	public const int MAX_CHONGBAI = 10;

	private const string n_rankicon = "rankicon";

	private const string n_playername = "playername";

	private const string n_WrapLabel = "WrapLabel";

	private const string n_ranknum = "ranknum";

	private const string n_hasChongBai = "hasChongBai";

	private const string n_isme = "isme";

	private const string n_icon = "icon";

	private const string n_profession = "profession";

	protected const string n_zhanMengLb = "zhanMengLb";

	private static RankUILogic m_inst;

	private TMButton m_chongbaiBtn;

	private UISprite m_playerDetail;

	private UILabel m_chongbaiMine;

	private UILabel m_chongbaiTheirs;

	private UILabel m_myrank;

	private UILabel m_RefreshRule;

	protected UILabel m_NoInfoLb;

	protected ShowNetImage m_bg;

	protected UILabel m_flowerLb;

	private GameObject m_item;

	private GameObject m_RenWuModel;

	private GameObject m_ChiangBangModel;

	private GameObject m_ShengHuiModel;

	protected GameObject m_LeftFlowerUI;

	private UIGrid m_Grid;

	private GameObject m_norank;

	private GameObject m_NoInfoObj;

	private TMButton m_ShareBtn;

	/// <summary>
	/// Rank data of the list being shown, kept only when it has entries; read for cross-server
	/// naming and for the selection route by PaiHangType. It stays null until a non-empty list
	/// arrives.
	/// </summary>
	private Server.Data.PaiHangData m_Data;

	protected int _currentSelecetedRoleID;

	/// <summary>
	/// Maps RoleID to the row transform last filled for that role; because the wrap content
	/// recycles rows, an entry points at the most recent row bound to that role. Close sets it to
	/// null.
	/// </summary>
	private Dictionary<int, Transform> rankDir = new Dictionary<int, Transform>();

	/// <summary>
	/// Subclasses can clear this to hide every per-row chongbai button, whatever the counts are.
	/// </summary>
	protected bool showChongBai = true;

	protected Modal3DShow renWuModalShow;

	protected Modal3DShow chiBangModalShow;

	protected Modal3DShow shengHuiModalShow;

	/// <summary>
	/// Saved scroll and selection handed in by LoadContext or the ContextData setter, and read when
	/// recovering.
	/// </summary>
	private RankUILogic.UIRankContextData m_ContextData;

	/// <summary>
	/// 1-based rank of the selected row; it starts at the first row, so that row's toggle reads as
	/// selected before any click.
	/// </summary>
	private int _currentSelectRank = 1;

	/// <summary>
	/// Called at the end of InitializeComponent once all widgets are bound; the results are
	/// displayed through RefreshRankInfo.
	/// </summary>
	protected abstract void RequestRankData();

	protected abstract string GetRefreshRuleStr();

	protected abstract string GetItemContent(Server.Data.PaiHangItemData data);

	protected abstract string GetItemContentTitle(Server.Data.PaiHangItemData data);

	/// <summary>
	/// Runs on the received data before the rows are numbered, so the order it leaves in
	/// PaiHangList decides each rank (position + 1).
	/// </summary>
	protected abstract void SortListItem(Server.Data.PaiHangData data);

	public static RankUILogic Inst
	{
		get
		{
			return RankUILogic.m_inst;
		}
	}

	protected UILabel ChongBaiTheirs
	{
		get
		{
			return this.m_chongbaiTheirs;
		}
	}

	protected UILabel ChongBaiMine
	{
		get
		{
			return this.m_chongbaiMine;
		}
	}

	protected TMButton ChongBaiBtn
	{
		get
		{
			return this.m_chongbaiBtn;
		}
	}

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.NONE;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{
	}

	/// <summary>
	/// Widgets must be bound before RefreshChongBai and InitUIEvent touch them, and the rank
	/// request goes out only after every field its display path uses is set.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{
		this.m_chongbaiBtn = this.GetTMButton("chongbaiBtn");
		this.m_playerDetail = this.GetSprite("playerDetail");
		this.m_chongbaiMine = this.GetLabel("chongbaiMine");
		this.m_chongbaiTheirs = this.GetLabel("chongbaiTheirs");
		this.m_myrank = this.GetLabel("myrank");
		this.m_RefreshRule = this.GetLabel("RefreshRule");
		this.m_item = this.GetGameObject("item");
		this.m_RenWuModel = this.GetGameObject("RenWuModel");
		this.m_ChiangBangModel = this.GetGameObject("ChiangBangModel");
		this.m_ShengHuiModel = this.GetGameObject("ShengHuiModel");
		this.m_LeftFlowerUI = this.GetGameObject("LeftFlowerUI");
		this.m_Grid = this.GetGrid("Grid");
		this.m_norank = this.GetGameObject("norank");
		this.m_NoInfoObj = this.GetGameObject("NoInfoObj");
		this.m_ShareBtn = this.GetTMButton("ShareBtn");
		this.m_NoInfoLb = this.GetLabel("NoInfoLb");
		this.m_bg = this.GetNetImage("bg");
		this.m_flowerLb = this.GetLabel("flowerLb");
		this.renWuModalShow = this.m_RenWuModel.GetComponent<Modal3DShow>();
		this.chiBangModalShow = this.m_ChiangBangModel.GetComponent<Modal3DShow>();
		this.shengHuiModalShow = this.m_ShengHuiModel.GetComponent<Modal3DShow>();
		this.RefreshChongBai();
		this.m_chongbaiBtn.isEnabled = (Global.Data.roleData.AdorationCount < 10);
		this.m_RefreshRule.text = this.GetRefreshRuleStr();
		this.InitUIEvent();
		this.RequestRankData();
		this.RefreshStaticInfo();
	}

	/// <summary>
	/// The default hides the flower widgets and sets the shared background image; subclasses
	/// override it to show their own. The null checks let prefabs without these widgets work.
	/// </summary>
	protected virtual void RefreshStaticInfo()
	{
		if (this.m_LeftFlowerUI != null)
		{
			this.m_LeftFlowerUI.SetActive(false);
		}
		if (this.m_flowerLb != null)
		{
			this.m_flowerLb.gameObject.SetActive(false);
		}
		if (this.m_bg != null)
		{
			this.m_bg.URL = "NetImages/GameRes/MU2ImagesNew/Rank/PaiHanGPeiTu.png";
		}
	}

	protected virtual string GetNoRankInfoStr()
	{
		return Localization.Get("STR_MUQIANWUSHANGBANGXIN886");
	}

	/// <summary>
	/// Writes the own-count label as count/10, so AdorationCount 3 shows "3/10". At 10 or more it
	/// shows a greyed 10/10 and hides every recorded row's chongbai button.
	/// </summary>
	private void RefreshChongBai()
	{
		if (Global.Data.roleData.AdorationCount >= 10)
		{
			this.m_chongbaiMine.text = string.Concat(new object[]
			{
				"[8e8e8f]",
				10,
				"/",
				10
			});
			this.SetAllChongBaiBtnActive(false);
		}
		else
		{
			this.m_chongbaiMine.text = string.Concat(new object[]
			{
				Global.Data.roleData.AdorationCount,
				"/",
				10
			});
		}
	}

	/// <summary>
	/// Records this instance as Inst and closes an already-open copy so its rows and coroutines are
	/// dropped. It then loads the prefab again and plays the open sound.
	/// </summary>
	public override void Open()
	{
		RankUILogic.m_inst = this;
		this.m_bIsFullScreenUI = true;
		if (base.isOpen())
		{
			this.Close();
		}
		base.Open();
		base.LoadUIByPath(UIConst.UI_RANK_PATH);
		this.OpenForm();
		RalroTia.RalroTiaManager.Instance.PlaySound("INTERFACE_Mainmenu_OpenRank", 1f, 0f, false);
	}

	/// <summary>
	/// The top button acts on the currently selected role; tapping the detail sprite asks for that
	/// role's details.
	/// </summary>
	private void InitUIEvent()
	{
		this.m_chongbaiBtn.MouseLeftButtonUp = new ButtonUpEventHandler(this.ReqestChongBai);
		UIEventListener.Get(this.m_playerDetail.gameObject).onClick = new UIEventListener.VoidDelegate(this.RequestLookOther);
	}

	/// <summary>
	/// Handles the reply after a chongbai: stores the new own count globally, shows the received
	/// count, and redraws the counter. With _myAdmireCount 10, remaining is 0 and the button is
	/// disabled; counts below 10 leave isEnabled unchanged here.
	/// </summary>
	public void RefreshChongInfo(int _beiAdmireCount, int _myAdmireCount)
	{
		Global.Data.roleData.AdorationCount = _myAdmireCount;
		this.m_chongbaiTheirs.text = string.Format(Localization.Get("STR_BEICHONGBAICISHU6620"), _beiAdmireCount.ToString());
		int remaining = 10 - _myAdmireCount;
		this.RefreshChongBai();
		if (remaining <= 0)
		{
			this.m_chongbaiBtn.isEnabled = false;
		}
	}

	public virtual void RequestLookOther(GameObject obj)
	{
		ITopListUI.instance.RequestLookOther(this._currentSelecetedRoleID);
	}

	public void ReqestChongBai(GameObject obj)
	{
		ITopListUI.instance.ReqestChongBai(this._currentSelecetedRoleID);
	}

	/// <summary>
	/// Null data is ignored. The own rank is refreshed before the list, and the counter comes last
	/// so a full count can hide buttons on the rows just bound.
	/// </summary>
	public void RefreshRankInfo(Server.Data.PaiHangData _data)
	{
		if (_data == null)
		{
			return;
		}
		this.RefreshMyRankNum((ITopListUI.RankType)_data.PaiHangType);
		this.InitItemList(_data);
		this.RefreshChongBai();
	}

	private void RefreshMyRankNum(ITopListUI.RankType _type)
	{
		// Stays 0 when ITopListUI.instance is missing, which takes the no-rank branch.
		int rank = 0;
		if (ITopListUI.instance != null)
		{
			rank = ITopListUI.instance.GetSelfRankNum(_type);
		}
		// A positive rank shows its number; 0 or less shows the norank marker and empties the
		// label.
		if (rank > 0)
		{
			this.m_myrank.text = rank.ToString();
			this.m_norank.SetActive(false);
			this.m_chongbaiBtn.gameObject.transform.localPosition = new Vector3(-90f, -305f, 0f);
		}
		else
		{
			this.m_myrank.text = string.Empty;
			this.m_norank.SetActive(true);
			this.m_chongbaiBtn.gameObject.transform.localPosition = new Vector3(-90f, -305f, 0f);
		}
	}

	private void InitItemList(Server.Data.PaiHangData data)
	{
		// For a missing or empty list, hides the received-count panel and the detail sprite and
		// shows the no-info text. m_Data keeps its previous value and no row is selected.
		if (data.PaiHangList == null || data.PaiHangList.Count == 0)
		{
			this.m_chongbaiTheirs.transform.parent.gameObject.SetActive(false);
			this.m_playerDetail.gameObject.SetActive(false);
			this.m_NoInfoObj.SetActive(true);
			this.m_NoInfoLb.text = this.GetNoRankInfoStr();
			return;
		}
		this.m_chongbaiTheirs.transform.parent.gameObject.SetActive(true);
		this.m_playerDetail.gameObject.SetActive(true);
		this.m_NoInfoObj.SetActive(false);
		this.SortListItem(data);
		// Stored after sorting so InitItemInfo and SetSelectItem read the type of the list being
		// shown.
		this.m_Data = data;
		bool recover = false;
		bool animEnable = !recover;
		// Ranks are 1-based list positions after SortListItem; the third entry gets rank 3.
		ListView<RankUILogic.PaiHangRankItemUIData> listView = new ListView<RankUILogic.PaiHangRankItemUIData>();
		for (int i = 0; i < data.PaiHangList.Count; i++)
		{
			RankUILogic.PaiHangRankItemUIData rankItemData = new RankUILogic.PaiHangRankItemUIData();
			rankItemData.itemData = data.PaiHangList[i];
			rankItemData.rank = i + 1;
			rankItemData.animEnable = animEnable;
			RankUILogic.PaiHangRankItemUIData item = rankItemData;
			listView.Add(item);
		}
		XWrapContent wrapContent = this.m_Grid.GetComponent<XWrapContent>();
		// The wrap content calls this whenever a row object is bound to an entry, including reuse
		// while scrolling.
		wrapContent.RefreshDataDel = delegate(GameObject item, object i)
		{
			RankUILogic.PaiHangRankItemUIData itemUIData = i as RankUILogic.PaiHangRankItemUIData;
			TweenScale tweenScale = item.transform.GetChild(0).GetComponent<TweenScale>();
			int index = itemUIData.rank - 1;
			// Only the first five entries animate, and each only once. The delay is 0.3 s plus 0.1
			// s per index, so rank 3 gives index 2 and 0.5 s. animEnable is then cleared on the
			// entry, so a later rebinding, or any rank above 5, snaps the tween to its end.
			if (index < 5 && itemUIData.animEnable)
			{
				((UITweener)tweenScale).delay = 0.3f + (float)index * 0.1f;
				((UITweener)tweenScale).PlayForward();
				itemUIData.animEnable = false;
			}
			else
			{
				((UITweener)tweenScale).ResetToEnd();
			}
			this.InitItemInfo(item.transform, itemUIData);
		};
		wrapContent.InitItemData(listView);
		UIScrollView scrollView = this.m_Grid.transform.parent.GetComponent<UIScrollView>();
		if (recover)
		{
			base.StartCoroutine(this.YieldToRecover(this.m_ContextData, scrollView, listView), "RankUILogic_YieldToRecover", false);
		}
		else
		{
			// Selects the top entry, which sets _currentSelectRank to 1 and requests that role's
			// data.
			this.SetSelectItem(listView[0].itemData, listView[0].rank);
		}
	}

	/// <summary>
	/// Waits 0.5 s and two frame ends so the wrap content has laid out its rows before selecting
	/// and restoring the scroll. selectRank is 1-based, so rank 4 selects index 3. An index past
	/// the end of the list skips the selection but still restores the scroll.
	/// </summary>
	private System.Collections.IEnumerator YieldToRecover(RankUILogic.UIRankContextData context, UIScrollView sv, ListView<RankUILogic.PaiHangRankItemUIData> rankDataListView)
	{
		yield return new WaitForSeconds(0.5f);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		int defaultSelectIdx = 0;
		if (context != null)
		{
			defaultSelectIdx = context.selectRank - 1;
			if (defaultSelectIdx < rankDataListView.Count)
			{
				this.SetSelectItem(rankDataListView[defaultSelectIdx].itemData, rankDataListView[defaultSelectIdx].rank);
			}
			if (sv)
			{
				sv.LoadContext(context.scrollContextData);
			}
		}
		yield break;
	}

	/// <summary>
	/// The getter builds a fresh snapshot on each call with the scrollbar value and the selected
	/// rank, but no scrollContextData. The setter only stores a context for recovery.
	/// </summary>
	public RankUILogic.UIRankContextData ContextData
	{
		get
		{
			UIScrollView sv = this.m_Grid.transform.parent.GetComponent<UIScrollView>();
			RankUILogic.UIRankContextData context = new RankUILogic.UIRankContextData();
			if (sv)
			{
				context.barVal = sv.verticalScrollBar.value;
			}
			context.selectRank = this._currentSelectRank;
			return context;
		}
		set
		{
			this.m_ContextData = value;
		}
	}

	private void InitItemInfo(Transform trans, RankUILogic.PaiHangRankItemUIData data)
	{
		this.InitItemInfo(trans, data.rank, data.itemData);
	}

	/// <summary>
	/// Fills one row from its entry. It runs for fresh and recycled rows, so each widget state is
	/// set on both branches rather than carried over from an earlier binding.
	/// </summary>
	private void InitItemInfo(Transform trans, int rank, Server.Data.PaiHangItemData data)
	{
		if (this.rankDir.ContainsKey(data.RoleID))
		{
			this.rankDir[data.RoleID] = trans;
		}
		else
		{
			this.rankDir.Add(data.RoleID, trans);
		}
		GameObject root = trans.gameObject;
		ShowNetImage icon = this.GetNetImage("icon", root);
		ShowNetImage profession = this.GetNetImage("profession", root);
		UILabel playerName = this.GetLabel("playername", root);
		WrapLabel lbLevel = this.GetGameObject("WrapLabel", root).GetComponent<WrapLabel>();
		UILabel rankNum = this.GetLabel("ranknum", root);
		UILabel zhanMeng = this.GetLabel("zhanMengLb", root);
		UISprite rankIcon = this.GetSprite("rankicon", root);
		GameObject isMe = this.GetGameObject("isme", root);
		GameObject hasChongBai = this.GetGameObject("hasChongBai", root);
		GameObject lunchFromParent = this.GetGameObject("LunchFromCenterParent", root);
		UISprite vipSprite = this.GetSprite("QQVip", root);
		UISprite videoVipSprite = this.GetSprite("TencentVedioVip", root);
		UIGrid vipFlagGrid = this.GetGrid("VIPFlagGrid", root);
		TMButton btn = this.GetTMButton("chongbaiBtn", root);
		// The per-row button targets this row's role, not the current selection.
		btn.MouseLeftButtonUp = delegate(GameObject e)
		{
			ITopListUI._lastRankDataTime[12] = 0L;
			ITopListUI.instance.ReqestChongBai(data.RoleID);
		};
		bool hasAdmired = ITopListUI.instance.CheckIsHaveAdmired(data.RoleID);
		bool maxAdmired = Global.Data.roleData.AdorationCount >= 10;
		// Shown only when the window allows it, this role has not been chosen yet, the rank is 10
		// or better and the own count is below 10. Rank 11 never shows it, and cross-server types
		// hide it again below.
		btn.gameObject.SetActive(this.showChongBai && !hasAdmired && rank <= 10 && !maxAdmired);
		hasChongBai.SetActive(hasAdmired);
		isMe.SetActive(data.RoleID == Global.Data.RoleID);
		// Ranks 1 to 3 use a medal sprite named by rank, so rank 2 gives PaiHang_MingCi_02. Rank 4
		// and beyond show the number as text.
		if (rank < 4)
		{
			rankNum.gameObject.SetActive(false);
			rankIcon.gameObject.SetActive(true);
			rankIcon.spriteName = "PaiHang_MingCi_0" + rank;
			rankIcon.MakePixelPerfect();
		}
		else
		{
			rankNum.gameObject.SetActive(true);
			rankIcon.gameObject.SetActive(false);
			rankNum.text = rank.ToString();
		}
		// Platform badges are changed only while sharing is on; otherwise they keep their prefab
		// state.
		if (ShareManager.ShareOpen)
		{
			bool startUpCenter = data.StartUpCenter == 1;
			lunchFromParent.SetActive(startUpCenter);
			LunchFromGameCenterComponent lunchFromGameCenterComponent = null;
			if (startUpCenter)
			{
				lunchFromGameCenterComponent = LunchFromGameCenterComponent.CreateInstance(lunchFromParent);
				if (null != lunchFromGameCenterComponent)
				{
					lunchFromGameCenterComponent.Init(PlatSDKMgr.MsdkPlatform);
					lunchFromGameCenterComponent.size = LunchFromGameCenterComponent.ItemSize.Small;
					lunchFromGameCenterComponent.EnableClick = true;
					lunchFromGameCenterComponent.LunchFromCenter = true;
				}
			}
			// On ePlatform_QQ, QQVip values 1 and 2 pick different sprites and any other value
			// hides the badge. On ePlatform_Weixin the badge follows StartUpCenter, and any other
			// platform hides it.
			switch (PlatSDKMgr.MsdkPlatform)
			{
			case ePlatform.ePlatform_QQ:
				if (data.QQVip != 1)
				{
					if (data.QQVip != 2)
					{
						vipSprite.gameObject.SetActive(false);
					}
					else
					{
						vipSprite.gameObject.SetActive(true);
						vipSprite.spriteName = "TouXiang_CJ";
						vipSprite.MakePixelPerfect();
					}
				}
				else
				{
					vipSprite.gameObject.SetActive(true);
					vipSprite.spriteName = "TouXiang_SQ";
					vipSprite.MakePixelPerfect();
				}
				break;
			case ePlatform.ePlatform_Weixin:
				if (startUpCenter)
				{
					vipSprite.gameObject.SetActive(true);
					vipSprite.spriteName = "TouXiang_WX";
					vipSprite.MakePixelPerfect();
				}
				else
				{
					vipSprite.gameObject.SetActive(false);
				}
				break;
			default:
				vipSprite.gameObject.SetActive(false);
				break;
			}
			if (data.TencentVedioVip == 1)
			{
				videoVipSprite.gameObject.SetActive(ShareManager.TecentVideoOpen);
			}
			else
			{
				videoVipSprite.gameObject.SetActive(false);
			}
			// Repositioning after the badges are toggled lets the visible flags close the gaps.
			if (vipFlagGrid != null)
			{
				vipFlagGrid.repositionNow = true;
			}
		}
		if (profession != null)
		{
			profession.ShowImage(TouXianUILogic.GetZhiYeTitleTextureName(data.Occupation, data.ZhuanZhiLevel));
		}
		if (this.m_Data != null)
		{
			ITopListUI.RankType rankType = (ITopListUI.RankType)this.m_Data.PaiHangType;
			// In cross-server lists, players from a server other than the own ZoneID get a
			// coloured tag with a platform letter and their ServerID. For example, ServerID 5 on
			// ePlatform_QQ gives "[7ae47a][Q5][-] " before the name. The row button is hidden for
			// these types.
			if (rankType == ITopListUI.RankType.KuaFu || rankType == ITopListUI.RankType.KuaFuJingJiChangRank)
			{
				if (Global.Data.ServerData != null)
				{
					Global.Data.ServerData.GetServerInfo(data.ServerID);
				}
				if (data.ServerID != Global.Data.roleData.ZoneID)
				{
					if (PlatSDKMgr.MsdkPlatform == ePlatform.ePlatform_QQ)
					{
						playerName.text = string.Concat(new object[]
						{
							"[7ae47a][Q",
							data.ServerID.ToString(),
							"][-] ",
							data.RoleName
						});
					}
					else if (PlatSDKMgr.MsdkPlatform == ePlatform.ePlatform_Weixin)
					{
						playerName.text = string.Concat(new object[]
						{
							"[7ae47a][W",
							data.ServerID.ToString(),
							"][-] ",
							data.RoleName
						});
					}
					else
					{
						playerName.text = string.Concat(new object[]
						{
							"[7ae47a][Y",
							data.ServerID.ToString(),
							"][-] ",
							data.RoleName
						});
					}
				}
				else
				{
					playerName.text = data.RoleName;
				}
				btn.gameObject.SetActive(false);
			}
			else
			{
				playerName.text = data.RoleName;
			}
		}
		else
		{
			playerName.text = data.RoleName;
		}
		if (icon != null)
		{
			// The head icon uses the base occupation from CalcOriginalOccupationID together with
			// openid and the icon URL.
			this.SetHeadIconTex(icon.gameObject, Global.CalcOriginalOccupationID(data.Occupation), data.openid, data.headIconURL, 80, 80, 5, true, true, true);
		}
		// The subclass texts fill the two-part label, and Execute lays it out once both are set.
		lbLevel.lb1.text = this.GetItemContentTitle(data);
		lbLevel.lb2.text = this.GetItemContent(data);
		lbLevel.Execute();
		// A row click selects this entry with the rank captured at bind time.
		UIEventListener.Get(trans.gameObject).onClick = delegate(GameObject obj)
		{
			this.SetSelectItem(data, rank);
		};
		UIToggle toggleSelf = trans.GetComponent<UIToggle>();
		if (toggleSelf)
		{
			// The toggle mirrors the stored selection, so a recycled row shows as selected only
			// when its rank equals _currentSelectRank.
			toggleSelf.Set(this._currentSelectRank == rank);
		}
		// A null or empty FactionName falls back to the localized "none" text.
		zhanMeng.text = string.Format(Localization.Get("STR_ZHANMENG6621"), (!string.IsNullOrEmpty(data.FactionName)) ? data.FactionName : Localization.Get("STR_Common_None"));
	}

	/// <summary>
	/// Stores the role and rank first so later requests and SaveContext see them. Types 20 and 28
	/// go to SpriteOtherInfo with the server id. Types 25 to 27 refresh the preview from the list
	/// entry and then fetch role data, and all other types only fetch role data.
	/// </summary>
	private void SetSelectItem(Server.Data.PaiHangItemData data, int rank)
	{
		this._currentSelecetedRoleID = data.RoleID;
		this._currentSelectRank = rank;
		if (this.m_Data != null && (this.m_Data.PaiHangType == 20 || this.m_Data.PaiHangType == 28))
		{
			GameInstance.Game.SpriteOtherInfo(data.RoleID, data.ServerID, AskRoleSelect.TopList);
		}
		else if (this.m_Data.PaiHangType == 25 || this.m_Data.PaiHangType == 26 || this.m_Data.PaiHangType == 27)
		{
			this.RefreshShowModel(data);
			ITopListUI.instance.GetRoleData(data.RoleID);
		}
		else
		{
			ITopListUI.instance.GetRoleData(data.RoleID);
		}
	}

	protected virtual void RefreshShowModel(Server.Data.PaiHangItemData _data)
	{
	}

	/// <summary>
	/// Walks only the rows recorded in rankDir; rows that were never bound are not reached.
	/// </summary>
	public void SetAllChongBaiBtnActive(bool active)
	{
		if (this.rankDir != null)
		{
			foreach (KeyValuePair<int, Transform> kvp in this.rankDir)
			{
				TMButton btn = this.GetTMButton("chongbaiBtn", kvp.Value.gameObject);
				if (btn)
				{
					btn.gameObject.SetActive(active);
				}
			}
		}
	}

	/// <summary>
	/// Handles the role data reply for the selection: shows its received count, then rebuilds the
	/// preview through the overridable RefreshShowModel. Null is ignored.
	/// </summary>
	public void RefreshModel(Server.Data.RoleData4Selector _data)
	{
		if (_data == null)
		{
			return;
		}
		this.m_chongbaiTheirs.text = string.Format(Localization.Get("STR_BEICHONGBAICISHU6620"), _data.AdmiredCount.ToString());
		this.RefreshShowModel(_data);
	}

	/// <summary>
	/// The default preview clears the character holder and destroys its children, shows it and
	/// hides the other two holders. It then loads the role at a fixed position with a 180° yaw.
	/// </summary>
	protected virtual void RefreshShowModel(Server.Data.RoleData4Selector _data)
	{
		if (null != this.renWuModalShow)
		{
			this.renWuModalShow.ClearAllChildren();
			int childCount = this.renWuModalShow.transform.childCount;
			// Destroy takes effect at the end of the frame, so GetChild(i) stays valid for the
			// whole loop.
			for (int i = 0; i < childCount; i++)
			{
				UnityEngine.Object.Destroy(this.renWuModalShow.transform.GetChild(i).gameObject);
			}
		}
		int luolanFashionWingID = Global.GetLuolanFashionWingID(_data.FashionWingsID);
		if (this.renWuModalShow != null)
		{
			this.renWuModalShow.gameObject.SetActive(true);
		}
		this.chiBangModalShow.gameObject.SetActive(false);
		this.shengHuiModalShow.gameObject.SetActive(false);
		// Builds the shield info once from the "level|star" string when it is missing, so "3|2"
		// gives Level 3 and Star 2. A field whose text fails to parse becomes 0, and a string
		// without '|' leaves both fields as constructed.
		if (_data.MyShieldData == null && _data.ShieldData != null)
		{
			_data.MyShieldData = new ShieldData();
			_data.MyShieldData.IsOpen = true;
			_data.MyShieldData.IsEquip = true;
			string[] parts = _data.ShieldData.Split(new char[]
			{
				'|'
			});
			if (parts != null && parts.Length > 1)
			{
				int.TryParse(parts[0], out _data.MyShieldData.Level);
				int.TryParse(parts[1], out _data.MyShieldData.Star);
			}
		}
		if (this.renWuModalShow != null)
		{
			UIHelper.LoadUISceneRoleRes(this.renWuModalShow, _data.RoleID, _data.Occupation, _data.RoleSex, _data.RoleName, _data.GoodsDataList, null, _data.MyWingData, _data.MyShieldData, _data.RoleEquipDataDic, 1.8f, luolanFashionWingID, null, new Vector3(-2f, 5.1f, -17.6f), new Vector3(0f, 180f, 0f), _data.HunQiSuit, _data.PKPoint, _data.surfaceList, null, GHAStageType.None, 0, _data.ExteriorGoodsList);
		}
	}

	/// <summary>
	/// Maps occupation 0 to 3 to an icon path; any other value falls back to the path used for 0.
	/// </summary>
	public static string GetJobStrByInt(int _Ocu)
	{
		if (_Ocu == 0)
		{
			return "NetImages/GameRes/MU2ImagesNew/Occupation/Icon/HuiBiao_ZhanShi.png";
		}
		if (_Ocu == 1)
		{
			return "NetImages/GameRes/MU2ImagesNew/Occupation/Icon/HuiBiao_FaShi.png";
		}
		if (_Ocu == 2)
		{
			return "NetImages/GameRes/MU2ImagesNew/Occupation/Icon/HuiBiao_GongShou.png";
		}
		if (_Ocu == 3)
		{
			return "NetImages/GameRes/MU2ImagesNew/Occupation/Icon/HuiBiao_ShengDaoShi.png";
		}
		return "NetImages/GameRes/MU2ImagesNew/Occupation/Icon/HuiBiao_ZhanShi.png";
	}

	/// <summary>
	/// After a chongbai on roleId, marks that role's row as done and hides its button. Roles
	/// without a recorded row are ignored.
	/// </summary>
	public void RefreshChongBai(int roleId)
	{
		if (this.rankDir != null)
		{
			Transform itemTrans;
			if (this.rankDir.TryGetValue(roleId, out itemTrans))
			{
				this.GetGameObject("hasChongBai", itemTrans.gameObject).SetActive(true);
				TMButton btn = this.GetTMButton("chongbaiBtn", itemTrans.gameObject);
				btn.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Drops the row map and stops the panel's coroutines, so a pending YieldToRecover cannot touch
	/// rows after the window closes.
	/// </summary>
	public override void Close()
	{
		if (this.rankDir != null)
		{
			this.rankDir.Clear();
		}
		this.rankDir = null;
		if (this.aTmUIPanel)
		{
			this.aTmUIPanel.StopAllCoroutines();
		}
		base.Close();
	}

	/// <summary>
	/// Captures the scroll state from the nearest parent scroll view together with the 1-based
	/// selected rank.
	/// </summary>
	public ContextDataBase SaveContext()
	{
		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(this.m_Grid.gameObject);
		RankUILogic.UIRankContextData result = new RankUILogic.UIRankContextData
		{
			scrollContextData = scrollView.SaveContext(),
			selectRank = this._currentSelectRank
		};
		return result;
	}

	/// <summary>
	/// Only stores the context; input that is not a UIRankContextData becomes null.
	/// </summary>
	public void LoadContext(ContextDataBase context)
	{
		this.m_ContextData = (context as RankUILogic.UIRankContextData);
	}

	/// <summary>
	/// animEnable is kept per entry, so an entry animates only on its first binding.
	/// </summary>
	public class PaiHangRankItemUIData
	{
		public Server.Data.PaiHangItemData itemData;

		public int rank;

		public bool animEnable;
	}

	public class UIRankContextData : ContextDataBase
	{
		/// <summary>
		/// barVal is filled only by the ContextData getter; SaveContext fills scrollContextData
		/// instead.
		/// </summary>
		public float barVal;

		public int selectRank;

		public ContextDataBase scrollContextData;
	}
}
