/*
 * Drives a welfare-panel page that shows one return-login award per configured award record, and
 * marks each one as claimed, claimable or not yet reached. InitializeComponent binds each record
 * to a scene child named item1, item2 and so on. initData then turns a login day and a packed
 * state value into a received map keyed by award ID, and initAllItem renders that map. UpdateItem
 * later switches a single item to the claimed look by finding it through its bound record. Open
 * builds this page only when the parent welfare window is already open, and otherwise opens that
 * window first.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;
using Server.Data;
using Server;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
public class FuLiPartReturnGameLogic : SelroRel
{
	/// <summary>
	/// Child-object names looked up inside each item; the methods below pass the same string
	/// literals directly.
	/// </summary>
	protected const string n_BtnGet = "BtnGet";

	protected const string n_GoodsIcon = "GoodsIcon";

	protected const string n_duigou = "duigou";

	protected const string n_lingqu = "lingqu";

	protected const string n_loginDay = "loginDay";

	/// <summary>
	/// Kept in config order; slot i holds child item(i+1), or null when that child is absent.
	/// </summary>
	protected GameObject[] m_itemObj;

	protected UISprite spLoginDay;

	private ListView<ZhaoHuiDengLuAwardVO> listAllConfVoData;

	/// <summary>
	/// Set only by setLoginDay, after clamping to 9; an award unlocks once this value reaches its
	/// ID.
	/// </summary>
	private int currentLoginDay;

	public override E_UIWindow_Level UIWindowLevel()
	{
		return E_UIWindow_Level.E_UIWindow_Level_NormalFullScreen;
	}

	public override E_UIWindows_Type UIWinowsType()
	{
		return E_UIWindows_Type.E_UIWindow_FuLiItemReturnGame;
	}

	public override void Open()
	{
		FuLiPartLogic fuLiPartLogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindow_FuLiLogic) as FuLiPartLogic;
		if (fuLiPartLogic == null || !fuLiPartLogic.isOpen())
		{
			// Records this page as the one to show, then opens the parent window instead of
			// building this page here.
			FuLiBaseLogic.DefaultEnum = (int)this.UIWinowsType();
			TMUITool.UI(E_UIWindows_Type.E_UIWindow_FuLiLogic, true, true, true, true, null);
		}
		else
		{
			this.m_bIsFullScreenUI = true;
			// An already open instance is closed first, which also drops its cached items and
			// records before the reload.
			if (this.isOpen())
			{
				this.Close();
			}
			base.Open();
			this.LoadUIByPath(UIConst.UI_FULI_ItemReturnGame);
			this.OpenForm();
		}
	}

	/// <summary>
	/// Calls the base Open directly, without the parent-window check in Open.
	/// </summary>
	protected void RunParentOpen()
	{
		base.Open();
	}

	protected override void InitializeComponent(bool bSuccess)
	{
		base.InitializeComponent(bSuccess);
		this.listAllConfVoData = ZhaoHuiDengLuAwardVO.GetAllAwardData();
		this.m_itemObj = new GameObject[this.listAllConfVoData.Count];
		for (int i = 0; i < this.m_itemObj.Length; i++)
		{
			this.m_itemObj[i] = base.GetGameObject("item" + (i + 1));
			if (this.m_itemObj[i] != null)
			{
				Global.SetParamOb<ZhaoHuiDengLuAwardVO>(this.m_itemObj[i], this.listAllConfVoData[i]);
			}
		}
		this.spLoginDay = base.GetSprite("loginDay");
		this.initData(UnityEngine.Random.Range(1, 7), 10);
	}

	public void initData(int n_loginDay, int stateBit)
	{
		this.setLoginDay(n_loginDay);
		Dictionary<int, bool> dictionary = new Dictionary<int, bool>();
		for (int i = 0; i < this.listAllConfVoData.Count; i++)
		{
			// Item i reads position i+1 of stateBit; a result of 1 marks that award ID received,
			// and any other result marks it unclaimed.
			int intSomeBit = Global.GetIntSomeBit(stateBit, i + 1);
			dictionary[this.listAllConfVoData[i].ID] = (intSomeBit == 1);
		}
		this.initAllItem(dictionary);
	}

	private int itemIndexByArawdId(int awardId)
	{
		// Linear scan over the bound records; returns -1 when no item carries awardId.
		for (int i = 0; i < this.m_itemObj.Length; i++)
		{
			GameObject gameObject = this.m_itemObj[i];
			ZhaoHuiDengLuAwardVO paramOb = Global.GetParamOb<ZhaoHuiDengLuAwardVO>(gameObject);
			if (paramOb != null && paramOb.ID == awardId)
			{
				return i;
			}
		}
		return -1;
	}

	public void UpdateItem(int AwardId)
	{
		int itemIndex = this.itemIndexByArawdId(AwardId);
		// An unknown ID is ignored and the view is left unchanged.
		if (itemIndex == -1)
		{
			return;
		}
		GameObject itemObj = this.m_itemObj[itemIndex];
		GoodsIcon giftIcon = base.GetGameObject("GoodsIcon", itemObj).GetComponent<GoodsIcon>();
		TMButton tMButton = base.GetTMButton("BtnGet", itemObj);
		GameObject claimedTick = base.GetGameObject("duigou", itemObj);
		UILabel lingquLabel = base.GetGameObject("lingqu", itemObj).GetComponent<UILabel>();
		ZhaoHuiDengLuAwardVO paramOb = Global.GetParamOb<ZhaoHuiDengLuAwardVO>(itemObj);
		// Applies to one item the same claimed styling as the received branch of initAllItem.
		lingquLabel.gameObject.SetActive(true);
		tMButton.gameObject.SetActive(false);
		claimedTick.SetActive(true);
		giftIcon.SetSelectSprite(false, GoodsIcon.GoodsIconSelectType.Kuang);
		giftIcon.GoodImg.ToGrayBitmap = true;
		giftIcon.ClearQualityEffect();
		lingquLabel.text = Localization.Get(Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET"));
		giftIcon.BackgroundSprite.GrayScale = true;
		lingquLabel.color = TMUITool.HexToColorEx(UIConst.NewUI_UINT_C);
	}

	private void initAllItem(Dictionary<int, bool> mGiftReceiveStates)
	{
		int itemIndex = 0;
		while (itemIndex < this.m_itemObj.Length)
		{
			GameObject itemObj = this.m_itemObj[itemIndex];
			GoodsIcon m_GoodsIcon = base.GetGameObject("GoodsIcon", itemObj).GetComponent<GoodsIcon>();
			TMButton tMButton = base.GetTMButton("BtnGet", itemObj);
			GameObject claimedTick = base.GetGameObject("duigou", itemObj);
			UILabel lingquLabel = base.GetGameObject("lingqu", itemObj).GetComponent<UILabel>();
			ZhaoHuiDengLuAwardVO paramOb = Global.GetParamOb<ZhaoHuiDengLuAwardVO>(itemObj);
			bool received = false;
			if (paramOb != null)
			{
				// An ID missing from the map leaves received false, so the item counts as unclaimed.
				mGiftReceiveStates.TryGetValue(paramOb.ID, out received);
				// Example: with currentLoginDay 3, IDs 1 to 3 are claimed or claimable, and ID 4
				// onward show the not-reached label.
				if (this.currentLoginDay >= paramOb.ID)
				{
					if (received)
					{
						lingquLabel.gameObject.SetActive(true);
						tMButton.gameObject.SetActive(false);
						claimedTick.SetActive(true);
						m_GoodsIcon.SetSelectSprite(false, GoodsIcon.GoodsIconSelectType.Kuang);
						m_GoodsIcon.GoodImg.ToGrayBitmap = true;
						m_GoodsIcon.ClearQualityEffect();
						lingquLabel.text = Localization.Get("STR_TASK_DAILYTASK_ALREAD_GET");
						m_GoodsIcon.BackgroundSprite.GrayScale = true;
						lingquLabel.color = TMUITool.HexToColorEx(UIConst.NewUI_UINT_C);
					}
					else
					{
						lingquLabel.gameObject.SetActive(false);
						tMButton.gameObject.SetActive(true);
						claimedTick.SetActive(false);
						m_GoodsIcon.SetSelectSprite(false, GoodsIcon.GoodsIconSelectType.Kuang);
						m_GoodsIcon.BackgroundSprite.GrayScale = false;
						m_GoodsIcon.SelectSprite.MakePixelPerfect();
					}
				}
				else
				{
					lingquLabel.gameObject.SetActive(true);
					tMButton.gameObject.SetActive(false);
					claimedTick.SetActive(false);
					lingquLabel.text = Localization.Get("STR_WEIDADAO518");
					lingquLabel.color = TMUITool.HexToColorEx(UIConst.Color_UInt_Grey);
				}
				GoodsData currentGiftGoodData = paramOb.currentGiftGoodData;
				GoodVO data = ConfigVO<GoodVO>.Instance.GetData(currentGiftGoodData.GoodsID);
				// Declared inside the loop, so each closure keeps its own item's goods data and
				// icon.
				GoodsData _goodsData = currentGiftGoodData;
				m_GoodsIcon.goodsData = _goodsData;
				m_GoodsIcon.OnMouseButtonUp = delegate(GameObject s)
				{
					TMTools.ShowTip(m_GoodsIcon, TipTypes.GoodsText, GoodsOwnerTypes.SysGifts, m_GoodsIcon.goodsData, true, null, true, true);
				};
				tMButton.MouseLeftButtonUp = delegate(GameObject e)
				{
					// Only a full bag produces the failure hint; otherwise the message joins a
					// localized text with the goods title from config.
					if (_goodsData != null && GoodsManager.GetBaoGuoSpaceCount() < 1)
					{
						Super.HintMainText(Localization.Get("STR_LINGQUSHIBAIBEIBAO5994"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
					}
					else
					{
						Super.HintMainText(AldaRix.GameEngine.Logic.Global.GetLang(Localization.Get("STR_FASONGXIAOXI6053") + data.Title), 0, MainHintLogic.HintIconType.Goods, -1, -1);
					}
				};
				TweenScale appearTween = itemObj.GetComponent<TweenScale>();
				// Staggers the appear animation: item 0 starts after 0.3 s and item 2 after 0.5 s.
				appearTween.delay = 0.3f + (float)itemIndex * 0.1f;
				appearTween.PlayForward();
			}
			itemIndex++;
		}
	}

	private void setLoginDay(int loginDay)
	{
		// Without the sprite, currentLoginDay keeps its previous value, 0 before any call, so
		// every item with a positive ID shows as not reached.
		if (this.spLoginDay == null)
		{
			return;
		}
		// Clamped to 9, so a day of 12 shows sprite Zhaohui_Num9 and unlocks IDs up to 9.
		if (loginDay > 9)
		{
			loginDay = 9;
		}
		this.currentLoginDay = loginDay;
		this.spLoginDay.spriteName = "Zhaohui_Num" + loginDay;
		this.spLoginDay.MakePixelPerfect();
	}

	protected override void OnUILoadFinish(bool bSuccess)
	{
	}

	public override void Close()
	{
		base.Close();
		// The null checks let Close run before InitializeComponent has filled these fields, or run
		// twice.
		if (this.m_itemObj != null)
		{
			for (int i = 0; i < this.m_itemObj.Length; i++)
			{
				this.m_itemObj[i] = null;
			}
			this.m_itemObj = null;
		}
		if (this.listAllConfVoData != null)
		{
			this.listAllConfVoData.Clear();
			this.listAllConfVoData = null;
		}
		this.spLoginDay = null;
	}
}
