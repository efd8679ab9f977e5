/*
 * Drives a window with two tabs: a list of purchasable items that hands payment to PlatSDKMgr.Pay,
 * and a VIP page that shows level progress, per-level perks, a free gift to claim and a discounted
 * gift to buy. Open loads the prefab. InitializeComponent wires the widgets and loads config, and
 * OnUILoadFinish asks the server for VIP state and builds the UI. Server replies arrive through
 * observers that set CurLevelExp and the two flag properties, and their setters redraw the gift
 * grids, the chest and the red points. IndexVIP holds the selected button (0-based) and
 * curSelectVipLevel its level (1-based); the gift, perk and chest refreshes read both, so
 * ClickVIPBtn sets them before redrawing.
 */
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using Server.Data;
using System;
using System.Collections.Generic;
using AldaRix.Common;

public class ChongZhiUILogic : SelroRel
{
	//控件标识
	
	const string maxLevelPanel = "maxLevelPanel";
	
	const string levelPanel = "levelPanel";
	
	const string CLOSE = "CLOSE"; 
	
	const string BuyObj = "BuyObj";
	
	const string TitleLabel = "TitleLabel";
	
	const string VIPTitle = "VIPTitle";
	//控件标识
	
	const string ZuanShiLab = "ZuanShiLab";
	
	const string BindZuanShiLab = "BindZuanShiLab";
	
	const string AddZuanShiBtn = "AddZuanShiBtn";
	
	const string AddBindZuanShiBtn = "AddBindZuanShiBtn";
	
	const string ChongZhiPanel = "ChongZhiPanel";
	
	const string AwardPanel = "AwardPanel";
	
	const string ChongZhiAward = "ChongZhiAward";
	
	const string ItemChongZhi = "ItemChongZhi";

    const string beijingkuang_chongzhi = "beijingkuang_chongzhi";

	const string n_effect_bright = "ChongZhi_JinDuTiao_baoshi_right";
	
	UIGrid m_VIPBtn;
	
	TMButton m_VIPBtnTmp;
	
	UILabel m_ZuanShiLab;
	
	UILabel m_BindZuanShiLab;
	
	UILabel m_CanGetLabel;
	
	UILabel m_Context;
	
	TMButton m_AddZuanShiBtn;
	
	TMButton m_AddBindZuanShiBtn;

	TMButton m_BtnToLeft;

	TMButton m_BtnToRight;

	TMButton m_BtnOK;

	TMButton m_BtnClose;

    TMButton m_KeFuBtn;
	
	GameObject m_BuyObj;
	
	GameObject m_ChongZhi;
	
	GameObject m_VIPTitle;
	
	GameObject m_CLOSE;

	GameObject m_VIP;
	
	GameObject m_TitleLabel;
	
	GameObject m_ChongZhiPanel;
	
	GameObject m_TeQuanTxtBg;

    GameObject m_BaoXiangIsActive;
	
	GameObject m_BaoXiangNoActive;
	
	GameObject m_BaoXiangIsGeted;
    
    GameObject m_AwardPanel;

    GameObject m_MsgBox;

    GameObject m_CloseBg;
	
	TweenPanelStretch chongzhiStrech;
	
	TweenAlpha chongzhiAlpha;
	
	UIGrid m_ChongZhiAward;

	UIGrid m_GridTeQuanTxt;
	
	GameObject m_ItemChongZhi;

	UISprite m_beijingkuang_chongzhi;

	GameObject effect_Bright;

	UILabel m_maxLevelNum;

	const string maxLevelNum = "maxLevelNum";

	GameObject m_panelBtn;

	const string panelBtn = "panelBtn";

	UILabel m_xianjianum;

	UILabel m_yuanlainum;

	UILabel m_zuanshiNum;

	const string zuanshiNum = "zuanshiNum";

	UILabel m_tishengVIPNum;

	const string tishengVIPNum = "tishengVIPNum";

	UILabel m_vipLeftNum;

	const string vipLeftNum = "vipLeftNum";

	UILabel m_vipRightNum;

	const string vipRightNum = "vipRightNum";

	UISlider m_jindutiao;

	const string jindutiao = "jindutiao";

	UILabel m_VIPTequanText;

	const string VIPTequanText = "VIPTequanText";

    TMButton m_BtnLingQu;

	const string BtnLingQu = "BtnLingQu";

	GameObject m_YiLingQu;

	const string YiLingQu = "YiLingQu";

	TMButton m_BtnBuy;

	const string BtnBuy = "BtnBuy";

	GameObject m_YiShouQing;

	const string YiShouQing = "YiShouQing";

	UIGrid m_GridItem1;

	const string GridItem1 = "GridItem1";

	UIGrid m_GridItem2;

	const string GridItem2 = "GridItem2";

	const string GridTeQuanTxt = "GridTeQuanTxt";

	TMButton m_Btnchongzhi;

	const string Btnchongzhi = "Btnchongzhi"; 

	TMButton m_Btnvip;

	const string Btnvip = "Btnvip";

	const string BtnOK = "BtnOk";

	const string BtnClose = "BtnClose";

	/// <summary>
	/// One slot per VIP button, sized in LoadStaticInfo and filled by SpawnVipBtns; slot i is the
	/// button for level i + 1.
	/// </summary>
	TMButton[] VIPBtns;

	GameObject m_maxLevelPanel;
	
	GameObject m_levelPanel;

	GameObject m_VIPBaoXiang;

	UILabel m_zheNum;

	const string ChongZhi = "ChongZhi";
	
	const string VIP = "VIP";
	
	GameObject mEffect;

	const string CHONGZHI_EFFECT_PATH = "UITeXiao/Prefabs_new/ChongZhiFuLi/ChongZhi_effect";
	
	/// <summary>
	/// 0-based index of the selected VIP button; after ClickVIPBtn, curSelectVipLevel equals
	/// IndexVIP + 1.
	/// </summary>
	int IndexVIP = 0;
	
	const string VIPBtn = "VIPBtn";
	
	const string VIPBtnTmp = "VIPBtnTmp";
	
	const string VIP1Btn = "VIP1Btn";
	
	const string VIP2Btn = "VIP2Btn";
	
	const string VIP3Btn = "VIP3Btn";
	
	const string VIP4Btn = "VIP4Btn";
	
	const string VIP5Btn = "VIP5Btn";
	
	const string VIP6Btn = "VIP6Btn";
	
	const string VIP7Btn = "VIP7Btn";
	
	const string VIP8Btn = "VIP8Btn";
	
	const string VIP9Btn = "VIP9Btn";
	
	const string VIP10Btn = "VIP10Btn";
	
	const string BtnToLeft = "BtnToLeft";
	
	const string BtnToRight = "BtnToRight";
	//yuanjia
	
	const string yuanlainum = "yuanlainum";
	
	const string xianjianum = "xianjianum";
	//折扣图片
	
	const string zheNum = "zheNum";
	//描粗的背景
	
	const string TeQuanTxtBg = "TeQuanTxtBg";
	//vip宝箱
	
	const string VIPBaoXiang = "VIPBaoXiang";
	//可领取
	
	const string CanGetLabel = "CanGetLabel";
	
	const string BaoXiangIsActive = "BaoXiangIsActive";
	
	const string BaoXiangNoActive = "BaoXiangNoActive";
	
	const string BaoXiangIsGeted = "BaoXiangIsGeted";
	
	const string MsgBox = "MsgBox";

	const string CloseBg = "CloseBg";

	const string Context = "Context";

	const string n_KeFu = "KeFu_Button";    //客服按钮
	
	private SpringPanel btnPanel;
	
	/// <summary>
	/// Set by the caller before opening; a positive value makes Close reopen that window type with
	/// curParam, then both are reset.
	/// </summary>
	public static int curType; //哪个界面调用充值界面
	
	public static object curParam;
	
	/// <summary>
	/// Bit mask from the server in which bit n set means the level-n gift was claimed; bit 0 is
	/// never read by the buttons, which start at level 1.
	/// </summary>
	int vipAwardFlag;
	
	int vipBoughtFlag;
	
