/*
 * Drives a full-screen window for recalling lapsed platform friends and sharing, backed by
 * activity data held elsewhere. Open reads the tab item stored by SetParam, so SetParam must run
 * first; if the activity is open, Open requests the server data before loading the UI.
 * OnUILoadFinish binds the widgets and builds the paged friend list, filtered by the LastLoginDay
 * value parsed from the tab's Param. The socket reply stores award goods per award ID, which the
 * friend rows and share rewards then display. SetData refreshes counts, the lucky-wheel award
 * pool, the friend rows and the share panel, and DrawResult animates a draw over the unclaimed
 * awards.
 */
using System;
using System.Collections.Generic;
using Msdk;
using Server.Data;
using UnityEngine;
using AldaRix.Common;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

/// <summary>
/// 召回老玩家
/// </summary>
public class CallBackOldPlayerUILogic : SelroRel
{
	/// <summary>
	/// 注册网络通信处理函数: the activity's data reach the window while it is open.
	/// </summary>
	protected override void RegisterSocketEvent()
	{
		base.RegisterSocketEvent();
		// The whole byte payload is decoded as one MsgMActivityRsp and handed to
		// ResponseActivityData.
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_ACTIVITY_GET_INFO, e => ResponseActivityData(DataHelperEx.BytesToObject<MsgMActivityRsp>(e.bytesData, 0, e.bytesData.Length)));
	}

	/// <summary>
	/// These names are looked up in OnUILoadFinish, so each must match a child in the loaded UI.
	/// </summary>
	protected const string n_BtnGet = "BtnGet";
	protected const string n_refreshBtn = "refreshBtn";

	protected const string n_inviteNumLb = "inviteNumLb";
	protected const string n_reminTimesLb = "reminTimesLb";
	protected const string n_openTimeLb = "openTimeLb";
	
	protected const string n_HavePlayerObj = "HavePlayerObj";
	protected const string n_NoPlayerStateObj = "NoPlayerStateObj";
	protected const string n_PlayerItem = "PlayerItem";
	protected const string n_AwardGrid = "AwardGrid";
	protected const string n_PlayerGrid = "PlayerGrid";
	protected const string n_ActivityOpenObj = "ActivityOpenObj";
	protected const string n_ActivityCloseObj = "ActivityCloseObj";
	
	/// <summary>
	/// Unlike the names above, these are looked up inside each cloned friend row rather than from
	/// the window root.
	/// </summary>
	protected const string n_inviteBtn = "inviteBtn";
	protected const string n_getAwardBtn = "getAwardBtn";
	protected const string n_playerNameLabel = "playerNameLabel";
	protected const string n_playerLevelLabel = "playerLevelLabel";
	protected const string n_QinPengItemIcon = "QinPengItemIcon";
	protected const string n_inviteStateObj = "inviteStateObj";
	protected const string n_NotAwardObj = "NotAwardObj";
	protected const string n_CanAwardObj = "CanAwardObj";
	protected const string n_playerItemGrid = "playerItemGrid";
	
	
	protected TMButton m_BtnGet;
	protected TMButton m_refreshBtn;

	protected UILabel m_inviteNumLb;
	protected UILabel m_reminTimesLb;
	protected UILabel m_openTimeLb;
	
	protected GameObject m_HavePlayerObj;
	protected GameObject m_NoPlayerStateObj;
	protected GameObject m_PlayerItem;
	protected UIGrid m_AwardGrid;
	protected UIGrid m_PlayerGrid;
	protected GameObject m_ActivityOpenObj;
	protected GameObject m_ActivityCloseObj;
	
	/// <summary>
	/// DrawResult creates this on the first draw that has more than one candidate. Update drives it
	/// and Close destroys it.
	/// </summary>
	private LuckyWheel mLuckyWheel;
	
	/// <summary>
	/// Entry i is built on AwardGrid child i and stands for AwardPool entry i. DrawResult relies on
	/// that index match.
	/// </summary>
	private ListView<LuckyWheelItem> mAwardItems = new ListView<LuckyWheelItem>();	//所有的Award列表
	
	/// <summary>
	/// Friend rows cloned from m_PlayerItem. Inactive rows are reused before new ones are cloned.
	/// </summary>
	private List<GameObject> mPlayerItemList = new List<GameObject>();
	
	/// <summary>
	/// Close nulls this, which is why NextPage checks it for null.
	/// </summary>
	private List<PersonInfo> mPlayerDataPool = new List<PersonInfo>();	//所有可用的roleData List
	
	
	/// <summary>
	/// -1 means no page is shown yet, so the next NextPage lands on page 0. mMaxPage stays -1 until
	/// SetPlayerDataPool computes it.
	/// </summary>
	private int mCurPage = -1;	//当前第几页
	private int mMaxPage = -1;
	/// <summary>
	/// With one friend per page, the page count equals the friend count and each refresh click
	/// moves to the next friend.
	/// </summary>
	private readonly int PLAYER_SHOWNUM_PERPAGE = 1;	//每页显示的数量

	private QWActivityUnit mActivityData;
	
	private MActivityTabItem mActivityTab;

	/// <summary>
	/// This stays null until ResponseActivityData runs, and until then the award grids are cleared
	/// instead of filled.
	/// </summary>
	private MsgMActivityRsp mActivityRspData;

	private int _inviteAwardID = -1;						//召回奖励ID

	public int InviteAwardID
	{
		get
		{
			// Each value is parsed from Param on first use. With Param "101,3,7,14|202,1" this
			// getter yields 101, and the others yield 3, 7, 14, 202 and 1. A failed parse,
			// including a null tab, leaves -1, so parsing and logging repeat on every access.
			if (_inviteAwardID < 0)
			{
				try
				{
					_inviteAwardID = int.Parse(mActivityTab.Param.Split('|')[0].Split(',')[0]);
				}
				catch (Exception)
				{
					MUDebug.LogError("解析 ActivityData InviteAwardID 失败");
				}
			}
			return _inviteAwardID;
		}
	}
	
	public int _inviteAwardMaxCount = -1;	//召回小伙伴领取召回奖励最大数量
	
	public int InviteAwardMaxCount
	{
		get
		{
			if (_inviteAwardMaxCount < 0)
			{
				try
				{
					_inviteAwardMaxCount = int.Parse(mActivityTab.Param.Split('|')[0].Split(',')[1]);
				}
				catch (Exception)
				{
					MUDebug.LogError("解析 ActivityData InviteAwardMaxCount 失败");
				}
			}
			return _inviteAwardMaxCount;
		}
	}
	
	public int _inviteDeadLineDay = -1;		//召回奖励截止时间：平台好友超过此时间未登录，将被新的老玩家特权批次覆盖
	
	public int InviteDeadLineDay
	{
		get
		{
			if (_inviteDeadLineDay < 0)
			{
				
				try
				{
					_inviteDeadLineDay = int.Parse(mActivityTab.Param.Split('|')[0].Split(',')[2]);
				}
				catch (Exception)
				{
					MUDebug.LogError("解析 ActivityData ShareAwardMaxCount 失败");
				}
			}
			return _inviteDeadLineDay;
		}
	}

	public int _LastLoginDay = -1;			//上次登录时间
	
	public int LastLoginDay
	{
		get
		{
			if (_LastLoginDay < 0)
			{
				try
				{
					_LastLoginDay = int.Parse(mActivityTab.Param.Split('|')[0].Split(',')[3]);
				}
				catch (Exception)
				{
					MUDebug.LogError("解析 ActivityData LastLoginDay 失败");
				}
			}
			return _LastLoginDay;
		}
	}
	
	public int _ShareAwardId = -1;		//分享奖励ID
	
	public int ShareAwardId
	{
		get
		{
			if (_ShareAwardId < 0)
			{
				try
				{
					// The share values come from the segment after '|'. If Param has no '|', the
					// index throws, the exception is caught and -1 is returned.
					_ShareAwardId = int.Parse(mActivityTab.Param.Split('|')[1].Split(',')[0]);
				}
				catch (Exception)
				{
					MUDebug.LogError("解析 ActivityData ShareAwardId失败");
				}
			}
			return _ShareAwardId;
		}
	}
	
	public int _ShareAwardMaxCount = -1;		//分享奖励次数
	
	public int ShareAwardMaxCount
	{
		get
		{
			if (_ShareAwardMaxCount < 0)
			{
				try
				{
					_ShareAwardMaxCount = int.Parse(mActivityTab.Param.Split('|')[1].Split(',')[1]);
				}
				catch (Exception)
				{
					MUDebug.LogError("解析 ActivityData ShareAwardMaxCount 失败");
				}
			}
			return _ShareAwardMaxCount;
		}
	}



	/// <summary>
	/// Looks the award ID up in the reply's goods dictionary, for both invite and share awards. It
	/// returns null for a null reply, a null dictionary or an unknown ID, and logs only the
	/// unknown-ID case.
	/// </summary>
	public List<GoodsData> InviteGoodsDataList(MsgMActivityRsp rsp, int inviteAwardID)
	{
		if (rsp == null || rsp.m_awardsGoods == null) {return null;}
		List<GoodsData> goodsDataList = null;
		if (rsp.m_awardsGoods.TryGetValue(inviteAwardID, out goodsDataList)) {return goodsDataList;}
		MUDebug.LogError("MsgMActivityRsp不存在的奖励数据：inviteAwardID = " + inviteAwardID);
		return null;
	}


	#region 召回奖励

	private void OnBtnGetClick(GameObject go)
	{
		CallBackActivityDataManager.RequestOldDraw();
	}
	
	private void OnrefreshBtnClick(GameObject go)
	{
		// NextPage wraps around, so this cycles through the friends endlessly.
		NextPage();
	}

	#endregion

	#region 生命周期
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindow_CallBackOldPlayerUI;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}


	private bool isActivityOpen = true;	//是否开放

	public override void Open()
	{
		// Reopening runs the full Close teardown first, so the award entries, wheel and friend
		// pool from the previous open are released.
		if (isOpen()) {Close();}
		base.Open();

		// The result is kept for OnUILoadFinish, which uses it to decide whether to build the
		// friend list and which panel to show.
		isActivityOpen = ActivityTabData.IsOpen(mActivityTab);
		
		if (isActivityOpen)
		{
			GameInstance.Game.CMD_SPR_ACTIVITY_GET_INFO(mActivityTab.ActID);
			CallBackActivityDataManager.RequestActivityData();
		}
		
		// No widget field is bound before OnUILoadFinish, so nothing here may touch the m_ fields.
		LoadUIByPath(UIConst.UI_CallBackOldPlayerUI);
		OpenForm();
	}

	public override void Close()
	{
		if (aTmUIPanel != null)
		{
			aTmUIPanel.StopAllCoroutines();
		}
		
		// Each wheel entry is destroyed and its slot nulled before the list is emptied.
		for(int i=0; i < this.mAwardItems.Count; i++)
		{
			this.mAwardItems[i].Destroy();
			this.mAwardItems[i] = null;
		}
		mAwardItems.Clear();
		
		if (mLuckyWheel != null)
		{
			mLuckyWheel.Destroy();
			mLuckyWheel = null;
		}
		
		if (mPlayerDataPool != null)
		{
			mPlayerDataPool.Clear();
			mPlayerDataPool = null;
		}
		// Only the list is emptied. GetOrCreatePlayerItem clones fresh rows for the next fill.
		if (mPlayerItemList != null)
		{
			mPlayerItemList.Clear();
		}
		
		mActivityData = null;
		mActivityTab = null;
		mActivityRspData = null;

		base.Close();
	}
	
	protected override void InitializeComponent(bool bSuccess)
	{
		if ( false == bSuccess)
		{
			Close();
			return;
		}
	}

	/// <summary>
	/// The `as` cast leaves mActivityTab null when the parameter is not an MActivityTabItem.
	/// </summary>
	public override void SetParam(object param)
	{
		base.SetParam(param);
		mActivityTab = param as MActivityTabItem;
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{
		m_BtnGet = GetTMButton(n_BtnGet);
		m_refreshBtn = GetTMButton(n_refreshBtn);


		m_inviteNumLb = GetLabel(n_inviteNumLb);
		m_reminTimesLb = GetLabel(n_reminTimesLb);
		m_openTimeLb = GetLabel(n_openTimeLb);
		m_HavePlayerObj = GetGameObject(n_HavePlayerObj);
		m_NoPlayerStateObj = GetGameObject(n_NoPlayerStateObj);
		m_PlayerItem = GetGameObject(n_PlayerItem);
		m_AwardGrid = GetGrid(n_AwardGrid);
		m_PlayerGrid = GetGrid(n_PlayerGrid);
		
		
		m_BtnGet.MouseLeftButtonUp = OnBtnGetClick;
		m_refreshBtn.MouseLeftButtonUp = OnrefreshBtnClick;
		
		m_ActivityOpenObj = GetGameObject(n_ActivityOpenObj);
		m_ActivityCloseObj = GetGameObject(n_ActivityCloseObj);
		
		
		// The share widgets must be bound here, because SetData and ResponseActivityData refresh
		// them later.
		InitSharePart();

		// Both dates use the same localized format string.
		m_openTimeLb.text = string.Format(Localization.Get("STR_HUODONGSHIJIAN324"), mActivityTab.FromDate.ToString(Localization.Get("STR_NIANYUERI6780")), mActivityTab.ToDate.ToString(Localization.Get("STR_NIANYUERI6780")));

		// When the activity is closed, no friend list is built and only the closed-state panel is
		// shown.
		if (isActivityOpen)
		{
			RefreshPlatformPlayerData();
		}
		SetActivityIsOpen(isActivityOpen);
	}
	#endregion


	public override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		// The wheel's animation advances only through this window's Update.
		if (mLuckyWheel != null)
		{
			mLuckyWheel.Update(deltaTime);
		}
	}


	#region 内部事件
	
	public void SetActivityIsOpen(bool isOpen)
	{
		m_ActivityOpenObj.SetActive(isOpen);
		m_ActivityCloseObj.SetActive(!isOpen);
	}
	
	public void RefreshPlatformPlayerData()
	{
		
		// This call can come while the window is closed, and then the widgets may not exist.
		if (!this.isOpen()) {return;}	//窗口未打开时不进行处理

		List<PersonInfo> userList = null;
		if (ShareManager.MyRelation != null)
		{
			userList = ShareManager.MyRelation.persons;
		}

		// The relation list can be null here. Filtering is left to the manager, which receives the
		// Old player type and the parsed last-login threshold.
		List<PersonInfo> vAppropriatePlayers = CallBackActivityDataManager.GetUserList(userList, CallBackActivityDataManager.PlayerType.Old, LastLoginDay);
		SetPlayerDataPool(vAppropriatePlayers);
	}
	
	
	/// <summary>
	/// 设置Award的显示
	/// </summary>
	private void SetAwardDataPool(List<ReturnAwardItem> awardGoodsList)
	{
		// Every entry is hidden first and only the first awardGoodsList.Count are shown again, so
		// a shorter pool leaves the extra entries hidden.
		for(int i=0; i < this.mAwardItems.Count; i++)
		{
			this.mAwardItems[i].SetActive(false);
		}
		
		for(int i=0; i < awardGoodsList.Count; i++)
		{
			LuckyWheelItem flipItem = null;
			// Entries are reused by index. A new icon is parented to AwardGrid child i, so the
			// grid needs at least as many children as the pool has awards.
			if (this.mAwardItems.Count > i)
			{
				flipItem = this.mAwardItems[i];
			}
			else
			{
				GoodsIcon gi = GoodIconManager.GetGoodsIcon();
				gi.SetPartent(m_AwardGrid.GetChild(i));

				// The closure captures gi, so the tip shows whatever goods the icon holds when
				// clicked.
				gi.OnMouseButtonUp = ( (GameObject s) =>
				{
					TMTools.ShowTip(gi, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, gi.goodsData, true, null, true, true);
				});
				
				flipItem = new LuckyWheelItem(gi);
				this.mAwardItems.Add(flipItem);
			}
			
			flipItem.SetActive(true);
			flipItem.SetAward(awardGoodsList[i].AwardGoods);
			// State 2 is the claimed state, the same value DrawResult treats as finished.
			if (awardGoodsList[i].State == 2)
			{
				flipItem.SetRewardDone();
			}
			else
			{
				flipItem.Reset();
			}
		}
	}


	/// <summary>
	/// Builds the wheel from the unclaimed entries and maps the server index into that shorter
	/// list. For AwardPool states [0,2,0,2,0] and rewardIdx 4, entries 1 and 3 are finished,
	/// luckList holds entries 0, 2 and 4, and calcAwardIndex becomes 4-2=2, the position of entry
	/// 4.
	/// </summary>
	public void DrawResult(int rewardIdx)
	{
		// The draw button stays disabled until onDrawFinish re-enables it.
		m_BtnGet.isEnabled = false;
		ListView<IDrawRewardItem> luckList = new ListView<IDrawRewardItem>();
		List<int> finishAwardIndexs = new List<int>();
		
		int i;
		for (i = 0; i < mActivityData.OldInviteData.InviteData.AwardPool.Count; ++i)
		{
			if (mActivityData.OldInviteData.InviteData.AwardPool[i].State == 2)
			{
				finishAwardIndexs.Add(i);
			}
		}
		
		int awardStart = -1;
		int calcAwardIndex = rewardIdx;

		// This walks mAwardItems while the finished indexes come from AwardPool, so both must be
		// the same length and order.
		for (int j = 0; j < mAwardItems.Count; ++j)
		{
			if (!finishAwardIndexs.Contains(j))
			{
				if (awardStart < 0)
				{
					awardStart = j;
				}
				luckList.Add(mAwardItems[j]);
			}
			else
			{
				if (j < rewardIdx)
				{
					--calcAwardIndex;
				}
			}
		}
		
		// With only one unclaimed entry, or none, there is nothing to spin and the result is
		// applied at once.
		if (luckList.Count > 1)
		{
			if (mLuckyWheel == null)
			{
				mLuckyWheel = new LuckyWheel();
			}
			mLuckyWheel.InitData(luckList);
			mLuckyWheel.Draw(0, 100, 1f, 1f, 0, calcAwardIndex, 0.5f);
			// The callback is set before Start, so it is in place before the wheel starts running.
			mLuckyWheel.OnFinished = onDrawFinish;
			mLuckyWheel.Start();
		}
		else
		{
			onDrawFinish(mAwardItems[rewardIdx]);
		}
	}
	
	
	/// <summary>
	/// Marks the drawn entry with a tick and queues its goods in the award-tip window. It then
	/// reapplies the manager's activity data, rebuilding the award pool and share panel but not the
	/// friend rows.
	/// </summary>
	private void onDrawFinish(IDrawRewardItem rewardItem)
	{
		m_BtnGet.isEnabled = true;
		GoodsIcon gi = rewardItem.GetGoodsIcon();
		gi.SetSelectSprite(true,GoodsIcon.GoodsIconSelectType.DuiGou);
		rewardItem.SetSelectState(true, true);
		List<GoodsData> vGoodsDataList = rewardItem.GetRewardList();
		if (vGoodsDataList != null && vGoodsDataList.Count > 0)
		{
			var goodsDataIter = vGoodsDataList.GetEnumerator();

			NotifyMsgWithGoodsData goodsDateEntry = new NotifyMsgWithGoodsData();

			goodsDateEntry.goodsDataList = vGoodsDataList;
			
			PlayZone.GetInstance().AwardTipsDatas.Add(goodsDateEntry);
			PlayZone.GetInstance().OpenAwardTipsWindow(true);
		}
		else
		{
			MUDebug.LogError("抽奖结果失败，没有对应的奖励数据");
		}
		

		SetData(CallBackActivityDataManager.ActivityData, true, false);
	}
	
	
	
	#region 玩家列表
	/// <summary>
	/// 设置可召回的玩家数据池
	/// </summary>
	/// <param name="playerDataPool"></param>
	public void SetPlayerDataPool(List<PersonInfo> playerDataPool)
	{
		
		// The caller's list is kept by reference, so the RemoveAll below also changes the caller's
		// list.
		mPlayerDataPool = playerDataPool;
		
		if (mPlayerDataPool == null || mPlayerDataPool.Count <= 0)
		{
			m_NoPlayerStateObj.SetActive(true);
			m_HavePlayerObj.SetActive(false);
			return;
		}
		
		// Null entries and the player's own account (openId equal to the user ID) are dropped. If
		// that empties the list, mMaxPage becomes 0 and NextPage shows no rows.
		mPlayerDataPool.RemoveAll((PersonInfo p) =>
		{
			return p == null || string.Equals(p.openId, Global.Data.UserID);
		});
		
		
		
		m_NoPlayerStateObj.SetActive(false);
		m_HavePlayerObj.SetActive(true);
		
		//计算最大页数
		
		ResetPage();
		
		// Ceiling division. For example, 7 friends at 3 per page give 7/3+1 = 3 pages.
		if (mPlayerDataPool.Count %PLAYER_SHOWNUM_PERPAGE == 0)
		{
			mMaxPage = (int)(mPlayerDataPool.Count / PLAYER_SHOWNUM_PERPAGE);
		}
		else
		{
			mMaxPage = (int)(mPlayerDataPool.Count / PLAYER_SHOWNUM_PERPAGE) + 1;
		}
		
		// ResetPage set mCurPage to -1, so this shows page 0.
		NextPage();
		
	}

	/// <summary>
	/// 刷新当前已从池中提取并在显示的玩家数据显示
	/// </summary>
	public void RefreshShowPlayerItems()
	{
		
		for(int i=0; i<mPlayerItemList.Count; i++)
		{
			if (mPlayerItemList[i].activeSelf)
			{
				// Each row is rebound from the PersonInfo that SetPlayerItemData stored on it.
				PersonInfo roleData = Global.GetParamOb<PersonInfo>(mPlayerItemList[i]);
				SetPlayerItemData(mPlayerItemList[i], roleData);
			}
		}
	}

	/// <summary>
	/// 只刷新物品奖励状态
	/// </summary>
	private void RefreshItemAward()
	{
		for(int i=0; i<mPlayerItemList.Count; i++)
		{
			if (mPlayerItemList[i].activeSelf)
			{
				PersonInfo roleData = Global.GetParamOb<PersonInfo>(mPlayerItemList[i]);
				// Only the award icons and claim markers are redrawn. Names, head icons and invite
				// state are left as they are.
				RefreshInviteAwardState(mPlayerItemList[i]);
			}
		}
	}
	#endregion
	
	#region 页数处理

	
	//重置翻页
	private void ResetPage()
	{
		mCurPage = -1;
	}
	
	private void NextPage()
	{
		if (mPlayerDataPool == null || mMaxPage <= 0) {return;}
		
		// The page wraps around. With 3 pages, page 2 goes back to 0. With a single page, 0 maps
		// to 0 and the method returns, so refreshing changes nothing.
		int temPage = (mCurPage + 1) % mMaxPage;
		
		if (temPage == mCurPage){return;}
		
		mCurPage = temPage;
		
		int rangeCount = 0;
		
		// Only the last page can be partial. For 7 friends at 3 per page, page 2 holds 7%3=1
		// friend, and when the count divides evenly the last page is full.
		if (mCurPage == mMaxPage - 1)
		{
			
			int tempcalc = mPlayerDataPool.Count % PLAYER_SHOWNUM_PERPAGE;
			rangeCount = tempcalc == 0 ? PLAYER_SHOWNUM_PERPAGE : tempcalc;
		}
		else
		{
			rangeCount = PLAYER_SHOWNUM_PERPAGE;
		}
		
		List<PersonInfo> rangeRoleList = mPlayerDataPool.GetRange(mCurPage * PLAYER_SHOWNUM_PERPAGE, rangeCount);
		
		ShowPlayerList(rangeRoleList);
		
	}
	#endregion
	
	//设置展示玩家列表
	private void ShowPlayerList(List<PersonInfo> roleList)
	{
		//所有之前显示过的都先隐藏
		
		
		for(int i=0; i < mPlayerItemList.Count; i++)
		{
			// All rows are hidden first, so GetOrCreatePlayerItem finds them inactive and hands
			// them out again in list order.
			mPlayerItemList[i].gameObject.SetActive(false);
		}
		
		for(int i=0; i<roleList.Count; i++)
		{
			
			GameObject itemGO = GetOrCreatePlayerItem();
			SetPlayerItemData(itemGO, roleList[i]);
			
		}
		
		
	}
	
	
	private GameObject GetOrCreatePlayerItem()
	{
		GameObject vTrans = null;
		
		for(int i=0; i<mPlayerItemList.Count; i++)
		{
			if (!mPlayerItemList[i].activeSelf)
			{
				vTrans = mPlayerItemList[i];
				break;
			}
		}
		
		// This uses Unity's object truth test, so a destroyed row also counts as missing and a new
		// one is cloned.
		if (!vTrans)
		{
			vTrans = CreateItem();
			mPlayerItemList.Add(vTrans);
		}
		
		vTrans.SetActive(true);

		// Asks the grid to lay out its children again, since a row may have changed visibility.
		m_PlayerGrid.repositionNow = true;
		return vTrans;
		
	}

	private GameObject CreateItem()
	{
		// Clones the row template as a new child of the player grid.
		GameObject temGO = NGUITools.AddChild(m_PlayerGrid.gameObject, m_PlayerItem);
		m_PlayerGrid.repositionNow = true;
		return temGO;
	}
	
	private void SetPlayerItemData(GameObject itemGo, PersonInfo personInfo)
	{
		// The PersonInfo is stored on the row so the refresh methods can read it back later.
		Global.SetParamOb<PersonInfo>(itemGo, personInfo);
		
		UILabel playerNameLabel = null;
		UILabel playerLevelLabel = null;
		UITexture QinPengItemIcon = null;
		UIGrid playerItemGrid = null;
		TMButton inviteBtn = null;
		TMButton getAwardBtn = null;
		GameObject inviteStateObj = null;
		GameObject NotAwardObj = null;
		GameObject CanAwardObj = null;
		
		playerNameLabel = GetLabel(n_playerNameLabel, itemGo);
		playerLevelLabel = GetLabel(n_playerLevelLabel, itemGo);
		QinPengItemIcon = GetUITexture(n_QinPengItemIcon, itemGo);
		playerItemGrid = GetGrid(n_playerItemGrid, itemGo);
		inviteBtn = GetTMButton(n_inviteBtn, itemGo);
		getAwardBtn = GetTMButton(n_getAwardBtn, itemGo);
		inviteStateObj = GetGameObject(n_inviteStateObj, itemGo);
		NotAwardObj = GetGameObject(n_NotAwardObj, itemGo);
		CanAwardObj = GetGameObject(n_CanAwardObj, itemGo);
		
		PlatformType platform = ShareManager.GetPlatformType();
		OSType os = ShareManager.GetOSType();
		QWUnit playerData = Global.Data.GetServerRoleData(personInfo.openId, platform, os);
		// A missing role is only logged here, and the code below still reads its level and
		// occupation.
		if (playerData == null)
		{
			MUDebug.LogError("找不到指定的平台好友数据： " + personInfo.openId);
		}
		playerNameLabel.text = personInfo.nickName;
		playerLevelLabel.text = Global.SetLevel(playerData.level);
		
		// All rows share these handlers. The openId stored on each button tells the handler which
		// friend was clicked.
		inviteBtn.MouseLeftButtonUp = OnInviteBtnClick;
		getAwardBtn.MouseLeftButtonUp = OnGetAwardBtnClick;
		Global.SetParamOb<string>(inviteBtn.gameObject, personInfo.openId);
		Global.SetParamOb<string>(getAwardBtn.gameObject, personInfo.openId);
		
		SetHeadIconTex(QinPengItemIcon.gameObject, (Occupation)playerData.occupation,
			personInfo.openId, personInfo.pictureLarge, 80, 80, 5, 
			true, true, true);
		
		RefreshInviteAwardState(itemGo);
		RefreshInviteSate(itemGo);
	}
	
	private void RefreshInviteAwardState(GameObject itemGo)
	{
		UIGrid inviteAwardItemGrid = null;
		inviteAwardItemGrid = GetGrid(n_playerItemGrid, itemGo);
		
		// Before the server reply arrives, this list is null and the row's award grid is cleared.
		List<GoodsData> goodsDatalist = InviteGoodsDataList(mActivityRspData, InviteAwardID);
		if (goodsDatalist == null || goodsDatalist.Count < 0)
		{
			inviteAwardItemGrid.Clear();
			return;
		}
		
		string openid = Global.GetParamOb<PersonInfo>(itemGo).openId;
		// The state is read from the manager's activity data, not from mActivityData.
		ReturnAwardState awardItemState = CallBackActivityDataManager.GetAwardItemState(CallBackActivityDataManager.ActivityData, openid, ReturnInvitePlayerType.Old);
		
		for (int i = 0; i < goodsDatalist.Count; i++)
		{
			GoodsIcon gi = null;
			// Existing icons are reused by child index and keep the goods they were created with.
			// Every row uses the same InviteAwardID, so the goods match.
			if (i < inviteAwardItemGrid.transform.childCount)
			{
				gi = inviteAwardItemGrid.transform.GetChild(i).GetComponent<GoodsIcon>();
			}
			if (!gi)
			{
				gi = GetGoodsIcon(goodsDatalist[i]);
				gi.SetPartent(inviteAwardItemGrid.transform);

				gi.OnMouseButtonUp = ( (GameObject s) =>
				{
					TMTools.ShowTip(gi, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, gi.goodsData, true, null, true, true);
				});
			}

			// A claimed reward shows a tick on every icon, and any other state shows an unselected
			// frame.
			if (awardItemState == ReturnAwardState.Rewarded)
			{
				gi.SetSelectSprite(true, GoodsIcon.GoodsIconSelectType.DuiGou);
			}
			else
			{
				gi.SetSelectSprite(false, GoodsIcon.GoodsIconSelectType.Kuang);
			}
		}

		GameObject NotAwardObj = null;
		GameObject CanAwardObj = null;
		NotAwardObj = GetGameObject(n_NotAwardObj, itemGo);
		CanAwardObj = GetGameObject(n_CanAwardObj, itemGo);
		
		// Only the Reward state shows the claimable marker, and every other state shows the
		// not-claimable marker.
		bool canReward = awardItemState == ReturnAwardState.Reward;
		
		NotAwardObj.SetActive(!canReward);
		CanAwardObj.SetActive(canReward);
		inviteAwardItemGrid.repositionNow = true;
	}
	
	private void RefreshInviteSate(GameObject itemGo)
	{
		GameObject inviteStateObj = null;
		TMButton inviteBtn = null;
		TMButton getAwardBtn = null;
		inviteBtn = GetTMButton(n_inviteBtn, itemGo);
		getAwardBtn = GetTMButton(n_getAwardBtn, itemGo);
		inviteStateObj = GetGameObject(n_inviteStateObj, itemGo);
		
		
		string openid = Global.GetParamOb<PersonInfo>(itemGo).openId;
		ReturnInviteState retState = CallBackActivityDataManager.GetInviteState(CallBackActivityDataManager.ActivityData, openid, ReturnInvitePlayerType.Old);
		
		// The No state keeps the invite button. Inviting and Invited hide it and show the state
		// object with a matching label.
		switch(retState)
		{
			case ReturnInviteState.No:
				
				break;
			
			case ReturnInviteState.Inviting:
				UILabel invitingLabel = inviteStateObj.GetComponentInChildren<UILabel>() as UILabel;
				invitingLabel.text = Localization.Get("STR_YAOQINGZHONG13");
				break;
			
			case ReturnInviteState.Invited:
				
				UILabel invitedLabel = inviteStateObj.GetComponentInChildren<UILabel>() as UILabel;
				invitedLabel.text = Localization.Get("STR_YAOQINGCHENGGONG325");
				break;
		}
		
		inviteBtn.gameObject.SetActive(retState == ReturnInviteState.No);
		inviteStateObj.SetActive(retState == ReturnInviteState.Inviting || retState == ReturnInviteState.Invited);
	}
	
	
	private void OnInviteBtnClick(GameObject go)
	{
		string openid = Global.GetParamOb<string>(go);
		CallBackActivityDataManager.RequestOldInvite(openid);
	}
	
	private void OnGetAwardBtnClick(GameObject go)
	{
		string openid = Global.GetParamOb<string>(go);
		CallBackActivityDataManager.RequestOldGetAward(openid);
	}

	#endregion

	#region 数据请求与接受
	/// <summary>
	/// Keeps the data for DrawResult, counts the friends whose State equals Invited, and fills both
	/// labels. forceRefresh rebuilds the wheel pool and refreshPlayer rebinds visible rows, while
	/// the share panel is always refreshed. It also shows the open panel whatever isActivityOpen
	/// holds.
	/// </summary>
	public void SetData(QWActivityUnit data, bool forceRefresh = true, bool refreshPlayer = true)
	{
		SetActivityIsOpen(true);
		mActivityData = data;
		int hasInviteCount = 0;
		if (data.OldInviteData.InviteData.FriendList != null)
		{
			for (int i = 0; i < data.OldInviteData.InviteData.FriendList.Count; i++)
			{
				//召回状态为已召回的小伙伴
				if (data.OldInviteData.InviteData.FriendList[i].State == (int)ReturnInviteState.Invited)
				{
					++hasInviteCount;
				}
			}
		}
			
		m_inviteNumLb.text = string.Format(Localization.Get("STR_WOYICHENGGONGYAOQING326"), hasInviteCount);
		m_reminTimesLb.text = string.Format(Localization.Get("STR_SHENGYUCHOUJIANGCISHU327"), data.OldInviteData.InviteData.LeftDrawAwardCount);

		
		if (forceRefresh)
		{
			SetAwardDataPool(data.OldInviteData.InviteData.AwardPool);
		}
		
		if (refreshPlayer)
		{
			RefreshShowPlayerItems();
		}
		
		//分享部分
		RefreshSharePart();
	}


	/// <summary>
	/// 服务器返回回归奖励的物品信息
	/// </summary>
	/// <param name="vActivityData"></param>
	public void ResponseActivityData(MsgMActivityRsp vActivityData)
	{
		// A bad reply is ignored and any earlier reply is kept.
		if (vActivityData == null || vActivityData.m_awardsGoods == null)
		{
			MUDebug.LogError("服务器传输数据错误");
			return;
		}
		mActivityRspData = vActivityData;
		
		// Only award displays depend on the goods list, so only those are redrawn.
		RefreshItemAward();
		
		RefreshShareAward();
	}
	#endregion
	
	
	#region 分享相关
	protected const string n_shareBtn = "shareBtn";
	protected const string n_getShareAwardBtn = "getShareAwardBtn";
	protected const string n_ShareItemIcon = "ShareItemIcon";
	protected const string n_shareStateObj = "shareStateObj";
	protected const string n_shareItemGrid = "shareItemGrid";
	protected const string n_shareNameLabel = "shareNameLabel";
	
	protected TMButton m_shareBtn;
	protected TMButton m_getShareAwardBtn;
	protected UITexture m_ShareItemIcon;
	protected GameObject m_shareStateObj;
	protected UIGrid m_shareItemGrid;
	protected UILabel m_shareNameLabel;
	
	/// <summary>
	/// The buttons send requests directly. The icon and label change for two platform values only,
	/// and any other platform keeps the prefab defaults.
	/// </summary>
	private void InitSharePart()
	{
		m_shareBtn = GetTMButton(n_shareBtn);
		m_getShareAwardBtn = GetTMButton(n_getShareAwardBtn);
		m_ShareItemIcon = GetUITexture(n_ShareItemIcon);
		m_shareStateObj = GetGameObject(n_shareStateObj);
		m_shareItemGrid = GetGrid(n_shareItemGrid);
		m_shareNameLabel = GetLabel(n_shareNameLabel);


		//分享按键
		m_shareBtn.MouseLeftButtonUp = e =>
		{
			CallBackActivityDataManager.RequestOldShare();
		};
		//领取奖励
		m_getShareAwardBtn.MouseLeftButtonUp = e =>
		{
			CallBackActivityDataManager.RequestOldGetShareAward();
		};
		
		//平台文字
		ePlatform platform = PlatSDKMgr.MsdkPlatform;
		ShowNetImage shareItemIcon = m_ShareItemIcon.GetComponent<ShowNetImage>();
		switch (platform)
		{
			case ePlatform.ePlatform_Weixin:
				shareItemIcon.ShowImage("NetImages/GameRes/MU2Images/QinPeng/Icon_JiJie_WeiXin.png");
				m_shareNameLabel.text = Localization.Get("STR_FENXIANGDAOPENGYOUQUAN920");
				break;
			
			case ePlatform.ePlatform_QQ:
				shareItemIcon.ShowImage("NetImages/GameRes/MU2Images/QinPeng/Icon_JiJie_QQ.png");
				m_shareNameLabel.text = Localization.Get("STR_FENXIANGDAOKONGJIAN328");
				break;
		}
	}
	
	
	/// <summary>
	/// 刷新所有分享部分
	/// </summary>
	public void RefreshSharePart()
	{
		// The state panel is set first, then the share goods icons.
		RefreshShareState();
		RefreshShareAward();
	}
	
	/// <summary>
	/// 刷新分享奖励
	/// </summary>
	private void RefreshShareAward()
	{
		// The share goods come from the same reply dictionary as the invite goods, keyed by
		// ShareAwardId.
		List<GoodsData> goodsDatalist = InviteGoodsDataList(mActivityRspData, ShareAwardId);
		
		if (goodsDatalist == null || goodsDatalist.Count < 0)
		{
			m_shareItemGrid.Clear();
			return;
		}
		
		// One state, derived from ShareAwardMaxCount, applies to every share icon.
		ReturnAwardState awardItemState = CallBackActivityDataManager.GetShareState(CallBackActivityDataManager.ActivityData, ShareAwardMaxCount);
		
		for (int i = 0; i < goodsDatalist.Count; i++)
		{
			GoodsIcon gi = null;
			if (i < m_shareItemGrid.transform.childCount)
			{
				gi = m_shareItemGrid.transform.GetChild(i).GetComponent<GoodsIcon>();
			}
			if (!gi)
			{
				gi = GetGoodsIcon(goodsDatalist[i]);
				gi.SetPartent(m_shareItemGrid.transform);

				gi.OnMouseButtonUp = ( (GameObject s) =>
				{
					TMTools.ShowTip(gi, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, gi.goodsData, true, null, true, true);
				});
			}
			
			if (awardItemState == ReturnAwardState.Rewarded)
			{
				gi.SetSelectSprite(true, GoodsIcon.GoodsIconSelectType.DuiGou);
			}
			else
			{
				gi.SetSelectSprite(false, GoodsIcon.GoodsIconSelectType.Kuang);
			}
		}
		
		m_shareItemGrid.repositionNow = true;
		
	}
	
	private void RefreshShareState()
	{
		ReturnAwardState retState = CallBackActivityDataManager.GetShareState(CallBackActivityDataManager.ActivityData, ShareAwardMaxCount);
		
		switch(retState)
		{
			case ReturnAwardState.No:
				
				break;
			
			case ReturnAwardState.Reward:
				
				break;
			
			case ReturnAwardState.Rewarded:
				
				UILabel invitedLabel = m_shareStateObj.GetComponentInChildren<UILabel>();
				// The label is set only if the state object has one.
				if (invitedLabel)
				{
					invitedLabel.text = Localization.Get("STR_YIWANCHENG");
				}
				break;
		}
		
		// Reward shows the claim button, No shows the share button and Rewarded shows the
		// completed state. Any other value hides all three.
		m_getShareAwardBtn.gameObject.SetActive(retState == ReturnAwardState.Reward);
		m_shareBtn.gameObject.SetActive(retState == ReturnAwardState.No);
		m_shareStateObj.SetActive(retState == ReturnAwardState.Rewarded);
	}
	
	#endregion
}
