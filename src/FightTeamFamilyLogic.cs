/*
 * Drives a full-screen window for a fight-team red packet feature: a list of packets, a log of
 * sent and received records, a form for sending one, and an overlay for opening one.
 * InitializeComponent binds widgets from the loaded layout and wires only the tip button, and
 * pressing that button runs OpenHongBaoPart, which assigns every other panel handler. Server
 * replies enter through the observers in RegisterSocketEvent and through the public refresh and
 * result methods. These rebuild grid rows from template objects and show the panel.
 * CurrentHongbaoID and HongBaoDetailData tie the parts together: list rows and pick replies set
 * the id, and ChaKanHongBaoDetail looks it up in the last non-empty packet list to fill the
 * totals.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FightTeamFamilyLogic : SelroRel
{
	/// <summary>
	/// 注册网络通信处理函数: the red envelope's records and the answers to sending (result) and picking one
	/// (result:id) reach the window while it is open.
	/// </summary>
	protected override void RegisterSocketEvent()
	{
		base.RegisterSocketEvent();
		// Each observer parses its payload inline. The record list is deserialized from the whole
		// byte array. The pick reply's second field goes through Convert.ToInt64, which throws on
		// text that is not a number.
		RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_RED_PACKET_LOOK_PICK_RECORD, e => RefreshHongBaoDetal(DataHelperEx.BytesToObject<List<BangHuiRedPacketRecord>>(e.bytesData, 0, e.bytesData.Length)));
		RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_RED_PACKET_SEND, e => FaHongBaoResult(Global.SafeConvertToInt32(e.fields[0])));
		RegisterObserver((int)AldaRix.GameEngine.Network.TCPGameServerCmds.CMD_SPR_RED_PACKET_PICK, e => QiangHongBaoResult(Global.SafeConvertToInt32(e.fields[0]), Convert.ToInt64(e.fields[1])));
	}

	private const string Btn_HongBaoTips = "Btn_HongBaoTips";

	private const string GiftPanel = "GiftPanel";

	private const string Gift_Btn_DisplayAll = "Gift_Btn_DisplayAll";

	private const string Gift_Btn_DisplaySome = "Gift_Btn_DisplaySome";

	private const string Gift_Btn_GetEvent = "Gift_Btn_GetEvent";

	private const string Gift_Btn_GiveEvent = "Gift_Btn_GiveEvent";

	private const string Gift_Btn_OpenGiveGift = "Gift_Btn_OpenGiveGift";

	private const string Gift_Btn_LookEvent = "Gift_Btn_LookEvent";

	private const string Gift_Btn_Close = "Gift_Btn_Close";

	private const string Gift_Btn_GiveGift = "Gift_Btn_GiveGift";

	private const string Gift_Btn_SetGiftCount = "Gift_Btn_SetGiftCount";

	private const string Gift_Btn_SetGiftMoney = "Gift_Btn_SetGiftMoney";

	private const string Gift_Btn_AddCount = "Gift_Btn_AddCount";

	private const string Gift_Btn_RedCount = "Gift_Btn_RedCount";

	private const string Gift_Btn_AddMoney = "Gift_Btn_AddMoney";

	private const string Gift_Btn_RedMoney = "Gift_Btn_RedMoney";

	private const string HongBao_Btn_OpenGiveGift = "HongBao_Btn_OpenGiveGift";

	private const string HongBao_Btn_LookJiLu = "HongBao_Btn_LookJiLu";

	private const string Gift_Event_Spr_Money = "Gift_Event_Spr_Money";

	private const string HongBao_Item_Spr_Money = "HongBao_Item_Spr_Money";

	private const string HongBao_Item_Spr_Flag = "HongBao_Item_Spr_Flag";

	private const string HongBao_Total_Spr_Money = "HongBao_Total_Spr_Money";

	private const string Gift_Spr_GetEvent = "Gift_Spr_GetEvent";

	private const string Gift_Spr_GiveEvent = "Gift_Spr_GiveEvent";

	private const string Gift_Spr_DisplayAll = "Gift_Spr_DisplayAll";

	private const string Gift_Spr_DisplaySome = "Gift_Spr_DisplaySome";

	private const string Gift_Event_Lbl_Date = "Gift_Event_Lbl_Date";

	private const string Gift_Event_Lbl_Action = "Gift_Event_Lbl_Action";

	private const string Gift_Event_Lbl_Money = "Gift_Event_Lbl_Money";

	private const string HongBao_Item_Lbl_PlayerName = "HongBao_Item_Lbl_PlayerName";

	private const string HongBao_Item_Lbl_Money = "HongBao_Item_Lbl_Money";

	private const string HongBao_Lbl_FengMian_GetTips = "HongBao_Lbl_FengMian_GetTips";

	private const string HongBao_Lbl_FengMian_Count = "HongBao_Lbl_FengMian_Count";

	private const string HongBao_Lbl_GetTips = "HongBao_Lbl_GetTips";

	private const string HongBao_Lbl_TotalMoneyCount = "HongBao_Lbl_TotalMoneyCount";

	private const string HongBao_Lbl_GuoQi = "HongBao_Lbl_GuoQi";

	private const string HongBao_Lbl_GuoQiTips = "HongBao_Lbl_GuoQiTips";

	private const string Gift_Item = "Gift_Item";

	private const string Gift_Input_SaySomeWords = "Gift_Input_SaySomeWords";

	private const string HongBao_Item = "HongBao_Item";

	private const string HongBaoUI = "HongBaoUI";

	private const string HongBao_ListAll = "HongBao_ListAll";

	private const string Gift_Event_Panel = "Gift_Event_Panel";

	private const string Gift_Give_Panel = "Gift_Give_Panel";

	private const string Btn_HongBaoTipsClose = "Btn_HongBaoTipsClose";

	private const string Gift_Event_Item = "Gift_Event_Item";

	private const string Gift_ScrollView = "Gift_ScrollView";

	private const string Gift_Event_ScrollView = "Gift_Event_ScrollView";

	private const string HongBao_ScrollView = "HongBao_ScrollView";

	private const string Gift_Grid = "Gift_Grid";

	private const string Gift_Event_Grid = "Gift_Event_Grid";

	private const string HongBao_Grid = "HongBao_Grid";

	private TMButton m_Btn_HongBaoTips;

	private GameObject m_GiftPanel;

	private TMButton m_Gift_Btn_DisplayAll;

	private TMButton m_Gift_Btn_DisplaySome;

	private TMButton m_Gift_Btn_GetEvent;

	private TMButton m_Gift_Btn_GiveEvent;

	private TMButton m_Gift_Btn_OpenGiveGift;

	private TMButton m_Gift_Btn_LookEvent;

	private TMButton m_Gift_Btn_Close;

	private TMButton m_Gift_Btn_GiveGift;

	private TMButton m_Gift_Btn_SetGiftCount;

	private TMButton m_Gift_Btn_SetGiftMoney;

	private TMButton m_Gift_Btn_AddCount;

	private TMButton m_Gift_Btn_RedCount;

	private TMButton m_Gift_Btn_AddMoney;

	private TMButton m_Gift_Btn_RedMoney;

	private TMButton m_HongBao_Btn_OpenGiveGift;

	private TMButton m_HongBao_Btn_LookJiLu;

	private UISprite m_Gift_Event_Spr_Money;

	private UISprite m_HongBao_Item_Spr_Money;

	private UISprite m_HongBao_Item_Spr_Flag;

	private UISprite m_HongBao_Total_Spr_Money;

	private UISprite m_Gift_Spr_GetEvent;

	private UISprite m_Gift_Spr_GiveEvent;

	private UISprite m_Gift_Spr_DisplayAll;

	private UISprite m_Gift_Spr_DisplaySome;

	private UILabel m_Gift_Event_Lbl_Date;

	private UILabel m_Gift_Event_Lbl_Action;

	private UILabel m_Gift_Event_Lbl_Money;

	private UILabel m_HongBao_Item_Lbl_PlayerName;

	private UILabel m_HongBao_Item_Lbl_Money;

	private UILabel m_HongBao_Lbl_FengMian_GetTips;

	private UILabel m_HongBao_Lbl_FengMian_Count;

	private UILabel m_HongBao_Lbl_GetTips;

	private UILabel m_HongBao_Lbl_TotalMoneyCount;

	private UILabel m_HongBao_Lbl_GuoQi;

	private UILabel m_HongBao_Lbl_GuoQiTips;

	private GameObject m_Gift_Item;

	private GameObject m_Gift_Input_SaySomeWords;

	private GameObject m_HongBao_Item;

	private GameObject m_HongBaoUI;

	private GameObject m_HongBao_ListAll;

	private GameObject m_Gift_Event_Panel;

	private GameObject m_Gift_Give_Panel;

	private GameObject m_Btn_HongBaoTipsClose;

	private GameObject m_Gift_Event_Item;

	private UIScrollView m_Gift_ScrollView;

	private UIScrollView m_Gift_Event_ScrollView;

	private UIScrollView m_HongBao_ScrollView;

	private UIGrid m_Gift_Grid;

	private UIGrid m_Gift_Event_Grid;

	private UIGrid m_HongBao_Grid;

	/// <summary>
	/// Row components of the packet list, in server order. Null until a non-empty list arrives and
	/// set back to null by an empty one; the DisplayAll and DisplaySome handlers check for null
	/// before touching rows.
	/// </summary>
	private List<FightTeamGiftItem> HongBaoList;

	/// <summary>
	/// Last non-empty packet list from the server. It is kept across later empty replies, and
	/// ChaKanHongBaoDetail searches it by CurrentHongbaoID.
	/// </summary>
	private BangHuiQueryRedPacketList HongBaoDetailData;

	/// <summary>
	/// Record rows split by Type: this list holds every Type other than 1, and the Give list holds
	/// Type 1. Both are created together in RefreshHongBaoDetal, so a non-null Get list means the
	/// Give list exists too.
	/// </summary>
	private List<GameObject> HongBaoGetJiLuList;

	private List<GameObject> HongBaoGiveJiLuList;

	/// <summary>
	/// Message field of the send form, taken from the UIInput component on the
	/// Gift_Input_SaySomeWords object.
	/// </summary>
	private UIInput m_HongBao_Input;

	/// <summary>
	/// Id of the packet last touched. A row's Get or Look button sets it, and each pick reply
	/// overwrites it with the id the server sent.
	/// </summary>
	private long CurrentHongbaoID;

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindows_FightTeamFamily;
	}

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	public override void Open()
	{
		// The full-screen flag is set before base.Open. An already open window goes through Close
		// before the layout is loaded again.
		m_bIsFullScreenUI = true;
		if (isOpen())
		{
			Close();
		}
		base.Open();
		LoadUIByPath(UIConst.UI_FightTeamFamily_PATH);
		OpenForm();
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{
	}

	public override void Close()
	{
		base.Close();
	}

	/// <summary>
	/// Runs after the layout load. A failed load closes the window. Every widget except the tip
	/// button and GiftPanel is looked up under GiftPanel. Both the panel and the overlay start
	/// hidden, and the tip button is the only one that gets a handler here.
	/// </summary>
	protected override void InitializeComponent(bool bSuccess)
	{
		if (!bSuccess)
		{
			Close();
			return;
		}
		m_Btn_HongBaoTips = GetTMButton("Btn_HongBaoTips");
		m_GiftPanel = GetGameObject("GiftPanel");
		m_Gift_Btn_DisplayAll = GetTMButton("Gift_Btn_DisplayAll", m_GiftPanel);
		m_Gift_Btn_DisplaySome = GetTMButton("Gift_Btn_DisplaySome", m_GiftPanel);
		m_Gift_Btn_GetEvent = GetTMButton("Gift_Btn_GetEvent", m_GiftPanel);
		m_Gift_Btn_GiveEvent = GetTMButton("Gift_Btn_GiveEvent", m_GiftPanel);
		m_Gift_Btn_OpenGiveGift = GetTMButton("Gift_Btn_OpenGiveGift", m_GiftPanel);
		m_Gift_Btn_LookEvent = GetTMButton("Gift_Btn_LookEvent", m_GiftPanel);
		m_Gift_Btn_Close = GetTMButton("Gift_Btn_Close", m_GiftPanel);
		m_Gift_Btn_GiveGift = GetTMButton("Gift_Btn_GiveGift", m_GiftPanel);
		m_Gift_Btn_SetGiftCount = GetTMButton("Gift_Btn_SetGiftCount", m_GiftPanel);
		m_Gift_Btn_SetGiftMoney = GetTMButton("Gift_Btn_SetGiftMoney", m_GiftPanel);
		m_Gift_Btn_AddCount = GetTMButton("Gift_Btn_AddCount", m_GiftPanel);
		m_Gift_Btn_RedCount = GetTMButton("Gift_Btn_RedCount", m_GiftPanel);
		m_Gift_Btn_AddMoney = GetTMButton("Gift_Btn_AddMoney", m_GiftPanel);
		m_Gift_Btn_RedMoney = GetTMButton("Gift_Btn_RedMoney", m_GiftPanel);
		m_HongBao_Btn_OpenGiveGift = GetTMButton("HongBao_Btn_OpenGiveGift", m_GiftPanel);
		m_HongBao_Btn_LookJiLu = GetTMButton("HongBao_Btn_LookJiLu", m_GiftPanel);
		m_Gift_Event_Spr_Money = GetSprite("Gift_Event_Spr_Money", m_GiftPanel);
		m_HongBao_Item_Spr_Money = GetSprite("HongBao_Item_Spr_Money", m_GiftPanel);
		m_HongBao_Item_Spr_Flag = GetSprite("HongBao_Item_Spr_Flag", m_GiftPanel);
		m_HongBao_Total_Spr_Money = GetSprite("HongBao_Total_Spr_Money", m_GiftPanel);
		m_Gift_Spr_GetEvent = GetSprite("Gift_Spr_GetEvent", m_GiftPanel);
		m_Gift_Spr_GiveEvent = GetSprite("Gift_Spr_GiveEvent", m_GiftPanel);
		m_Gift_Spr_DisplayAll = GetSprite("Gift_Spr_DisplayAll", m_GiftPanel);
		m_Gift_Spr_DisplaySome = GetSprite("Gift_Spr_DisplaySome", m_GiftPanel);
		m_Gift_Event_Lbl_Date = GetLabel("Gift_Event_Lbl_Date", m_GiftPanel);
		m_Gift_Event_Lbl_Action = GetLabel("Gift_Event_Lbl_Action", m_GiftPanel);
		m_Gift_Event_Lbl_Money = GetLabel("Gift_Event_Lbl_Money", m_GiftPanel);
		m_HongBao_Item_Lbl_PlayerName = GetLabel("HongBao_Item_Lbl_PlayerName", m_GiftPanel);
		m_HongBao_Item_Lbl_Money = GetLabel("HongBao_Item_Lbl_Money", m_GiftPanel);
		m_HongBao_Lbl_FengMian_GetTips = GetLabel("HongBao_Lbl_FengMian_GetTips", m_GiftPanel);
		m_HongBao_Lbl_FengMian_Count = GetLabel("HongBao_Lbl_FengMian_Count", m_GiftPanel);
		m_HongBao_Lbl_GetTips = GetLabel("HongBao_Lbl_GetTips", m_GiftPanel);
		m_HongBao_Lbl_TotalMoneyCount = GetLabel("HongBao_Lbl_TotalMoneyCount", m_GiftPanel);
		m_HongBao_Lbl_GuoQi = GetLabel("HongBao_Lbl_GuoQi", m_GiftPanel);
		m_HongBao_Lbl_GuoQiTips = GetLabel("HongBao_Lbl_GuoQiTips", m_GiftPanel);
		m_Gift_Item = GetGameObject("Gift_Item", m_GiftPanel);
		m_Gift_Input_SaySomeWords = GetGameObject("Gift_Input_SaySomeWords", m_GiftPanel);
		m_HongBao_Item = GetGameObject("HongBao_Item", m_GiftPanel);
		m_HongBaoUI = GetGameObject("HongBaoUI", m_GiftPanel);
		m_HongBao_ListAll = GetGameObject("HongBao_ListAll", m_GiftPanel);
		m_Gift_Event_Panel = GetGameObject("Gift_Event_Panel", m_GiftPanel);
		m_Gift_Give_Panel = GetGameObject("Gift_Give_Panel", m_GiftPanel);
		m_Btn_HongBaoTipsClose = GetGameObject("Btn_HongBaoTipsClose", m_GiftPanel);
		m_Gift_Event_Item = GetGameObject("Gift_Event_Item", m_GiftPanel);
		m_Gift_ScrollView = GetUIScrollView("Gift_ScrollView", m_GiftPanel);
		m_Gift_Event_ScrollView = GetUIScrollView("Gift_Event_ScrollView", m_GiftPanel);
		m_HongBao_ScrollView = GetUIScrollView("HongBao_ScrollView", m_GiftPanel);
		m_Gift_Grid = GetGrid("Gift_Grid", m_GiftPanel);
		m_Gift_Event_Grid = GetGrid("Gift_Event_Grid", m_GiftPanel);
		m_HongBao_Grid = GetGrid("HongBao_Grid", m_GiftPanel);
		m_HongBao_Input = m_Gift_Input_SaySomeWords.GetComponent<UIInput>();
		m_GiftPanel.SetActive(false);
		m_HongBaoUI.SetActive(false);
		m_Btn_HongBaoTips.MouseLeftButtonUp = delegate
		{
			OpenHongBaoPart();
		};
	}

	/// <summary>
	/// Resets the panel to the record view with the Get tab and DisplayAll selected, then assigns
	/// all panel button handlers. Handlers are assigned with =, so a second press of the tip button
	/// replaces them instead of stacking duplicates. The enabled state of the tab sprites also
	/// serves as the selected-tab flag that RefreshHongBaoDetal reads. This method does not show
	/// GiftPanel; RefreshHongBaoList and RefreshHongBaoDetal do.
	/// </summary>
	private void OpenHongBaoPart()
	{
		m_Gift_Event_Panel.SetActive(true);
		m_Gift_Give_Panel.SetActive(false);
		m_Gift_Spr_GetEvent.enabled = true;
		m_Gift_Spr_GiveEvent.enabled = false;
		m_Gift_Spr_DisplayAll.enabled = true;
		m_Gift_Spr_DisplaySome.enabled = false;
		m_Gift_Btn_GetEvent.MouseLeftButtonUp = delegate
		{
			m_Gift_Spr_GetEvent.enabled = true;
			m_Gift_Spr_GiveEvent.enabled = false;
			// Only the Get list is null-checked, because the Give list is created alongside it.
			// Before any records arrive, pressing the tab only switches the sprites.
			if (HongBaoGetJiLuList != null)
			{
				m_Gift_Event_ScrollView.ResetPosition();
				for (int k = 0; k < HongBaoGetJiLuList.Count; k++)
				{
					HongBaoGetJiLuList[k].gameObject.SetActive(true);
				}
				for (int l = 0; l < HongBaoGiveJiLuList.Count; l++)
				{
					HongBaoGiveJiLuList[l].gameObject.SetActive(false);
				}
				m_Gift_Event_Grid.Reposition();
			}
		};
		m_Gift_Btn_GiveEvent.MouseLeftButtonUp = delegate
		{
			m_Gift_Spr_GetEvent.enabled = false;
			m_Gift_Spr_GiveEvent.enabled = true;
			if (HongBaoGetJiLuList != null)
			{
				m_Gift_Event_ScrollView.ResetPosition();
				for (int getRowIndex = 0; getRowIndex < HongBaoGetJiLuList.Count; getRowIndex++)
				{
					HongBaoGetJiLuList[getRowIndex].gameObject.SetActive(false);
				}
				for (int giveRowIndex = 0; giveRowIndex < HongBaoGiveJiLuList.Count; giveRowIndex++)
				{
					HongBaoGiveJiLuList[giveRowIndex].gameObject.SetActive(true);
				}
				m_Gift_Event_Grid.Reposition();
			}
		};
		m_Gift_Btn_DisplayAll.MouseLeftButtonUp = delegate
		{
			m_Gift_Spr_DisplayAll.enabled = true;
			m_Gift_Spr_DisplaySome.enabled = false;
			if (HongBaoList != null)
			{
				m_Gift_ScrollView.ResetPosition();
				for (int itemIndex = 0; itemIndex < HongBaoList.Count; itemIndex++)
				{
					HongBaoList[itemIndex].gameObject.SetActive(true);
				}
				m_Gift_Grid.Reposition();
			}
		};
		m_Gift_Btn_DisplaySome.MouseLeftButtonUp = delegate
		{
			m_Gift_Spr_DisplayAll.enabled = false;
			m_Gift_Spr_DisplaySome.enabled = true;
			if (HongBaoList != null)
			{
				m_Gift_ScrollView.ResetPosition();
				for (int itemIndex = 0; itemIndex < HongBaoList.Count; itemIndex++)
				{
					// Keeps visible only the rows whose HongbaoSate is 0. That is the state
					// RefreshHongBaoList assigns when picks are left, isGuoQi is false and the
					// player has not picked the packet.
					HongBaoList[itemIndex].gameObject.SetActive(HongBaoList[itemIndex].HongbaoSate == 0);
				}
				m_Gift_Grid.Reposition();
			}
		};
		m_Gift_Btn_OpenGiveGift.MouseLeftButtonUp = delegate
		{
			OpenFaFangHongBaoPart();
		};
		m_Gift_Btn_LookEvent.MouseLeftButtonUp = delegate
		{
			m_Gift_Event_Panel.SetActive(true);
			m_Gift_Give_Panel.SetActive(false);
		};
		m_Gift_Btn_SetGiftCount.MouseLeftButtonUp = delegate
		{
			// The number keyboard writes into the button's own label, and the submit path reads
			// these labels back. It gets 50 for the count, the same cap AddCount keeps, and the
			// role's Gold for the money.
			TMTools.OpenNumberKeyBoard(null, m_Gift_Btn_SetGiftCount.Label, 50L, null);
		};
		m_Gift_Btn_SetGiftMoney.MouseLeftButtonUp = delegate
		{
			TMTools.OpenNumberKeyBoard(null, m_Gift_Btn_SetGiftMoney.Label, Global.Data.roleData.Gold, null);
		};
		m_Gift_Btn_AddCount.MouseLeftButtonUp = delegate
		{
			int giftCount = Global.SafeConvertToInt32(m_Gift_Btn_SetGiftCount.Label.text);
			// Increment first, then clamp: "49" becomes 50, and "50" becomes 51 and is clamped
			// back to 50.
			giftCount = ((++giftCount <= 50) ? giftCount : 50);
			m_Gift_Btn_SetGiftCount.Label.text = giftCount + string.Empty;
		};
		m_Gift_Btn_RedCount.MouseLeftButtonUp = delegate
		{
			int giftCount = Global.SafeConvertToInt32(m_Gift_Btn_SetGiftCount.Label.text);
			// The count has a floor of zero: "0" becomes -1 and is set back to 0.
			giftCount = ((--giftCount >= 0) ? giftCount : 0);
			m_Gift_Btn_SetGiftCount.Label.text = giftCount + string.Empty;
		};
		m_Gift_Btn_AddMoney.MouseLeftButtonUp = delegate
		{
			int giftMoney = Global.SafeConvertToInt32(m_Gift_Btn_SetGiftMoney.Label.text);
			// Money has no upper clamp here. The 500 limit and the balance check happen only in
			// OnSubmitFaHongBao.
			giftMoney++;
			m_Gift_Btn_SetGiftMoney.Label.text = giftMoney + string.Empty;
		};
		m_Gift_Btn_RedMoney.MouseLeftButtonUp = delegate
		{
			int giftMoney = Global.SafeConvertToInt32(m_Gift_Btn_SetGiftMoney.Label.text);
			giftMoney = ((--giftMoney >= 0) ? giftMoney : 0);
			m_Gift_Btn_SetGiftMoney.Label.text = giftMoney + string.Empty;
		};
		m_Gift_Btn_GiveGift.MouseLeftButtonUp = delegate
		{
			OnSubmitFaHongBao();
		};
		// The tip close control is a plain GameObject, so it takes an NGUI UIEventListener click
		// instead of a TMButton handler.
		UIEventListener.Get(m_Btn_HongBaoTipsClose).onClick = delegate
		{
			m_HongBaoUI.SetActive(false);
		};
		m_Gift_Btn_Close.MouseLeftButtonUp = delegate
		{
			m_GiftPanel.SetActive(false);
		};
		m_HongBao_Btn_OpenGiveGift.MouseLeftButtonUp = delegate
		{
			OpenFaFangHongBaoPart();
			m_HongBaoUI.SetActive(false);
		};
		m_HongBao_Btn_LookJiLu.MouseLeftButtonUp = delegate
		{
			m_HongBao_Lbl_GetTips.gameObject.SetActive(false);
		};
	}

	/// <summary>
	/// Rebuilds the record log from server records, and a null list leaves the log unchanged. The
	/// grid children are cleared and both record lists are replaced, so rows from earlier calls are
	/// no longer tracked.
	/// </summary>
	public void RefreshHongBaoDetal(List<BangHuiRedPacketRecord> detailData)
	{
		if (detailData == null)
		{
			return;
		}
		m_Gift_Event_ScrollView.ResetPosition();
		TMTools.ClearAllChild(m_Gift_Event_Grid.transform);
		HongBaoGetJiLuList = new List<GameObject>();
		HongBaoGiveJiLuList = new List<GameObject>();
		for (int i = 0; i < detailData.Count; i++)
		{
			GameObject gameObject = NGUITools.AddChild(m_Gift_Event_Grid.gameObject, m_Gift_Event_Item);
			// Time is multiplied by 10000 to get DateTime ticks of 100 ns each, so it is read as
			// milliseconds from DateTime's zero point; 1 ms becomes 10000 ticks. Only the year,
			// month and day are shown.
			DateTime dateTime = new DateTime(detailData[i].Time * 10000);
			GetLabel("Gift_Event_Lbl_Date", gameObject).text = string.Format(Localization.Get("STR_NIANYUERI2981"), dateTime.Year, dateTime.Month, dateTime.Day);
			GetLabel("Gift_Event_Lbl_Money", gameObject).text = detailData[i].ZuanShi + string.Empty;
			if (detailData[i].Type == 1)
			{
				GetLabel("Gift_Event_Lbl_Action", gameObject).text = Localization.Get("STR_FAFANGHONGBAO5795");
				HongBaoGiveJiLuList.Add(gameObject);
				// Visibility follows the selected tab sprite, so a refresh keeps the user on
				// whichever tab was already chosen.
				gameObject.SetActive(m_Gift_Spr_GiveEvent.enabled);
			}
			else
			{
				GetLabel("Gift_Event_Lbl_Action", gameObject).text = Localization.Get("STR_LINGQUHONGBAO5796");
				HongBaoGetJiLuList.Add(gameObject);
				gameObject.SetActive(m_Gift_Spr_GetEvent.enabled);
			}
		}
		m_Gift_Event_Grid.Reposition();
		// In this class, only this method and RefreshHongBaoList make GiftPanel visible.
		m_GiftPanel.SetActive(true);
	}

	public void RefreshHongBaoList(BangHuiQueryRedPacketList data)
	{
		TMTools.ClearAllChild(m_Gift_Grid.transform);
		// The grid is cleared before the empty check, so an empty reply still wipes stale rows and
		// opens the panel. HongBaoDetailData keeps its previous value in that case, and
		// HongBaoList is dropped along with the rows.
		if (data == null || data.RedPackets == null || data.RedPackets.Count == 0)
		{
			HongBaoList = null;
			m_GiftPanel.SetActive(true);
			return;
		}
		HongBaoDetailData = data;
		m_Gift_ScrollView.ResetPosition();
		HongBaoList = new List<FightTeamGiftItem>();
		for (int k = 0; k < data.RedPackets.Count; k++)
		{
			GameObject gameObject = NGUITools.AddChild(m_Gift_Grid.gameObject, m_Gift_Item);
			gameObject.SetActive(true);
			FightTeamGiftItem item = gameObject.GetComponent<FightTeamGiftItem>();
			item.HongBaoId = data.RedPackets[k].PacketId;
			item.MaxHongBaoCount = data.RedPackets[k].RedPacket.PacketCount;
			item.PlayerName = data.RedPackets[k].Sender.RoleName;
			item.Lbl_MemberName.text = Localization.Get("STR_FAFANGZHE5797") + data.RedPackets[k].Sender.RoleName;
			// State rule: 0 when picks are left, isGuoQi is false and the player has not picked
			// the packet. Otherwise the state is 1 if picked, else 2, so picked takes priority
			// over used up. Example: PacketCount 5 with HadPickedTimes 5 gives 1 when the id is in
			// HadPickedDict and 2 when it is not.
			bool usedUp = data.RedPackets[k].HadPickedTimes >= data.RedPackets[k].RedPacket.PacketCount;
			// A null HadPickedDict counts as not picked.
			bool picked = data.HadPickedDict != null && data.HadPickedDict.ContainsKey(data.RedPackets[k].PacketId);
			int hongBaoState = 0;
			if (!usedUp && !item.isGuoQi && !picked)
			{
				hongBaoState = 0;
			}
			else if (picked)
			{
				hongBaoState = 1;
			}
			else
			{
				hongBaoState = 2;
			}
			item.SetHongBaoState(hongBaoState, data.RedPackets[k].SendPacketTime);
			// item is declared inside the loop, so each closure captures its own row and not the
			// last one built.
			item.Btn_Get.MouseLeftButtonUp = delegate
			{
				CurrentHongbaoID = item.HongBaoId;
				OpenChaiHongBaoPart(item.HongBaoId, item.MaxHongBaoCount, item.PlayerName);
			};
			item.Btn_Look.MouseLeftButtonUp = delegate
			{
				CurrentHongbaoID = item.HongBaoId;
				m_HongBao_Lbl_GetTips.gameObject.SetActive(false);
			};
			HongBaoList.Add(item);
		}
		m_Gift_Grid.Reposition();
		m_GiftPanel.SetActive(true);
	}

	/// <summary>
	/// Switches to the send form and resets the count and money labels to "0" and the message to a
	/// localized default, so values from an earlier send do not carry over.
	/// </summary>
	private void OpenFaFangHongBaoPart()
	{
		m_Gift_Event_Panel.SetActive(false);
		m_Gift_Give_Panel.SetActive(true);
		m_Gift_Btn_SetGiftCount.Label.text = "0";
		m_Gift_Btn_SetGiftMoney.Label.text = "0";
		m_HongBao_Input.value = Localization.Get("STR_DUIFANGBUXIANGSHUOHUA5798");
	}

	/// <summary>
	/// Validates the form in order: count above money, money above 500, money above
	/// roleData.UserMoney, then message length. The first check that fails shows its hint and
	/// stops. Example: count 10 with money 5 fails the first check, and count 5 with money 600
	/// fails the second.
	/// </summary>
	private void OnSubmitFaHongBao()
	{
		int giftCount = Global.SafeConvertToInt32(m_Gift_Btn_SetGiftCount.Label.text);
		int giftMoney = Global.SafeConvertToInt32(m_Gift_Btn_SetGiftMoney.Label.text);
		if (giftCount > giftMoney)
		{
			Super.HintMainText(Localization.Get("STR_MEIGEHONGBAOPINGJUN5799"), 0, MainHintLogic.HintIconType.Goods);
		}
		else if (giftMoney > 500)
		{
			Super.HintMainText(Localization.Get("STR_ZUIDUOZHINENGFAZUAN5800"), 0, MainHintLogic.HintIconType.Goods);
		}
		else if (giftMoney > Global.Data.roleData.UserMoney)
		{
			Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null);
		}
		else
		{
			string inputNotice = m_HongBao_Input.value;
			// Listed words are replaced before the length test, so the 58-character limit applies
			// to the text after replacement.
			if (Global.IncludeReplaceFilterFileds(inputNotice))
			{
				inputNotice = Global.ReplaceFilterFileds(inputNotice);
			}
			if (inputNotice.Length > 58)
			{
				Super.HintMainText(Localization.Get("STR_NINSHURUDEZHANMENG5801"), 0, MainHintLogic.HintIconType.Goods);
			}
			else
			{
				// The words filter answers through a callback. A positive ret shows a service
				// error built from ret and msg, and a positive is_dirty shows the content hint.
				// Otherwise the filtered msg replaces inputNotice.
				WordsFilterMgr.ExecWordsFilter(inputNotice, delegate(object content, ExecWordsFilterEventArgs result)
				{
					if (result.ret > 0)
					{
						Super.HintMainText(string.Format(Localization.Get("STR_YUGUOLVCIFUWU2426"), result.ret, result.msg), 0, MainHintLogic.HintIconType.Goods);
					}
					else if (result.is_dirty > 0)
					{
						Super.HintMainText(Localization.Get("STR_BUNENGBAOHANGUOJIA5802"), 0, MainHintLogic.HintIconType.Goods);
					}
					else
					{
						inputNotice = result.msg;
					}
				});
			}
		}
	}

	/// <summary>
	/// Acts only on negative results, which go to PlayZone.ShowZhanMengResultHint.
	/// </summary>
	public void FaHongBaoResult(int result)
	{
		if (result >= 0)
		{
		}
		else
		{
			PlayZone.ShowZhanMengResultHint(result);
		}
	}

	/// <summary>
	/// Puts the overlay into its cover state for one packet. The expiry and tip labels are cleared,
	/// and the list, send and record buttons are hidden. The cover shows the sender and the packet
	/// count. The grid is cleared so rows from a packet viewed earlier do not remain. NGUI color
	/// tags wrap the localized format in one color, and the {0} slot receives the sender name
	/// wrapped in another.
	/// </summary>
	private void OpenChaiHongBaoPart(long HongBaoID, int count, string name)
	{
		m_HongBao_Lbl_GetTips.text = string.Empty;
		m_HongBao_Btn_OpenGiveGift.gameObject.SetActive(false);
		m_HongBao_ListAll.gameObject.SetActive(false);
		m_HongBao_Btn_LookJiLu.gameObject.SetActive(false);
		m_HongBao_Lbl_GuoQi.text = string.Empty;
		m_HongBao_Lbl_GuoQiTips.text = string.Empty;
		m_HongBao_Lbl_FengMian_GetTips.gameObject.SetActive(true);
		m_HongBao_Lbl_FengMian_GetTips.text = string.Format("[e0a11a]" + Localization.Get("STR_SHOUDAOBENMENGDEZUAN5803") + "[-]", "[fff1d4]" + name + "[-]");
		m_HongBao_Lbl_FengMian_Count.text = string.Format(Localization.Get("STR_HONGBAOZONGSHUGE5804"), count);
		UIEventListener.Get(m_HongBao_Lbl_FengMian_GetTips.GetComponentInChildren<UITexture>().gameObject).onClick = delegate
		{
		};
		TMTools.ClearAllChild(m_HongBao_Grid.transform);
		m_HongBaoUI.SetActive(true);
	}

	/// <summary>
	/// Handles the pick reply and stores its id as CurrentHongbaoID, so a later ChaKanHongBaoDetail
	/// looks up the packet the server answered for. A non-negative result only reveals the tip
	/// label. A negative code turns the overlay into a record view: cover, send button and list are
	/// hidden, and the record button is shown. Each listed code puts its own localized line in
	/// m_HongBao_Lbl_GuoQi and leaves the overlay open. Any other code closes the overlay and shows
	/// the hint from PlayZone.ShowZhanMengResultHint.
	/// </summary>
	public void QiangHongBaoResult(int result, long HongbaoID)
	{
		CurrentHongbaoID = HongbaoID;
		if (result >= 0)
		{
			m_HongBao_Lbl_GetTips.gameObject.SetActive(true);
			return;
		}
		m_HongBao_Lbl_FengMian_GetTips.gameObject.SetActive(false);
		m_HongBao_Btn_OpenGiveGift.gameObject.SetActive(false);
		m_HongBao_ListAll.SetActive(false);
		m_HongBao_Lbl_GuoQiTips.text = string.Empty;
		m_HongBao_Lbl_GetTips.text = string.Empty;
		m_HongBao_Btn_LookJiLu.gameObject.SetActive(true);
		switch (result)
		{
		case -1016:
			m_HongBao_Lbl_GuoQi.text = Localization.Get("STR_SHOUTAIMANHONGBAOYI5805");
			break;
		case -1017:
			m_HongBao_Lbl_GuoQi.text = Localization.Get("STR_ZHANMENGHONGBAOYIQIANG4651");
			break;
		case -1018:
			m_HongBao_Lbl_GuoQi.text = Localization.Get("STR_ZHANMENGHONGBAOBUCUN4652");
			break;
		case -1019:
			m_HongBao_Lbl_GuoQi.text = Localization.Get("STR_ZHANMENGHONGBAOYICHAO4653");
			break;
		case -1020:
			m_HongBao_Lbl_GuoQi.text = Localization.Get("STR_ZHANMENGHONGBAOJINRI4654");
			break;
		case -1010:
			m_HongBao_Lbl_GuoQi.text = Localization.Get("STR_NINDEZHANMENGGONGXIAN5806");
			break;
		default:
			m_HongBaoUI.SetActive(false);
			PlayZone.ShowZhanMengResultHint(result);
			break;
		}
	}

	/// <summary>
	/// Fills the overlay's list view with per-player amounts. The overlay is reset and shown before
	/// the null check, so a null list still opens an empty list view.
	/// </summary>
	public void ChaKanHongBaoDetail(List<BangHuiRedPacketRecord> Data)
	{
		TMTools.ClearAllChild(m_HongBao_Grid.transform);
		m_HongBaoUI.SetActive(true);
		m_HongBao_Lbl_FengMian_GetTips.gameObject.SetActive(false);
		m_HongBao_Btn_LookJiLu.gameObject.SetActive(false);
		m_HongBao_Lbl_GuoQiTips.text = string.Empty;
		m_HongBao_Btn_OpenGiveGift.gameObject.SetActive(true);
		m_HongBao_ListAll.SetActive(true);
		m_HongBao_ScrollView.ResetPosition();
		if (Data == null)
		{
			return;
		}
		// Strict > keeps the first of equal maxima, so amounts 3, 7, 7 flag row 1. If no amount is
		// above 0, row 0 is flagged, and an empty list flags nothing.
		int maxRowIndex = 0;
		int maxZuanShi = 0;
		for (int i = 0; i < Data.Count; i++)
		{
			if (Data[i].ZuanShi > maxZuanShi)
			{
				maxZuanShi = Data[i].ZuanShi;
				maxRowIndex = i;
			}
		}
		for (int j = 0; j < Data.Count; j++)
		{
			GameObject gameObject = NGUITools.AddChild(m_HongBao_Grid.gameObject, m_HongBao_Item);
			gameObject.SetActive(true);
			GetLabel("HongBao_Item_Lbl_PlayerName", gameObject).text = Data[j].Role.RoleName;
			GetLabel("HongBao_Item_Lbl_Money", gameObject).text = Data[j].ZuanShi + string.Empty;
			if (j == maxRowIndex)
			{
				GetSprite("HongBao_Item_Spr_Flag", gameObject).gameObject.SetActive(true);
			}
		}
		// HongBaoDetailData is stored only from a non-empty list, so RedPackets is non-null here.
		// If no packet matches CurrentHongbaoID, the total and tip labels keep their previous
		// text.
		if (HongBaoDetailData != null)
		{
			for (int k = 0; k < HongBaoDetailData.RedPackets.Count; k++)
			{
				if (HongBaoDetailData.RedPackets[k].PacketId == CurrentHongbaoID)
				{
					m_HongBao_Lbl_TotalMoneyCount.text = HongBaoDetailData.RedPackets[k].RedPacket.TotalZuanShi + string.Empty;
					m_HongBao_Lbl_GetTips.text = string.Format("[e0a11a]" + Localization.Get("STR_GONGXININQIANGDAODE5807") + "[-]", "[fff1d4]" + HongBaoDetailData.RedPackets[k].Sender.RoleName + "[-]");
					break;
				}
			}
		}
		m_HongBao_Grid.Reposition();
	}
}