	/// <summary>
	/// VIP奖励
	/// </summary>
	/// <value>n vip award flag.</value>
	public int nVipAwardFlag {
		get {
			return vipAwardFlag;
		}
		// Stores the mask and tests the bit of the selected level. Example: mask 10 (binary 1010)
		// with curSelectVipLevel 3 gives 10 & 8 = 8, so HasGet is true; level 2 gives 10 & 4 = 0,
		// so false. It then redraws red points and the claim grid.
		set {
            vipAwardFlag = value;
            HasGet = ((vipAwardFlag & (1 << curSelectVipLevel)) > 0);
			RefreshRedPoint();
			RefreshLibaoUp();
		}
	}
	
	/// <summary>
	/// VIP购买
	/// </summary>
	/// <value>n vip bought flag.</value>
	public int nVipBoughtFlag {
		get {
			return vipBoughtFlag;
		}
		// Same bit test as the award mask, applied to the buy mask, then the purchasable gift grid
		// and price are redrawn.
		set {
            vipBoughtFlag = value;
            HasBought = ((vipBoughtFlag & (1 << curSelectVipLevel)) > 0);
			RefreshLibaoDown();
		}
	}
	
	/// <summary>
	/// Read from the "MaxVIP" system parameter in LoadStaticInfo; stays 0 when that parameter is
	/// empty, and then VIPBtns falls back to 10 slots.
	/// </summary>
	int MaxVIPLevel = 0;
	
	/// <summary>
	/// Read live from VipManager on every access, so comparisons always use the role's level at
	/// that moment rather than a cached copy.
	/// </summary>
	private int curVIPLevel {
		get {
			return VipManager.GetVIPLeve();
		}
	}
	
	/// <summary>
	/// Diamonds still needed to reach the next level, written by CurLevelExp and shown again by
	/// RefreshVIPInfo.
	/// </summary>
	int needZuanShi = 0;
	
	int curLevelExp = 0;

	/// <summary>
	/// -1 means no level is selected yet, so the first ClickVIPBtn never hits its early return and
	/// always redraws.
	/// </summary>
	int curSelectVipLevel = -1;

	/// <summary>
	/// Starts at 1 so RefreshVIPInfo divides by a positive value before the server has sent any
	/// experience.
	/// </summary>
	int curLevelMaxExp = 1;
	
	public int CurLevelExp {
		get {
			return curLevelExp;
		}
		// Recomputes progress toward the next level from the server experience. Example: current
		// level 2, MaxVIPLevel 10, NeedExp of level 3 is 300, ZuanshiVIPExp is 10, and experience
		// is 150. The needed diamonds are 300*10 - 150*10 = 1500, the bar shows "150/300" at 0.5.
		// At level 10 the next level is clamped to 10 and isMaxLevel swaps the level panel for the
		// max panel. Without a config row, the needed diamonds become 0 and the bar is left
		// unchanged.
		set {
			curLevelExp = value;
			var nextLevel = VipManager.GetVIPLeve() + 1;
			bool isMaxLevel = false;
			if (nextLevel > MaxVIPLevel) {
				isMaxLevel =  true;
				nextLevel = MaxVIPLevel;
			} else {
				isMaxLevel = false;
			}
			var baseNum = ConfigSystemParam.GetSystemParamIntByName("ZuanshiVIPExp");
			var allExp = ConfigVO<MuVipVO>.Instance.GetData(nextLevel);
			int needZuanShiTemp = 0;
			if (allExp != null) {
				var nextLevelExp = allExp.NeedExp;
				needZuanShiTemp = (int)(nextLevelExp *baseNum)-(int)(curLevelExp * baseNum);
				curLevelMaxExp = nextLevelExp;
				m_jindutiao.transform.FindChild("jindu").GetComponent<UILabel>().text = string.Format("{0}/{1}", curLevelExp, nextLevelExp);
				// Experience above the requirement caps the bar at full instead of passing 1.
				m_jindutiao.value = curLevelExp <= nextLevelExp ? ((float)curLevelExp / nextLevelExp) : 1.0f;
			}
			if (m_levelPanel != null) {
				m_levelPanel.SetActive(isMaxLevel ? false : true);
			}
			if (m_maxLevelPanel != null) {
				m_maxLevelPanel.SetActive(isMaxLevel);
			}
			needZuanShi = needZuanShiTemp;
			m_zuanshiNum.text = needZuanShiTemp.ToString();
		}
	}
	
	/// <summary>
	/// The getter recomputes from the mask and the current selection, while the setter stores the
	/// value and swaps the claim button for the claimed marker.
	/// </summary>
	private bool HasGet {
		get {
            return ((vipAwardFlag & (1 << curSelectVipLevel)) > 0);
		}
		set {
            hasGet = value;
			m_BtnLingQu.gameObject.SetActive(!hasGet);
			m_YiLingQu.SetActive(hasGet);
		}
	}
	
	/// <summary>
	/// Like HasGet: the getter reads the buy mask bit and the setter shows the sold-out marker in
	/// place of the buy controls.
	/// </summary>
	public bool HasBought {
		get {
            return ((vipBoughtFlag & (1 << curSelectVipLevel)) > 0);
		}
		set {
			hasbought = value;
			m_YiShouQing.SetActive(hasbought);
			m_BuyObj.SetActive(!hasbought);
		}
	}
		
	bool hasGet = false;
	
	bool hasbought = false;
	
	int zuanShi;
	
	/// <summary>
	/// The getter reads the role's money directly; the setter only records a value and writes it to
	/// the label, and RefreshMoney calls it.
	/// </summary>
	public int ZuanShi {
		get {
			return Global.Data.roleData.UserMoney;
		}
		set {
			zuanShi = value;
			m_ZuanShiLab.text = zuanShi.ToString();
		}
	}
	
	int bindZuanShi = 0;
	
