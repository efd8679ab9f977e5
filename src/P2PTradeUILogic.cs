/*
 * Runs the window for a face-to-face trade with another player: the local player's five item
 * slots, the partner's five, a diamond amount for each side, lock markers, and Lock, Trade and
 * Close buttons. InitializeComponent binds the widgets, embeds the shared backpack in trading mode
 * and wires the button handlers. Every player action is sent as a coded SpriteGoodsExchange call
 * and not applied locally. RefreshExchangeData then rebuilds the view from
 * Global.Data.ExchangeDataItem, and IsAllLocked also resets the lock markers and LockExchange from
 * it. Update closes the window when the partner's sprite is gone or too far away.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Utilities;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using Server.Tools;
using UnityEngine;

public class P2PTradeUILogic : SelroRel
	{
		private const string Lock = "Lock";
		private const string Trade = "Trade";
		private const string CloseBtn = "CloseBtn";
		private const string MyTradeDiamond = "MyTradeDiamond";
		private const string MyTradeGold = "MyTradeGold";
		private const string TheirTradeDiamond = "TheirTradeDiamond";
		private const string TheirTradeGold = "TheirTradeGold";
		private const string MySuoDingKuang = "MySuoDingKuang";
		private const string TheirSuoDingKuang = "TheirSuoDingKuang";
		private const string theirname = "theirname";
		private const string Diamond = "Diamond";
		private const string MyTradeDiamondValue = "MyTradeDiamondValue";
		private const string MyTradeGoldValue = "MyTradeGoldValue";
		private const string TheirTradeValue = "TheirTradeValue";
		private const string TheirTradeGoldValue = "TheirTradeGoldValue";
		private const string bag = "bag";
		private const string MyTrade = "MyTrade";
		private const string TheirTrade = "TheirTrade";
		private TMButton m_Lock;
		private TMButton m_Trade;
		private TMButton m_CloseBtn;
		private UISprite m_MyTradeDiamond;
		private UISprite m_MyTradeGold;
		private UISprite m_TheirTradeDiamond;
		private UISprite m_TheirTradeGold;
		private UISprite m_MySuoDingKuang;
		private UISprite m_TheirSuoDingKuang;
		private UILabel m_theirname;
		private UILabel m_Diamond;
		private UILabel m_MyTradeDiamondValue;
		private UILabel m_TheirTradeValue;
		private GameObject m_bag;
		private GameObject m_MyTrade;
		private GameObject m_TheirTrade;
		private bool _lockExchange;
		private int OtherRoleID;
		/// <summary>
		/// Distance limit for the trade; -1 means it has not been read from config yet, and Open
		/// loads it on first use.
		/// </summary>
		private double biaoValue = -1.0;
		/// <summary>
		/// Five slot transforms per side, filled by InitItemArr; RefreshExchangeData puts goods
		/// list index i into slot i.
		/// </summary>
		private Transform[] myItems = new Transform[5];
		private Transform[] theirItems = new Transform[5];

		public static P2PTradeUILogic Instance => GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_P2PTrade) as P2PTradeUILogic;

		public override E_UIWindows_Type UIWinowsType()
		{
			return E_UIWindows_Type.E_UIWindows_P2PTrade;
		}

		public override E_UIWindow_Level UIWindowLevel()
		{
			return E_UIWindow_Level.E_UIWindow_Level_NormalTop;
		}

		/// <summary>
		/// InitSellUI must run after m_bag is bound, and the slot arrays must be filled before any
		/// refresh. Trade starts disabled; RefreshExchangeData enables it only once both sides are
		/// locked.
		/// </summary>
		protected override void InitializeComponent(bool bSuccess)
		{
			m_Lock = GetTMButton("Lock");
			m_Trade = GetTMButton("Trade");
			m_CloseBtn = GetTMButton("CloseBtn");
			m_MyTradeDiamond = GetSprite("MyTradeDiamond");
			m_MyTradeGold = GetSprite("MyTradeGold");
			m_TheirTradeDiamond = GetSprite("TheirTradeDiamond");
			m_TheirTradeGold = GetSprite("TheirTradeGold");
			m_MySuoDingKuang = GetSprite("MySuoDingKuang");
			m_TheirSuoDingKuang = GetSprite("TheirSuoDingKuang");
			m_theirname = GetLabel("theirname");
			m_Diamond = GetLabel("Diamond");
			m_MyTradeDiamondValue = GetLabel("MyTradeDiamondValue");
			m_TheirTradeValue = GetLabel("TheirTradeValue");
			m_bag = GetGameObject("bag");
			m_MyTrade = GetGameObject("MyTrade");
			m_TheirTrade = GetGameObject("TheirTrade");
			InitSellUI();
			m_Diamond.text = Global.Data.roleData.UserMoney.ToString();
			m_Trade.isEnabled = false;
			InitItemArr(m_MyTrade.transform, myItems);
			InitItemArr(m_TheirTrade.transform, theirItems);
			InitUIEvent();
		}

		protected override void OnUILoadFinish(bool bSuccess)
		{
		}

		public override void Update(float deltaTime)
		{
			// Runs only while a partner is set (InitOtherRoleID). It closes the trade when the
			// partner's sprite cannot be found or is too far away. Setting the ID to -1 first
			// stops the check from running again on later frames.
			if (OtherRoleID > 0)
			{
				GSprite gSprite = ObjectsManager.FindSprite(OtherRoleID);
				if (gSprite != null)
				{
					// The distance is cut to an integer before the comparison, so 5.9 counts as
					// 5.0.
					double n = (double)(int)MovingUtils.GetTwoPointDistance(Global.Data.GameScene.Leader.Coordinate, gSprite.Coordinate);
					if (n >= biaoValue)
					{
						OtherRoleID = -1;
						Close();
						return;
					}
				}
				else
				{
					OtherRoleID = -1;
					Close();
					return;
				}
			}
			base.Update(deltaTime);
		}

		public override void Open()
		{
			// If the window is already open it is closed first, and Close sends the cancel call
			// (code 4) for the current exchange.
			if (isOpen())
			{
				Close();
			}
			// The negative sentinel makes the config read happen once; a negative config value
			// would be read again on every Open.
			if (biaoValue < 0.0)
			{
				biaoValue = ConfigSystemParam.GetSystemParamDoubleByName("PtoPTradingDistance");
			}
			base.Open();
			m_bIsFullScreenUI = false;
			LoadUIByPath(UIConst.UI_P2PTRADE_PATH);
			OpenForm();
		}

		private bool LockExchange
		{
			get
			{
				return _lockExchange;
			}
			set
			{
				_lockExchange = value;
			}
		}

		private void InitSellUI()
		{
			// Without a UIPanel under the bag the backpack is not embedded at all.
			UIPanel componentInChildren = m_bag.gameObject.GetComponentInChildren<UIPanel>();
			if (componentInChildren == null)
			{
				return;
			}
			TMUITool.AddCommonBackPack(componentInChildren, new Vector3(0f, 0f, 0f), BaoGuoMode.JiaoYi);
			CommonBackPackUILogic commonBackInstance = CommonBackPackUILogic.CommonBackInstance;
			if (commonBackInstance != null)
			{
				commonBackInstance.iBaoGuoMode = BaoGuoMode.JiaoYi;
				if (commonBackInstance.aTmUIPanel != null)
				{
					// The backpack's tween is stopped and its position reset so it sits still
					// inside the bag panel.
					commonBackInstance.aTmUIPanel.transform.GetComponent<TweenPosition>().enabled = false;
					commonBackInstance.aTmUIPanel.transform.localPosition = Vector3.zero;
				}
				if (commonBackInstance.aTmUIPanel != null && commonBackInstance.aTmUIPanel.m_allChildUIPanel != null)
				{
					for (int i = 0; i < commonBackInstance.aTmUIPanel.m_allChildUIPanel.Length; i++)
					{
						UIPanel aUIPanel = commonBackInstance.aTmUIPanel.m_allChildUIPanel[i].m_aUIPanel;
						if (null == aUIPanel)
						{
							continue;
						}
						// Child panel depths are rebuilt on top of the bag panel's depth so they
						// draw in the same order inside this window: bag depth 10 and relative
						// depth 2 give 12. Null panels are skipped.
						aUIPanel.depth = componentInChildren.depth + commonBackInstance.aTmUIPanel.m_allChildUIPanel[i].RelativeDepth;
					}
				}
			}
		}

		private void InitUIEvent()
		{
			m_CloseBtn.MouseLeftButtonUp = delegate
			{
				Close();
			};
			m_Lock.MouseLeftButtonUp = delegate
			{
				if (!LockExchange)
				{
					// In the message box callback a blank diamond field is set to "0", the local
					// lock flag is set, Lock is disabled, and code 9 is sent with the exchange ID.
					// IsAllLocked later resets the lock flag and button from the server's
					// LockDict.
					TMUITool.MessageBox(Localization.Get("STR_SHIFOUSUODINGJIAOYI6591"), delegate
					{
						if (m_MyTradeDiamondValue.text.Trim() == string.Empty)
						{
							m_MyTradeDiamondValue.text = "0";
						}
						LockExchange = true;
						m_Lock.isEnabled = false;
						GameInstance.Game.SpriteGoodsExchange(OtherRoleID, 9, Global.Data.ExchangeID);
					});
				}
			};
			m_Trade.MouseLeftButtonUp = delegate
			{
				// This tests the component's enabled flag, not isEnabled. The final step is
				// allowed only when IsAllLocked reports both sides locked.
				if (m_Trade.enabled)
				{
					if (IsAllLocked())
					{
						TMUITool.MessageBox(Localization.Get("STR_SHIFOUQUERENGAIJIAO6592"), delegate
						{
							// Both callbacks disable Trade before sending, so the answer cannot be
							// sent twice. The first callback sends code 11 and the second sends
							// code 10.
							m_Trade.isEnabled = false;
							GameInstance.Game.SpriteGoodsExchange(OtherRoleID, 11, Global.Data.ExchangeID);
						}, delegate
						{
							m_Trade.isEnabled = false;
							GameInstance.Game.SpriteGoodsExchange(OtherRoleID, 10, Global.Data.ExchangeID);
						}).SetParam(new int[2]
						{
							-1,
							0
						});
					}
					else
					{
						Super.HintMainText(Localization.Get("STR_QINGQUERENJIAOYISHUANG3347"));
					}
				}
			};
			UIEventListener.Get(m_MyTradeDiamond.gameObject).onClick = delegate
			{
				// The keypad is capped at the player's diamond balance. Each key press refreshes
				// the label, and the final value is sent.
				TMTools.OpenNumberKeyBoard(Input_mDiamondHandler, m_MyTradeDiamondValue, Global.Data.roleData.UserMoney, EveryPress_mDiamondHandler);
			};
		}

		private void Input_mGoldHandler(object sender, DPSelectedItemEventArgs args)
		{
		}

		private void Input_mDiamondHandler(object sender, DPSelectedItemEventArgs e)
		{
			// Sends the confirmed amount with code 8. If it is above the balance, a hint is shown
			// and 0 is sent, while the label is set to the full balance. Example: with a balance
			// of 100, an entry of 150 sends 0 and shows 100.
			long diamondAmount = e.MyID;
			try
			{
				if (diamondAmount > Global.Data.roleData.UserMoney)
				{
					Super.HintMainText(Localization.Get("STR_CHAOCHULIAOZUANSHIDE6593"));
					diamondAmount = 0L;
					m_MyTradeDiamondValue.text = Global.Data.roleData.UserMoney.ToString();
				}
			}
			catch (Exception ex)
			{
				MUDebug.LogException(ex);
				diamondAmount = 0L;
			}
			GameInstance.Game.SpriteGoodsExchange(OtherRoleID, 8, Convert.ToInt32(diamondAmount));
		}

		private void EveryPress_mDiamondHandler(object sender, DPSelectedItemEventArgs e)
		{
			// Only updates the label while typing and sends nothing. A value above the balance
			// shows a hint and the balance.
			long diamondAmount = e.MyID;
			try
			{
				if (diamondAmount > Global.Data.roleData.UserMoney)
				{
					Super.HintMainText(Localization.Get("STR_CHAOCHULIAOZUANSHIDE6593"));
					diamondAmount = 0L;
					m_MyTradeDiamondValue.text = Global.Data.roleData.UserMoney.ToString();
				}
				else
				{
					m_MyTradeDiamondValue.text = diamondAmount.ToString();
				}
			}
			catch (Exception ex)
			{
				MUDebug.LogException(ex);
				diamondAmount = 0L;
			}
		}

		public void RefreshExchangeData()
		{
			// Without exchange data the view is left as it is. Otherwise both slot rows are
			// cleared and rebuilt from GoodsDict, keyed by role ID.
			if (Global.Data.ExchangeDataItem == null)
			{
				return;
			}
			ClearItem(theirItems);
			ClearItem(myItems);
			List<GoodsData> value = null;
			if (Global.Data.ExchangeDataItem.GoodsDict != null && Global.Data.ExchangeDataItem.GoodsDict.ContainsKey(Global.Data.roleData.RoleID))
			{
				value = Global.Data.ExchangeDataItem.GoodsDict.GetValue(Global.Data.roleData.RoleID);
				if (value != null)
				{
					for (int i = 0; i < value.Count; i++)
					{
						AddGoodsItem(i, value[i], myItems[i]);
					}
				}
			}
			// The partner is whichever of the requester and the accepter is not the local role.
			int theirRoleID = (Global.Data.ExchangeDataItem.RequestRoleID != Global.Data.roleData.RoleID) ? Global.Data.ExchangeDataItem.RequestRoleID : Global.Data.ExchangeDataItem.AgreeRoleID;
			value = null;
			if (Global.Data.ExchangeDataItem.GoodsDict != null && Global.Data.ExchangeDataItem.GoodsDict.ContainsKey(theirRoleID))
			{
				value = Global.Data.ExchangeDataItem.GoodsDict.GetValue(theirRoleID);
				if (value != null)
				{
					for (int j = 0; j < value.Count; j++)
					{
						AddGoodsItem(j, value[j], theirItems[j], isOther: true);
					}
				}
			}
			// Only YuanBaoDict values reach the labels; the MoneyDict reads are overwritten or
			// unused. A side with no YuanBaoDict entry keeps its previous label text.
			int tradeValue = 0;
			if (Global.Data.ExchangeDataItem.MoneyDict != null && Global.Data.ExchangeDataItem.MoneyDict.ContainsKey(theirRoleID))
			{
				tradeValue = Global.Data.ExchangeDataItem.MoneyDict.GetValue(theirRoleID);
			}
			if (Global.Data.ExchangeDataItem.YuanBaoDict != null && Global.Data.ExchangeDataItem.YuanBaoDict.ContainsKey(theirRoleID))
			{
				tradeValue = 0;
				tradeValue = Global.Data.ExchangeDataItem.YuanBaoDict.GetValue(theirRoleID);
				m_TheirTradeValue.text = StringUtil.substitute("{0}", tradeValue);
			}
			if (Global.Data.ExchangeDataItem.MoneyDict != null && Global.Data.ExchangeDataItem.MoneyDict.ContainsKey(Global.Data.RoleID))
			{
				tradeValue = Global.Data.ExchangeDataItem.MoneyDict.GetValue(Global.Data.RoleID);
			}
			if (Global.Data.ExchangeDataItem.YuanBaoDict != null && Global.Data.ExchangeDataItem.YuanBaoDict.ContainsKey(Global.Data.RoleID))
			{
				tradeValue = 0;
				tradeValue = Global.Data.ExchangeDataItem.YuanBaoDict.GetValue(Global.Data.RoleID);
				m_MyTradeDiamondValue.text = StringUtil.substitute("{0}", tradeValue);
			}
			// IsAllLocked also updates the lock markers. When both sides are locked, Trade is
			// enabled and Lock stays disabled.
			if (IsAllLocked())
			{
				m_Trade.isEnabled = true;
				m_Lock.isEnabled = false;
			}
			else
			{
				m_Trade.isEnabled = false;
			}
		}

		private void AddGoodsItem(int index, GoodsData gd, Transform parentTrans, bool isOther = false)
		{
			// Goods with no config entry are skipped, and their slot stays empty.
			if (ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID) == null)
			{
				return;
			}
			GoodsIcon newIcon = GetGoodsIcon(gd);
			bool canUse = GoodsManager.CanUseGoods(gd.GoodsID, ignoreLevel: false, ignoreCoolTime: true, isShowMessage: true);
			newIcon.OnMouseButtonUp = delegate
			{
				// The tip's owner type depends on which side the icon is on, so partner items show
				// as belonging to another role.
				TMTools.ShowTip(newIcon, TipTypes.GoodsText, isOther ? GoodsOwnerTypes.OtherRole : GoodsOwnerTypes.SelfInBackpack, newIcon.goodsData);
			};
			newIcon.DPSelectedItem = delegate(object s, DPSelectedItemEventArgs ev)
			{
				// Selection type 6 asks to take an item back out of the trade with code 6. This is
				// allowed only while the trade is unlocked and the backpack can take the goods
				// back.
				if (ev.IDType == 6)
				{
					if (!LockExchange)
					{
						GoodsData goodsData = newIcon.goodsData;
						if (GoodsManager.CanAddGoods(goodsData.GoodsID, goodsData.GCount, goodsData.Binding, gd.Endtime))
						{
							GameInstance.Game.SpriteGoodsExchange(OtherRoleID, 6, goodsData.Id);
						}
						else
						{
							Super.HintMainText(Localization.Get("STR_BEIBAOYIMANQINGXIAN3350"));
						}
					}
					else
					{
						Super.HintMainText(Localization.Get("STR_DANGQIANJIAOYIYISUO3351"));
					}
				}
			};
			newIcon.SetIconParent(parentTrans);
		}

		public void InitOtherRoleInfo(int otherRoleID)
		{
			// A positive ID also turns on the distance check in Update. If the role is not in
			// OtherRoles, the name is left blank.
			OtherRoleID = otherRoleID;
			if (Global.Data.OtherRoles.ContainsKey(OtherRoleID))
			{
				RoleData value = Global.Data.OtherRoles.GetValue(OtherRoleID);
				m_theirname.text = Global.FormatRoleName(value);
			}
			else
			{
				m_theirname.text = string.Empty;
			}
		}

		private bool IsAllLocked()
		{
			// Besides returning a result, this sets the lock markers, the Lock button and
			// LockExchange from LockDict. A null LockDict resets everything to unlocked.
			if (Global.Data.ExchangeDataItem == null)
			{
				return false;
			}
			if (Global.Data.ExchangeDataItem.LockDict == null)
			{
				m_TheirSuoDingKuang.gameObject.SetActive(value: false);
				m_MySuoDingKuang.gameObject.SetActive(value: false);
				m_Lock.isEnabled = true;
				LockExchange = false;
				return false;
			}
			int lockValue = 0;
			// If the local role has no entry, its marker and button are left unchanged and it
			// counts as unlocked.
			if (Global.Data.ExchangeDataItem.LockDict.ContainsKey(Global.Data.roleData.RoleID) || lockValue > 0)
			{
				lockValue = Global.Data.ExchangeDataItem.LockDict.GetValue(Global.Data.roleData.RoleID);
				if (lockValue > 0)
				{
					m_MySuoDingKuang.gameObject.SetActive(value: true);
					m_Lock.isEnabled = false;
					LockExchange = true;
				}
				else
				{
					m_MySuoDingKuang.gameObject.SetActive(value: false);
					m_Lock.isEnabled = true;
					LockExchange = false;
				}
			}
			bool isMyLocked = lockValue > 0;
			int theirRoleID = (Global.Data.roleData.RoleID != Global.Data.ExchangeDataItem.RequestRoleID) ? Global.Data.ExchangeDataItem.RequestRoleID : Global.Data.ExchangeDataItem.AgreeRoleID;
			lockValue = 0;
			if (Global.Data.ExchangeDataItem.LockDict.ContainsKey(theirRoleID) || lockValue > 0)
			{
				lockValue = Global.Data.ExchangeDataItem.LockDict.GetValue(theirRoleID);
				if (lockValue > 0)
				{
					m_TheirSuoDingKuang.gameObject.SetActive(value: true);
				}
				else
				{
					m_TheirSuoDingKuang.gameObject.SetActive(value: false);
				}
			}
			// Returns true only when both the local and the partner entries are greater than 0.
			return isMyLocked && lockValue > 0;
		}

		private void InitItemArr(Transform trans, Transform[] itemArrs)
		{
			// Each side's children must be named item1 to item5; a missing one leaves a null slot.
			itemArrs[0] = trans.FindChild("item1");
			itemArrs[1] = trans.FindChild("item2");
			itemArrs[2] = trans.FindChild("item3");
			itemArrs[3] = trans.FindChild("item4");
			itemArrs[4] = trans.FindChild("item5");
		}

		private void ClearItem(Transform[] transArr)
		{
			// Destroys every icon under each slot, so the refresh can rebuild from scratch.
			for (int i = 0; i < transArr.Length; i++)
			{
				Transform slotTrans = transArr[i];
				NGUITools.DestroyGameObjectChild(slotTrans.gameObject);
			}
		}

		private int GetSellNum()
		{
			int usedCount = 0;
			// Counts the local slots that hold at least one child, from 0 to 5.
			for (int i = 0; i < myItems.Length; i++)
			{
				Transform transform = myItems[i];
				usedCount = ((transform.childCount <= 0) ? usedCount : (usedCount + 1));
			}
			return usedCount;
		}

		public void SendSellGoodsMsg(GoodsData gd)
		{
			// Offering goods is refused while locked or when all five slots are used. Bound or
			// time-limited goods are ignored without a hint. Accepted goods are sent with code 5
			// and their Id.
			if (!LockExchange)
			{
				if (GetSellNum() >= 5)
				{
					Super.HintMainText(Localization.Get("STR_JIAOYIWUPINSHULIANG3348"));
				}
				else if (gd.Binding <= 0 && !GoodsManager.IsTimeLimitGoods(gd))
				{
					GameInstance.Game.SpriteGoodsExchange(OtherRoleID, 5, gd.Id);
				}
			}
			else
			{
				Super.HintMainText(Localization.Get("STR_JIAOYIYISUODINGBU3349"));
			}
		}

		public override void Close()
		{
			// The cancel call (code 4) is sent before the window closes, and the embedded backpack
			// is closed with it.
			GameInstance.Game.SpriteGoodsExchange(OtherRoleID, 4, Global.Data.ExchangeID);
			base.Close();
			if (CommonBackPackUILogic.CommonBackInstance != null)
			{
				CommonBackPackUILogic.CommonBackInstance.Close();
			}
		}

		public static void CloseP2PTrade()
		{
			// Closes an open number keypad first, then the trade window if it is open. Either may
			// be missing.
			NumberKeyBoardLogic m_KeyBoardLogic = GameUIFrameLogic.GetInstance().m_KeyBoardLogic;
			if (m_KeyBoardLogic != null && m_KeyBoardLogic.isOpen())
			{
				m_KeyBoardLogic.Close();
				m_KeyBoardLogic = null;
			}
			P2PTradeUILogic instance = Instance;
			if (instance != null && instance.isOpen())
			{
				instance.Close();
			}
		}
	}