	/// <summary>
	/// Same pattern as ZuanShi, using the role's Gold for the second currency label.
	/// </summary>
	public int BindZuanShi {
		get {
			return Global.Data.roleData.Gold;
		}
		set {
			bindZuanShi = value;
			m_BindZuanShiLab.text = bindZuanShi.ToString();
		}
	}
	
	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_ChongZhi;
	}
	
	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
	}
	
	/// <summary>
	/// Purchasable items keyed by the item key from the charge config, built once by
	/// LoadChongZhiItemInfo; the click handlers look items up by that key.
	/// </summary>
	protected Dictionary<int,ChongzhiInfo> chongzhiInfoDict = new Dictionary<int, ChongzhiInfo>();
	
	/// <summary>
	/// Created item widgets keyed by the same item key; only the first widget for a key is stored.
	/// </summary>
	protected Dictionary<int,GameObject> chongzhiInfoObjs = new Dictionary<int, GameObject>();
	
	/// <summary>
	/// An already open instance is closed first, so a reopen runs Close and its return-to-caller
	/// logic before loading again. The SDK info request is in a try so that a plugin exception is
	/// only logged and the window still opens.
	/// </summary>
	public override void Open ()
	{
		m_bIsFullScreenUI = false;
		if (isOpen())
			Close();
		base.Open();
		try
		{
            MidasMPplugin.GetMpInfo(Global.Data.GameServerID.ToString(), Global.Data.RoleID.ToString());
		}
		catch(Exception e)
		{
			MUDebug.LogError("SDKError: " + e.Message);
		}
		LoadUIByPath(UIConst.UI_CHONGZHI_PATH);
		OpenForm();
		aTmUIPanel.transform.localPosition = new Vector3(0, 0, -800);
	}
	/// <summary>
	/// Reset clears the item caches before the base close. The caller window is then reopened, and
	/// clearing curType and curParam makes that return happen once.
	/// </summary>
	public override void Close ()
	{
		Reset();
		base.Close();
		if(curType > 0)
		{
			TMUITool.UI((E_UIWindows_Type)curType, true, false, true, true, curParam);
			curType = 0; curParam = null;
		}
	}
	
	/// <summary>
	/// A failed prefab load closes the window at once; otherwise the widgets are bound before the
	/// static config is read.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{
		if(!bSuccess)
		{
			Close();
			return;
		}
		GetComponenet();
        LoadStaticInfo();
	}
	
	/// <summary>
	/// Replies from the server update state through property setters, so each reply redraws its own
	/// part of the UI without further calls.
	/// </summary>
	protected override void RegisterSocketEvent()
	{
		base.RegisterSocketEvent();
		// roleID:exp:awardFlag:boughtFlag
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GET_VIP_INFO, e =>
		{
			// Experience is applied before the flags; the flag setters use curSelectVipLevel,
			// which is independent of experience, so they only need a level to have been selected.
			CurLevelExp = Global.SafeConvertToInt32(e.fields[1]);
			nVipAwardFlag = Global.SafeConvertToInt32(e.fields[2]);
			nVipBoughtFlag = Global.SafeConvertToInt32(e.fields[3]);
		});
		// result:roleID:vipLevel:flag
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GETVIPLEVELAWARD, e => nVipAwardFlag = Global.SafeConvertToInt32(e.fields[3]));
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_BUYVIPLEVELAWARD, e => HandleBought(Global.SafeConvertToInt32(e.fields[3])));
		// roleID:amounts (the amounts the role has charged, ',' between them)
		RegisterObserver((int)TCPGameServerCmds.CMD_SPR_GETFIRSTCHARGEINFO, e => NotifyFirstChargeInfo(true, 0, e.fields[1]));
	}

	/// <summary>
	/// Requests VIP info, whose reply arrives later through the observers, and for overseas builds
	/// asks for first-charge state. RefreshStaticInfo then builds the UI from what is cached now.
	/// </summary>
	protected override void OnUILoadFinish(bool bSuccess)
	{
		GameInstance.Game.SpriteGetVipInfo();
		if (AldaRix.GameEngine.Logic.Context.IsHaiwai) {
			GameInstance.Game.GetFirstChargeState();
		}
		RefreshStaticInfo();
	}

	/// <summary>
	/// Button i stands for level i + 1 and shows its red point only when that level's gift is
	/// unclaimed and the role has reached it. Example: level 3 and mask 4 (bit 2) show dots on
	/// levels 1 and 3, none on 2 (claimed) or 4 (not reached).
	/// </summary>
	private void RefreshRedPoint()
	{
		if (VIPBtns != null && VIPBtns.Length > 0) {
			for (int i = 0; i < VIPBtns.Length; i++) {
                VIPBtns[i].transform.FindChild("RedPoint").gameObject.SetActive(((vipAwardFlag & (1 << (i + 1))) > 0) ? false : ((curVIPLevel < (i + 1)) ? false : true));
			}
		}
	}
	
	/// <summary>
	/// Selects the button for the role's current level: level 5 selects index 4 (level 5), and
	/// level 0 selects index 0 (level 1), so some level is always selected. Without role data it
	/// returns after spawning the buttons, before selection or price lists.
	/// </summary>
	void RefreshStaticInfo()
	{
		OpenUI(0);
		SpawnVipBtns();
		if(Global.Data == null || Global.Data.roleData == null)
		{
			return;
		}
		int vipLevel = Global.Data.roleData.VIPLevel;
		if(vipLevel > 0)
		{
			IndexVIP = vipLevel - 1;
			ClickVIPBtn(vipLevel - 1);
		}
		else
		{
			IndexVIP = vipLevel;
			ClickVIPBtn(vipLevel);
		}
		RefreshVIPInfo();
		RefreshChargeitems();
		m_maxLevelNum.text = MaxVIPLevel.ToString();
	}
	
	/// <summary>
	/// Binds every widget by name and attaches click handlers; it must run before any refresh,
	/// since the refresh methods use these fields without null checks.
	/// </summary>
	void GetComponenet()
	{
		IndexVIP = 0;
		m_maxLevelNum = GetLabel(maxLevelNum);
		m_VIPBtn = this.GetGrid(VIPBtn);
		m_VIPBtnTmp = GetTMButton(VIPBtnTmp);
		m_ChongZhiPanel = GetGameObject(ChongZhiPanel);
		chongzhiStrech = m_ChongZhiPanel.GetComponent<TweenPanelStretch>();
		chongzhiAlpha = m_ChongZhiPanel.GetComponent<TweenAlpha>();
		m_ZuanShiLab = GetLabel(ZuanShiLab);
		m_BindZuanShiLab = GetLabel(BindZuanShiLab);
		m_AddZuanShiBtn = GetTMButton(AddZuanShiBtn);
		m_AddBindZuanShiBtn = GetTMButton(AddBindZuanShiBtn);
		m_GridTeQuanTxt = GetGrid(GridTeQuanTxt);
		m_TeQuanTxtBg = GetGameObject(TeQuanTxtBg);
		m_VIPBaoXiang = GetGameObject(VIPBaoXiang);
		m_BtnToLeft = GetTMButton(BtnToLeft);
		m_BtnToRight = GetTMButton(BtnToRight);
		m_BtnOK = GetTMButton(BtnOK);  
		m_BtnClose = GetTMButton(BtnClose);
		m_CanGetLabel = GetLabel(CanGetLabel);
		m_Context = GetLabel(Context);
		m_AwardPanel = GetGameObject(AwardPanel);
		m_MsgBox = GetGameObject(MsgBox);
		m_CloseBg = GetGameObject(CloseBg);
		m_MsgBox.SetActive(false);
		m_panelBtn = GetGameObject(panelBtn);
        m_KeFuBtn = GetTMButton(n_KeFu);                //获取客服按钮
		btnPanel = m_panelBtn.GetComponent<SpringPanel>();
		effect_Bright = GetGameObject(n_effect_bright);
		UIEventListener.Get(m_AwardPanel.transform.FindChild("Sprite").gameObject).onClick = ClickObj;
		
		if(m_AddZuanShiBtn != null)
		{
			m_AddZuanShiBtn.MouseLeftButtonUp = (GameObject s) => {
			};
		}
		
		if(m_AddBindZuanShiBtn != null)
		{
			m_AddBindZuanShiBtn.MouseLeftButtonUp = (GameObject s) => {
			};
		}	
		
		m_VIPTitle = GetGameObject(VIPTitle);
		m_TitleLabel = GetGameObject(TitleLabel);

		m_zheNum = GetLabel(zheNum);

		m_xianjianum = GetLabel(xianjianum);

		m_yuanlainum = GetLabel(yuanlainum);

		m_BuyObj = GetGameObject(BuyObj);

		m_CLOSE = GetGameObject(CLOSE);

		m_maxLevelPanel = GetGameObject(maxLevelPanel);
		
		m_levelPanel = GetGameObject(levelPanel);
		
		m_ChongZhi = GetGameObject(ChongZhi);

		m_VIP = GetGameObject(VIP);

		m_BaoXiangIsActive = GetGameObject(BaoXiangIsActive);

		m_BaoXiangNoActive = GetGameObject(BaoXiangNoActive);

		m_BaoXiangIsGeted = GetGameObject(BaoXiangIsGeted);
		
		m_Btnchongzhi = GetTMButton(Btnchongzhi);
		
		m_Btnvip = GetTMButton(Btnvip);

		// Children of the highlight effect are drawn in front of the widgets around them.
		if(effect_Bright != null)
		{	
			for( int i = 0; i < effect_Bright.transform.childCount; ++i)  
			{
				TMUIRendererWidget render = effect_Bright.transform.GetChild(i).GetComponent<TMUIRendererWidget>();
				if( render != null)
					render.queue = TMUIRendererQueue.InFrontOfWidget;
			}
		}
		
		UIEventListener.Get(m_CLOSE).onClick = (GameObject s) => 
		{
			Close ();
		};
		
		// Both tweens restart from their beginning so the panel animates again on every press, not
		// just the first.
		m_Btnchongzhi.MouseLeftButtonUp = (GameObject s) => 
		{
			chongzhiAlpha.ResetToBeginning();
			chongzhiAlpha.PlayForward();
			chongzhiStrech.ResetToBeginning();
			chongzhiStrech.PlayForward();
			OpenUI(0);
		};
		
		m_Btnvip.MouseLeftButtonUp = (GameObject s) => 
		{
			OpenUI(1);
		};
		
		// Steps the selection one level down and stops at index 0.
		m_BtnToLeft.MouseLeftButtonUp = (GameObject s) => 
		{
			if(IndexVIP != 0)
			{
				IndexVIP = IndexVIP - 1;
				ClickVIPBtn(IndexVIP);
			}
		};
		
		// Steps one level up and stops at index MaxVIPLevel - 1, the last button.
		m_BtnToRight.MouseLeftButtonUp = (GameObject s) => 
		{
			if(IndexVIP != MaxVIPLevel - 1)
			{
				IndexVIP = IndexVIP + 1;
				ClickVIPBtn(IndexVIP);
			}
		};

        //客服按钮相关功能
        int isOpen = ConfigSystemParam.GetSystemParamIntNumByName("ChongZhiKeFuSwitch");
        if (isOpen <= 0)
        {
            m_KeFuBtn.gameObject.SetActive(false);
        }
        else
        {
            m_KeFuBtn.gameObject.SetActive(true);
        }
        m_KeFuBtn.MouseLeftButtonUp = (GameObject s) =>
        {
            // The URL is read at click time; an empty URL makes the click do nothing.
            string url = ConfigSystemParam.GetSystemParamByName("ChongZhiKeFuURL", true);
            if (isOpen <= 0)
            {
                Super.HintMainText(Localization.Get("STR_ZANWEIKAIQI7011"), 0, MainHintLogic.HintIconType.Goods);
            }
            else if(!string.IsNullOrEmpty(url))
            {
                Msdk.WGPlatform.Instance.WGOpenUrl(url);
            }
        };
		
		m_zuanshiNum =  GetLabel(zuanshiNum);
		
		m_tishengVIPNum = GetLabel(tishengVIPNum);
		
		m_vipLeftNum = GetLabel(vipLeftNum);
		
		m_vipRightNum = GetLabel(vipRightNum);
		
		m_jindutiao = GetSlider(jindutiao);
		
		m_VIPTequanText = GetLabel(VIPTequanText);
			
		m_BtnLingQu = GetTMButton(BtnLingQu);
		
		m_YiLingQu = GetGameObject(YiLingQu);
		
		// Levels above the role's current level only show a tip. Otherwise a claim request is
		// sent, and its reply sets nVipAwardFlag, which redraws the grid.
		m_BtnLingQu.MouseLeftButtonUp = (GameObject s) => 
		{
			if(curSelectVipLevel > curVIPLevel)
			{	
                ShowTips(Localization.Get("STR_NINDEGUIZUTEQUAN6958"));
			}
			else
			{
				GameInstance.Game.SpriteGetVipLeveLaward(curSelectVipLevel);
			}
		};
		
		m_BtnBuy = GetTMButton(BtnBuy);
		
		m_YiShouQing = GetGameObject(YiShouQing);
		
		// The cost is taken from the sale price label filled by RefreshLibaoDown, so that label
		// must hold an integer for int.Parse; an empty label skips the purchase. With too little
		// money a guide window opens instead of the confirm box; on confirm the buy request is
		// sent and HandleBought applies the reply.
		m_BtnBuy.MouseLeftButtonUp = (GameObject s) =>
		{
			if(curSelectVipLevel > curVIPLevel)
			{
				ShowTips(Localization.Get("STR_NINDEGUIZUTEQUAN6958"));
			}
			else
			{
                if (!string.IsNullOrEmpty(m_xianjianum.text))
                {
                    int cost = int.Parse(m_xianjianum.text);
                    if (Global.Data.roleData.UserMoney < cost)
                    {
                        Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao);
                        return;
                    }

                    var style = new MsgBoxUILogic.MsgBoxStyle
                    {
                        ContentTxtAlign = NGUIText.Alignment.Center,
                        ContentPivot = UIWidget.Pivot.Center,
                        BtnType = MsgBoxUILogic.MsgBoxBtnType.IsBackpackFull
                    };

                    TMUITool.MessageBoxCanSelect(Localization.Get("STR_SHIFOUXIAOHAOZUANSHI6959"), (GameObject g) =>
                    {   // OK 
                        GameInstance.Game.SpriteBuyAward(curSelectVipLevel);
                    }, null, MsgBoxUILogic.MsgBoxBtnType.All, 40, cost);
                }
            }
        };
		
		m_GridItem1 = GetGrid(GridItem1);
		
		m_GridItem2 = GetGrid(GridItem2);
		
		m_ChongZhiAward = GetGrid(ChongZhiAward);
		
		m_ItemChongZhi = GetGameObject(ItemChongZhi);
		
		m_beijingkuang_chongzhi = GetSprite(beijingkuang_chongzhi);
		
		// The effect prefab is added under the panel, and the field is cleared so it no longer
		// refers to the loaded asset. The copy is moved to the MUUI layer, and each renderer gets
		// a TMUIRendererWidget set to Overlay, added when missing.
		mEffect = Resources.Load(CHONGZHI_EFFECT_PATH) as GameObject;
		if(mEffect != null)
		{
			GameObject go = NGUITools.AddChild(aTmUIPanel.gameObject, mEffect);
			mEffect = null;
			if (null != go)
			{
				go.transform.localPosition = Vector3.zero;
				U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer("MUUI"));
				Renderer[] render = go.GetComponentsInChildren<Renderer>();
				for	(int i = 0; i < render.Length; ++i) 
				{
					TMUIRendererWidget uiRender = render[i].gameObject.GetComponent<TMUIRendererWidget>();
					if(null == uiRender)
						uiRender = render[i].gameObject.AddComponent<TMUIRendererWidget>();
					uiRender.queue = TMUIRendererQueue.Overlay;
				}
			}
		}

		// The active chest runs the same level check and claim request as the claim button.
		UIEventListener.Get(m_BaoXiangIsActive).onClick = (GameObject s) => 
		{
			if(curSelectVipLevel > curVIPLevel)
			{
				ShowTips(Localization.Get("STR_NINDEGUIZUTEQUAN6958"));
			}
			else
			{
				GameInstance.Game.SpriteGetVipLeveLaward(curSelectVipLevel);
			}
		};

		// The locked chest previews the selected level's gift list in the award panel. The table
		// is cleared first so that repeated clicks do not stack icons, and ClickObj hides the
		// panel again.
		UIEventListener.Get(m_BaoXiangNoActive).onClick = (GameObject s) => 
		{
			m_AwardPanel.transform.FindChild("AwardGrid").gameObject.GetComponent<UITable>().Clear();
			GoodsData gd = new GoodsData();
			gd.GoodsID = GetBaoXiangID(IndexVIP);
			m_AwardPanel.SetActive(true);
			MuVipVO muvip = ConfigVO<MuVipVO>.Instance.GetData(curSelectVipLevel);
			string awardStr = muvip.LiBaoAward;
			if(!string.IsNullOrEmpty(awardStr))
			{
				var awards = UIHelper.ParseRewardGoodsList(awardStr,0,int.MaxValue);
				for (int i = 0; i < awards.Count; i++) {
					GoodsIcon gi = GetGoodsIcon(awards[i]);
					gi.SetPartent(m_AwardPanel.transform.FindChild("AwardGrid"));
				}
				m_AwardPanel.transform.FindChild("AwardGrid").gameObject.GetComponent<UITable>().Reposition();
			}
		};
		
		// For the Taiwan build the label's UILocalize is disabled first, since it would otherwise
		// replace the text set next.
		if (AldaRix.GameEngine.Logic.Context.IsTaiWan) {
			var tw_Trasform = m_ChongZhi.transform.FindChild ("MsgLabel");
			if (tw_Trasform != null) {
				UILabel tw_MesLab = tw_Trasform.gameObject.GetComponent<UILabel>();
				if(tw_MesLab != null )
				{	
					if (tw_MesLab.GetComponent<UILocalize>()) {
						tw_MesLab.GetComponent<UILocalize>().enabled = false;
					}
					tw_MesLab.text = Localization.Get("STR_Falv2");
					tw_MesLab.color = Color.white;

				}
			}

		}
	}
	
	/// <summary>
	/// Scrolls the button strip so the selected button stays in view; springY is applied as the x
	/// target. Example with MaxVIPLevel 15: index 3 gives -18 - 3*72 = -234 and moves only if the
	/// strip is left of -234. Index 12 gives -93 - 2*78 = -249 and moves only if the strip is right
	/// of -249. Indices from 6 to 9 do not move it.
	/// </summary>
	void RefreshPanemBtnPos()
	{
		if(VIPBtns != null && VIPBtns.Length > IndexVIP)
		{
			TMButton btn = VIPBtns[IndexVIP];
			if(btn != null && btnPanel != null)
			{	
				int springY = -18 - IndexVIP * 72;
				float currentX;
				var currentPos = m_panelBtn.transform.localPosition;
				currentX = currentPos.x;
				if(IndexVIP >=0 && IndexVIP <= MaxVIPLevel - 10)
				{
					if(currentX < springY)
					{
						btnPanel.target = new Vector3(springY, m_panelBtn.transform.localPosition.y ,m_panelBtn.transform.localPosition.z);
						btnPanel.enabled = true;
					}
				}
				else if(IndexVIP >= 10)
				{
					springY = -93 - (IndexVIP - 10) * 78;
					if(currentX > springY)
					{
						btnPanel.target = new Vector3(springY, m_panelBtn.transform.localPosition.y ,m_panelBtn.transform.localPosition.z);
						btnPanel.enabled = true;
					}
				}
			}
		}
	}
	
	void ClickObj(GameObject go)
	{
		m_AwardPanel.SetActive (false);
	}
	
	/// <summary>
	/// Index 0 to 9 maps to 60000 plus the index; any other index falls back to 60000.
	/// </summary>
	private int GetBaoXiangID(int IndexVIPLevel)
	{
		switch(IndexVIPLevel)
		{
		case 0:
			return 60000;
		case 1:
			return 60001;
		case 2:
			return 60002;
		case 3:
			return 60003;
		case 4:
			return 60004; 
		case 5:
			return 60005;
		case 6:
			return 60006;
		case 7:
			return 60007;
		case 8:
			return 60008;
		case 9:
			return 60009;
		default:
			return 60000;
		}
	}
	
	/// <summary>
	/// Sizes the button slots from "MaxVIP", for example 12 gives 12 slots. The value is parsed
	/// with int.Parse, so it must be numeric when present.
	/// </summary>
	void LoadStaticInfo()
	{
		string vipStr = ConfigSystemParam.GetSystemParamByName("MaxVIP",true);
		if(!string.IsNullOrEmpty(vipStr))
		{
			MaxVIPLevel = int.Parse(vipStr);
		}
		if(MaxVIPLevel > 0)
		{
			VIPBtns = new TMButton[MaxVIPLevel];
		}
		else
		{
			VIPBtns = new TMButton[10];
		}
		LoadChongZhiItemInfo();
	}
	
	/// <summary>
	/// The rebuild is skipped when the grid already holds exactly MaxVIPLevel buttons. Each copy is
	/// named by its index so the shared click handler can parse the name back to the index; both
	/// labels show the index plus one.
	/// </summary>
	void SpawnVipBtns()
	{
		
		if(m_VIPBtn.GetChildList().Count > 0 && m_VIPBtn.GetChildList().Count == MaxVIPLevel)
		{
			return;
		}
		m_VIPBtn.ClearListBox();
		int vipCount = 0;
		if(VIPBtns != null && VIPBtns.Length > 0)
		{
			vipCount = VIPBtns.Length;
		}
		GameObject go = null;
		for (int i = 0; i < vipCount; i++) {
			go = NGUITools.AddChild(m_VIPBtn.gameObject, m_VIPBtnTmp.gameObject);
			if(go != null)
			{
				go.SetActive(true);
				go.name = i.ToString();
				TMButton tmbutton = go.GetComponent<TMButton>();
				if(tmbutton != null)
				{
					if(tmbutton.Label != null)
					{
						tmbutton.Label.text = (i + 1).ToString();
					}
					//label
					UILabel lab;
					var labTran = tmbutton.transform.FindChild("Select/Label");
					if(labTran != null)
					{
						lab = labTran.GetComponent<UILabel>();
						if(lab != null)
						{
							lab.text = (i + 1).ToString();
						}
					}
					if(VIPBtns != null && VIPBtns.Length > i)
					{
						VIPBtns[i] = tmbutton;
					}
					tmbutton.MouseLeftButtonUp = (GameObject s) => {
						ClickVIPBtn(int.Parse(s.name));
					};
				}
			}
		}
	}
	
	/// <summary>
	/// Clears both item caches and sets them to null when the window closes.
	/// </summary>
	void Reset()
	{
		if(chongzhiInfoObjs != null)
		{
			chongzhiInfoObjs.Clear();
			chongzhiInfoObjs = null;
		}
		
		if(chongzhiInfoDict != null)
		{
			chongzhiInfoDict.Clear();
			chongzhiInfoDict = null;
		}

	}
	
	/// <summary>
	/// Index 0 shows the charge tab and 1 the VIP tab; any other value hides both and leaves the
	/// tab sprites and titles as they were. Nothing happens while the window is closed.
	/// </summary>
	public void OpenUI(int index = 0)
	{
		if(m_ChongZhi == null || m_VIP == null || !isOpen())
			return;
		m_ChongZhi.SetActive(index == 0);
		m_VIP.SetActive(index == 1);
		if(index == 0)
		{
			m_Btnchongzhi.SetButtonBackgroundSprite("ChongZhi_ZuoCeLan02");
			m_Btnvip.SetButtonBackgroundSprite("ChongZhi_ZuoCeLan01");
			m_VIPTitle.gameObject.SetActive(false);
			m_TitleLabel.gameObject.SetActive(true);
		}
		else if(index == 1)
		{
			m_VIPTitle.gameObject.SetActive(true);
			m_TitleLabel.gameObject.SetActive(false);
			m_Btnchongzhi.SetButtonBackgroundSprite("ChongZhi_ZuoCeLan01");
			m_Btnvip.SetButtonBackgroundSprite("ChongZhi_ZuoCeLan02");
		}
	}
	
	/// <summary>
	/// Highlights the chosen button and shows only its Select child. Reselecting the same level
	/// returns after the highlight, skipping the costly grid rebuilds.
	/// </summary>
	void ClickVIPBtn(int select)
	{
		IndexVIP = select;
		if(m_GridTeQuanTxt == null || !isOpen())
		{
			if(m_GridTeQuanTxt != null)
			m_GridTeQuanTxt.ClearListBox();
		}
		if(VIPBtns != null && VIPBtns.Length > 0)
		{
			for (int i = 0; i < VIPBtns.Length; i++) {
				if(i == select)
				{
					VIPBtns[select].SetButtonBackgroundSprite("VIP_Light");
				}
				else
				{
					VIPBtns[i].SetButtonBackgroundSprite("VIP_normal");
				}
				VIPBtns[i].transform.FindChild("Select").gameObject.SetActive(i == select);
				VIPBtns[i].transform.FindChild("Normal").gameObject.SetActive(!(i == select));
			}
		}
		if(curSelectVipLevel == select + 1)
		{
			return;
		}
        curSelectVipLevel = select + 1;
		RefreshVIPTeQuanInfo();
		RefreshVIPLiBao();
		// The flags are applied after the gift grids are rebuilt; the grids already read the new
		// level through the HasGet and HasBought getters, and these setters only swap the claim
		// and buy controls.
		HasGet = ((vipAwardFlag & (1 << curSelectVipLevel))>0);
		HasBought = ((vipBoughtFlag & (1 << curSelectVipLevel))>0);
		RefreshPanemBtnPos();
	}
	
	void RefreshVIPInfo()
	{
		if(m_zuanshiNum!= null)
			m_zuanshiNum.text = needZuanShi.ToString();
		if(m_tishengVIPNum != null)
		m_tishengVIPNum.text = (curVIPLevel + 1).ToString();
		if(m_vipLeftNum != null)
		m_vipLeftNum.text = curVIPLevel.ToString();
		if(m_vipRightNum != null)
		m_vipRightNum.text = (curVIPLevel + 1).ToString();
		if(m_jindutiao != null)
		{
			// A non-positive maximum uses raw experience as the slider value and avoids a division
			// by zero.
			m_jindutiao.value = curLevelMaxExp <= 0 ? curLevelExp : (((float)curLevelExp) / curLevelMaxExp);
			if(m_jindutiao.transform.FindChild("jindu") != null)
			{
				m_jindutiao.transform.FindChild("jindu").GetComponent<UILabel>().text = curLevelExp +"/"+curLevelMaxExp;
			}
		}

		for (int i = 0; i < VIPBtns.Length; i++) {
			// Unity's object test skips slots that hold no button or a destroyed one; slots past
			// MaxVIPLevel - 1 are hidden.
			if(VIPBtns[i])
			{
				VIPBtns [i].gameObject.SetActive(i <= MaxVIPLevel-1);
			}
		}
	}
	
	/// <summary>
	/// Existing grid children are reused as perk rows and new rows are copied from the TeQuanTxtBg
	/// template only when needed; the scroll view is reset so a new level starts at the top.
	/// </summary>
	private void RefreshVIPTeQuanInfo()
	{
		#region
		VIPTeQuanVO teQuanVo = ConfigVO<VIPTeQuanVO>.Instance.GetData(curSelectVipLevel);
		GameObject tmpObj = null;
        int itemCount = 0;
        int chartCount = m_GridTeQuanTxt.transform.childCount;
		if(teQuanVo != null)
		{
			string tips = string.Empty;
			
			var items = teQuanVo.Items;
			if(items != null && items.Count > 0)
			{	
				string description = string.Empty;
				int curIndex = 0;
				var enumerator = items.GetEnumerator();
				while(enumerator.MoveNext())
				{
					description = enumerator.Current.Value.Description;
					// Blank descriptions and "-1" are skipped, but curIndex still advances. Child
					// slots are indexed by itemCount, which counts only
					// the rows shown.
					if(!string.IsNullOrEmpty(description) && !description.Equals("-1"))
					{
						if(chartCount <= itemCount)
							tmpObj = NGUITools.AddChild(m_GridTeQuanTxt.gameObject, m_TeQuanTxtBg);
						else
							tmpObj = m_GridTeQuanTxt.transform.GetChild(itemCount).gameObject;

                        ++itemCount;
						tmpObj.SetActive(true);
						tmpObj.gameObject.transform.FindChild("TeQuanTxt").GetComponent<UILabel>().text = description;
					}
					++curIndex;
				}
				m_GridTeQuanTxt.Reposition();
			}
            // 前面已经创建了一些格子对象，当前流程不会用上所有的，而是只激活一部分，所以要隐藏一部分
            if (chartCount > itemCount)
            {
                // Example: 5 existing rows with 3 shown leaves rows 3 and 4 hidden.
                for (int i = itemCount; i < chartCount; ++i)
                {
                    m_GridTeQuanTxt.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
			m_VIPTequanText.text = tips;
		}
		else
		{
			m_VIPTequanText.text = string.Empty;
		}
		
		var scrollView = NGUITools.FindInParents<UIScrollView>(m_GridTeQuanTxt.gameObject);
		if (scrollView)
			scrollView.ResetPosition();
		#endregion
	}
	
	/// <summary>
	/// Item data is loaded only if the cache is empty, then the item list is rebuilt. Overseas
	/// builds pass the server's list of charged amounts, and other builds pass an empty list.
	/// </summary>
	public void NotifyFirstChargeInfo(bool success, int zhigouId , string ShouchongState = "" ){
		int money = moneySave;
		LoadChongZhiItemInfo();
		if(AldaRix.GameEngine.Logic.Context.IsHaiwai){
			RefreshChargeitems(ShouchongState);
		}else{
			RefreshChargeitems("");
		}
	}
	
	/// <summary>
	/// 刷新领取VIP礼包
	/// </summary>
	private void RefreshLibaoUp()
	{
		// The gift string holds entries split by '|', each with at least seven comma fields read
		// in a fixed order. For example "1001,2,0,0,0,0,1" gives goods 1001 and count 2, with the
		// remaining fields going to GetDummyGoodsDataMu in the order shown.
		m_GridItem1.ClearListBox();
		MuVipVO muvip = ConfigVO<MuVipVO>.Instance.GetData(curSelectVipLevel);
        if (muvip == null) return;
		string award = muvip.LiBaoAward;
		if(!string.IsNullOrEmpty(award))
		{
			string[] divideString = award.Split('|');//大id_数量
			if(divideString != null && divideString.Length > 0)
			{
				for (int i = 0; i < divideString.Length; i++) {
					string[] goods = divideString[i].Split(',');
					var a = Convert.ToInt32(goods[0]);//goodsid
					var b = Convert.ToInt32(goods[1]);//数量
					var c = Convert.ToInt32(goods[2]);//wuqi
					var d = Convert.ToInt32(goods[3]);//limit time
					var e = Convert.ToInt32(goods[4]);//xilian
					var f = Convert.ToInt32(goods[5]);//threeforge
					var g = Convert.ToInt32(goods[6]);//bind
					GoodsData gd = GoodsManager.GetDummyGoodsDataMu(a,d,e,g,f,c,b);
					
					var icon = GetGoodsIcon(gd);
					
					icon.SetPartent(m_GridItem1.transform);
					
					icon.OnMouseButtonUp = (GameObject s) => {
						TMTools.ShowTip(icon,TipTypes.GoodsText,GoodsOwnerTypes.SysGifts,icon.goodsData,true);
					};
					// When claimed, each icon gets a check sprite and a backing sprite; children
					// with those names are reused rather than added again.
					if(HasGet)
					{
						UISprite xuanzhong = null;
						
						Transform child = icon.transform.FindChild ("SelcectDuiHao");
						
						if (null != child) {
							xuanzhong = child.GetComponent<UISprite> ();
							
							if (null == xuanzhong) {
								
								UnityEngine.Object.Destroy (child);
							}
						}
						
						if (null == child) {
							xuanzhong = NGUITools.AddSprite (icon.gameObject, m_beijingkuang_chongzhi.atlas, "SelcectDuiHao");
						}
						xuanzhong.name = "SelcectDuiHao";
						xuanzhong.spriteName = "XuanZhongDuiGou";
						xuanzhong.width = 65;
						xuanzhong.height = 52;
						xuanzhong.depth = icon.SelectSprite.depth+12;
						xuanzhong.gameObject.SetActive (true);
						
						UISprite xuanzhongback = null;

						Transform xuanzhongBackChild = icon.transform.FindChild ("SelcectBack");
						
						if (null != xuanzhongBackChild) {
							xuanzhongback = xuanzhongBackChild.GetComponent<UISprite> ();
							
							if (null == xuanzhongback) {
								
								UnityEngine.Object.Destroy (child);
							}
						}
						
						if (null == xuanzhongBackChild) {
							xuanzhongback = NGUITools.AddSprite (icon.gameObject, m_beijingkuang_chongzhi.atlas, "SelcectDuiHao");
						}

						xuanzhongback.depth = icon.SelectSprite.depth+11;
						xuanzhongback.name = "SelcectBack";
						xuanzhongback.spriteName = "WuPinKuang_Di01";
						xuanzhongback.gameObject.SetActive (true);
						xuanzhongback.MakePixelPerfect();
					}
					
					
				}
			}
		}
		// The chest state depends on HasGet, so it is updated after the grid.
		setVipBaoXiangState();
	}
	
	/// <summary>
	/// 刷新购买的礼包
	/// </summary>
	private void RefreshLibaoDown()
	{
		// Shows the purchasable gift for the selected level; owned items get the backing sprite,
		// found by name or added.
		m_GridItem2.ClearListBox();
		MuVipVO muvip = ConfigVO<MuVipVO>.Instance.GetData(curSelectVipLevel);
		if(muvip != null)
		{
			string award = muvip.FuFeiAward;
			if(!string.IsNullOrEmpty(award))
			{
				string[] divideString = award.Split('|');//大id_数量
				if(divideString != null && divideString.Length > 0)
				{
					for (int i = 0; i < divideString.Length; i++) {
						string[] goods = divideString[i].Split(',');
						var a = Convert.ToInt32(goods[0]);//goodsid
						var b = Convert.ToInt32(goods[1]);//数量
						var c = Convert.ToInt32(goods[2]);//wuqi
						var d = Convert.ToInt32(goods[3]);//limit time
						var e = Convert.ToInt32(goods[4]);//xilian
						var f = Convert.ToInt32(goods[5]);//threeforge
						var g = Convert.ToInt32(goods[6]);//bind
						GoodsData gd = GoodsManager.GetDummyGoodsDataMu(a,d,e,g,f,c,b);
						
						var icon = GetGoodsIcon(gd);
						
						icon.SetPartent(m_GridItem2.transform);

						icon.OnMouseButtonUp = (GameObject s) => {
						TMTools.ShowTip(icon,TipTypes.GoodsText,GoodsOwnerTypes.SysGifts,icon.goodsData,true);
					};
						
						if(HasBought)
						{
							#region  已经选购
							UISprite xuanzhongback = null;
							
							Transform xuanzhongBackChild = icon.transform.FindChild ("SelcectBack");
							
							if (null != xuanzhongBackChild) {
								xuanzhongback = xuanzhongBackChild.GetComponent<UISprite> ();
								
								if (null == xuanzhongback) {
									
									UnityEngine.Object.Destroy (xuanzhongBackChild);
								}
							}
							
							if (null == xuanzhongBackChild) {
								xuanzhongback = NGUITools.AddSprite (icon.gameObject, m_beijingkuang_chongzhi.atlas, "SelcectDuiHao");
							}
							
							xuanzhongback.depth = icon.SelectSprite.depth+11;
							xuanzhongback.name = "SelcectBack";
							xuanzhongback.spriteName = "WuPinKuang_Di01";
							xuanzhongback.gameObject.SetActive (true);
							xuanzhongback.MakePixelPerfect();
							#endregion
						}
						
					}
				}
			}
			// The original price is wrapped in NGUI strike-through markup.
			m_yuanlainum.text = "[s]" + muvip.yuanjia + "[-]";
			m_xianjianum.text = muvip.xianjia.ToString();
			// Example: original 100 and sale 30 give 3.0 followed by the localized suffix; an
			// original of 0 or less shows the sale price itself.
			float zhe = 0f;
			if(muvip.yuanjia <= 0)
			{
				zhe = muvip.xianjia;
			}
			else
			{
				zhe = ((float)muvip.xianjia / muvip.yuanjia) *10;
			}
			m_zheNum.text = zhe.ToString("f1") + Localization.Get("STR_ZHE1037");
			m_GridItem1.Reposition();
			m_GridItem2.Reposition();
		}
		setVipBaoXiangState();
	}
	
	/// <summary>
	/// 设置vip宝箱状态
	/// </summary>
	private void setVipBaoXiangState()
	{
		// IndexVIP is 0-based, so IndexVIP < curVIPLevel means the selected level has been
		// reached. Example at level 3: indices 0 to 2 show the open or claimed chest; index 3
		// shows the locked chest and a label formatted with 4.
		if(IndexVIP < curVIPLevel)
		{
			if(HasGet)
			{
				m_BaoXiangIsActive.SetActive(false);
				m_BaoXiangNoActive.SetActive(false);
				m_BaoXiangIsGeted.SetActive(true);
			}
			else
			{
				m_BaoXiangIsActive.SetActive(true);
				m_BaoXiangNoActive.SetActive(false);
				m_BaoXiangIsGeted.SetActive(false);
			}
		}
		else
		{
			m_BaoXiangIsActive.SetActive(false);
			m_BaoXiangNoActive.SetActive(true);
			m_BaoXiangIsGeted.SetActive(false);
			m_CanGetLabel.text = string.Format(Localization.Get("STR_KELINGQU6960"), IndexVIP + 1);
		}
	}
	
	/// <summary>
	/// 刷新vip礼包
	/// </summary>
	private void RefreshVIPLiBao()
	{
		// Both grids are rebuilt from the selected level's config, the paid one first; each ends
		// by updating the chest.
		RefreshLibaoDown();
		RefreshLibaoUp();
	}
	
	/// <summary>
	/// Amount of the last item sent to payment; -1 until a purchase starts.
	/// </summary>
	int moneySave = -1;
	
	/// <summary>
	/// Fills the cache once: it returns when the cache is non-empty. It takes the first config row
	/// whose TypeID matches the build, skips keys 10000 and 11000, and for overseas also skips rows
	/// whose show flag is "0". Keys already present are ignored. Non-overseas product ids are the
	/// key as text.
	/// </summary>
	private void LoadChongZhiItemInfo()
	{
		if(chongzhiInfoDict.Count > 0)
			return;
		int money = 0;
		ChongzhiInfo info = null;

        string typeId = "dl_android";

        if (AldaRix.GameEngine.Logic.Context.IsHaiwai)
        {
            typeId = "dl_app";
        }

		var chongZhiList = ConfigVO<MUChongZhiVO>.Instance.GetDataList();
		if(chongZhiList != null && chongZhiList.Count > 0)
		{
			DictionaryView<int, MUChongZhiItemVO> allItemData = null;
			var muChongEnumerator = chongZhiList.GetEnumerator();
			while(muChongEnumerator.MoveNext())
			{
				if(!string.IsNullOrEmpty(muChongEnumerator.Current.TypeID) && muChongEnumerator.Current.TypeID.Equals(typeId))
				{
					allItemData = muChongEnumerator.Current.AllItemVO;
					break;
				}
			}
			if(allItemData != null && allItemData.Count > 0)
			{
				var enumerator = allItemData.GetEnumerator();
				while(enumerator.MoveNext())
				{
					money = enumerator.Current.Key;//对应rmb
					var value = enumerator.Current.Value;
					
					if (money == 10000||money == 11000) {
						continue;
					}

					if(AldaRix.GameEngine.Logic.Context.IsHaiwai && value.show.Equals("0")){
						continue;
					}
					
					if(!chongzhiInfoDict.ContainsKey(money))
					{
						info = new ChongzhiInfo();
						info.ID = money;
						info.Icon = value.Icon;
						if(!string.IsNullOrEmpty(value.RMB))
						{
							info.money = int.Parse(value.RMB);
						}
						info.zuanshiCount = value.ZuanShi;
						info.freeDiamond = value.FirstBindZuanShi;
						info.normalDiamond = value.NormalBindZuanShiFanLi;
						if(AldaRix.GameEngine.Logic.Context.IsHaiwai){
							info.jiage = value.jiage;
						}
						
						if(AldaRix.GameEngine.Logic.Context.IsHaiwai){
							info.productId = enumerator.Current.Value.productId;
						}else{
							info.productId = "" + money;
						}
						if(money == 10000)
						{
							info.Type = ChongZhiType.YueKa;
						}else if(money == 11000){
							info.Type = ChongZhiType.ForeverCard;
						}else
						{
							info.Type = ChongZhiType.Normal;
						}
						chongzhiInfoDict.Add(money, info);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Goes through the setters so that both currency labels are rewritten from role data.
	/// </summary>
	public void RefreshMoney()
	{
		ZuanShi = Global.Data.roleData.UserMoney;
		BindZuanShi = Global.Data.roleData.Gold;
	}
	
	/// <summary>
	/// Rebuilds the item grid from the cache. Forever-card items are left out when role param 42 is
	/// positive, and month-card items when the role already has one. Each widget is named by its
	/// key so the click handler can find the cached item.
	/// </summary>
	private void RefreshChargeitems(string ShouchongState = "")
	{
		RefreshMoney();
		m_ChongZhiAward.ClearListBox();
		GameObject chongzhiGo = null;
		if(chongzhiInfoDict != null)
		{
			if(chongzhiInfoDict.Count > 0)
			{
				int soucount = chongzhiInfoDict.Count;
				var enumerator = chongzhiInfoDict.GetEnumerator();
				while(enumerator.MoveNext())
				{
					if(enumerator.Current.Value.Type == ChongZhiType.ForeverCard && Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey(42) && Global.Data.roleData.RoleCommonUseIntPamams[42] > 0)//永久卡存在不再显示永久卡
						continue;
					if(enumerator.Current.Value.Type == ChongZhiType.YueKa && UIGlobal.CheckIsHaveMonthCard())//月卡存在不再显示月卡
						continue;

					ChongzhiInfo info = enumerator.Current.Value;
					chongzhiGo = NGUITools.AddChild(m_ChongZhiAward.gameObject, m_ItemChongZhi);
					chongzhiGo.SetActive(true);
					chongzhiGo.name = enumerator.Current.Key.ToString();
					RefreshItemState(chongzhiGo, info, enumerator.Current.Key , ShouchongState);
					ShowNetImage icon = GetGameObject("icon",chongzhiGo).GetComponent<ShowNetImage>();
					icon.URL = "NetImages/GameRes/Images/chongzhi/" + info.Icon + ".png";
					UIEventListener.Get(chongzhiGo).onClick = (GameObject s) => {
						// Reads the item by widget name at click time, so the click uses whatever
						// the cache holds for that key then.
						ChongzhiInfo tempinfo = chongzhiInfoDict[int.Parse(s.name)];
						ChongZhiHandle(tempinfo);
					};
					if(!chongzhiInfoObjs.ContainsKey(enumerator.Current.Key))
					{
						chongzhiInfoObjs.Add(enumerator.Current.Key, chongzhiGo);
					}
					m_ChongZhiAward.Reposition();
				}
			}
		}
	}
	
	/// <summary>
	/// Fills one item widget by child names. Overseas builds show the display price text instead of
	/// the amount, and the server's comma list of charged amounts can turn first-charge off.
	/// Example: list "6,30" and amount 30 means not first. Platform config, when it has the item,
	/// replaces both bonus values before they are shown.
	/// </summary>
	void RefreshItemState(GameObject chongzhiItem, ChongzhiInfo chongzhiInfo, int key ,string ShouchongState = "")
	{
		UILabel chongzhiMoney = GetLabel("renminbi",chongzhiItem);
		UILabel chongzhiZuanShi = GetLabel(zuanshiNum,chongzhiItem);
		UILabel getTxt = GetLabel("getTxt",chongzhiItem);
		UISprite zuanshisprite = GetSprite("zuanshi",chongzhiItem);
		UISprite shouchong = GetSprite("FirstChongzhi",chongzhiItem);
		UISprite bangzuansprite = GetSprite("bangzuan",chongzhiItem);
		UILabel bangzuanbeiShu = GetLabel("beishu",chongzhiItem);
		GameObject tatolParent = GetGameObject("GetParent",chongzhiItem);
		GameObject tajosian = GetGameObject("tuijian",chongzhiItem);
		GameObject center = GetGameObject("centerParent",chongzhiItem);
		
		chongzhiMoney.text = (AldaRix.GameEngine.Logic.Context.IsHaiwai ? chongzhiInfo.jiage : chongzhiInfo.money.ToString())
            + Localization.Get("STR_YUAN6055");
		chongzhiZuanShi.text = chongzhiInfo.zuanshiCount.ToString();
		bool isfirst = MidasMPplugin.IsfirstCharge((int)chongzhiInfo.money);
		if(AldaRix.GameEngine.Logic.Context.IsHaiwai){
			for(int i=0;i<ShouchongState.Split(',').Length;i++){
				if(ShouchongState.Split(',')[i].Equals(chongzhiInfo.money.ToString())){
					isfirst = false;
				}
			}
		}

		int curIndex = chongzhiInfo.ID;

        MUChongZhiVO muchongVO = MUChongZhiVO.GetDataByPlate();

		if(muchongVO != null && muchongVO.AllItemVO != null && muchongVO.AllItemVO.ContainsKey(curIndex))
		{
			MUChongZhiItemVO itemVO = muchongVO.AllItemVO[curIndex];
			chongzhiInfo.freeDiamond = itemVO.FirstBindZuanShi;
			chongzhiInfo.normalDiamond = itemVO.NormalBindZuanShiFanLi;
		}
		
		// The first-charge bonus and marker appear only when that bonus is above 0; otherwise the
		// normal bonus is shown without the marker.
		if(isfirst)//首冲
		{
			bangzuanbeiShu.text = chongzhiInfo.freeDiamond.ToString();
			tatolParent.gameObject.SetActive(chongzhiInfo.freeDiamond > 0);
			shouchong.gameObject.SetActive(chongzhiInfo.freeDiamond > 0);
		}else
		{
			bangzuanbeiShu.text = chongzhiInfo.normalDiamond.ToString();
			tatolParent.gameObject.SetActive(chongzhiInfo.normalDiamond > 0);
			shouchong.gameObject.SetActive(false);
		}
		
		// Keys 10000 and 11000 use their own label text and center offset and show the tuijian
		// child; every other key hides it.
		if(key == 10000)
		{
			shouchong.gameObject.SetActive(false);
			getTxt.text = Localization.Get("STR_TIANMEIRILINGQU6961");
			center.transform.localPosition = new Vector3(3f, 0f, 0f);
			tajosian.SetActive(true);
		}else if(key == 11000)
		{
			shouchong.gameObject.SetActive(false);
			center.transform.localPosition = new Vector3(3f, 0f, 0f);
			getTxt.text = Localization.Get("STR_YONGJIUMEIRILINGQU263");
			tajosian.SetActive(true);
		}else
		{
			getTxt.text = Localization.Get("STR_LIFAN6962");
			center.transform.localPosition = new Vector3(-23f, 0f, 0f);
			tajosian.SetActive(false);
		}
	}
	
	/// <summary>
	/// Payment is refused when Global.isKuaFuMap() is true.
	/// </summary>
	private void ChongZhiHandle(ChongzhiInfo info)
	{
        if (Global.isKuaFuMap())
        {
            ShowTips(Localization.Get("STR_CHUYUSHENYUANSHIJIE2626"));
            return;
        }

		moneySave = info.money;
		PlatSDKMgr.Pay(info.money, info.productId, 0, (s, e, js) => {
			if(s){
				// The callback looks up the live window instead of using this instance, so the
				// list is refreshed only while the window is still open.
				ChongZhiUILogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ChongZhi) as ChongZhiUILogic;
				if(uiLogic != null && uiLogic.isOpen())
				{
					NotifyFirstChargeInfo(s, e ,string.Empty);
				}
				// The first-charge check runs after the refresh and decides whether the bonus
				// notice is shown.
				bool isFirst = MidasMPplugin.IsfirstCharge((int)info.money);
				if ((isFirst && info.freeDiamond > 0) || (!isFirst && info.normalDiamond > 0)) {
					ShowTips(string.Format(Localization.Get("STR_JIANGYOUYOUJIANFASONG6963"), UIHelper.getBindYuanBaoName()));
				}

				// Stores a per-role PlayerPrefs flag keyed by role id plus "PayList" and saves it
				// at once.
				PlayerPrefs.SetInt(Global.Data.roleData.RoleID + "PayList", 1);
				PlayerPrefs.Save();
			}
			
		});
	}

    /// <summary>
    /// Sends a VIP info request and redraws from cached values right away; the reply updates the UI
    /// again through the observer.
    /// </summary>
    public void HandleChargeItems()
    {
        GameInstance.Game.SpriteGetVipInfo();
        RefreshVIPInfo();
    }

    public void HandleBought(int flag)
    {
        nVipBoughtFlag = flag;
    }

	/// <summary>
	/// One shared message box is reused. Its handlers are bound again on every call, so only the
	/// latest okdel runs; the background and close button only hide the box.
	/// </summary>
	public void ShowTips(string strText , UIEventListener.VoidDelegate okdel = null)
	{
		m_Context.text = strText;
		m_MsgBox.SetActive(true);
		Transform content = m_MsgBox.transform.FindChild("Content");
		if (content != null && content.GetComponent<UITweener>() != null)
		{
			content.GetComponent<UITweener>().PlayForward();
		}

		UIEventListener.Get(m_CloseBg).onClick = (e) => { m_MsgBox.SetActive(false); };
		m_BtnOK.MouseLeftButtonUp = (e) => { if (okdel != null) { okdel(e); } m_MsgBox.SetActive(false); };
		m_BtnClose.MouseLeftButtonUp = (e) => { m_MsgBox.SetActive(false); };
	}

	/// <summary>
	/// Shows the message only when the window is open; otherwise the call does nothing. isHandleOk
	/// is not read.
	/// </summary>
	public static void MessageBoxChongZhi(string strText, UIEventListener.VoidDelegate okdel = null, bool isHandleOk = false)
	{

		ChongZhiUILogic uiLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_ChongZhi) as ChongZhiUILogic;
		if (uiLogic != null && uiLogic.isOpen())
		{
			uiLogic.ShowTips(strText, okdel);
		}
	}
	
	/// <summary>
	/// Cached data for one purchasable item, built in LoadChongZhiItemInfo. The bonus values may be
	/// replaced later from platform config in RefreshItemState.
	/// </summary>
	public class ChongzhiInfo
	{
		/// <summary>
		/// The config key of the item; -1 until loaded.
		/// </summary>
		public int ID = -1;
		
		public string Icon = string.Empty;
		
		/// <summary>
		/// Parsed from the RMB field; 0 when that field is empty. Also passed to payment and the
		/// first-charge check.
		/// </summary>
		public int money;
		
		public string zuanshiCount = string.Empty;

		public int freeDiamond;
		
		public int normalDiamond;
		
		public ChongZhiType Type;

		public string productId = string.Empty;

		/// <summary>
		/// Display price text, set only for overseas builds.
		/// </summary>
		public string jiage = string.Empty;
	}

	#region 充值类型
	/// <summary>
	/// Chosen from the item key in LoadChongZhiItemInfo; RefreshChargeitems reads it to hide cards
	/// the role already holds.
	/// </summary>
	public enum ChongZhiType
	{
		Normal,
		YueKa,
		ForeverCard
	}
	#endregion
}
