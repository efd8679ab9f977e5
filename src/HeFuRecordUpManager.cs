/*
 * Client-side coordinator for the merge-server activities: it sends request packets to the game
 * server and routes the server's replies to the activity window that should show them. Outgoing
 * requests go through instance methods on the lazily created singleton. The reply handlers are
 * static: each takes the raw socket event, deserializes it and looks up its target window by
 * window type. A reply is applied only when that window exists (and, for most replies, is open),
 * so a reply that arrives after the window closes is dropped. The singleton also caches three
 * config tables, filled on demand by InitLocalDic according to OpenedActivityType, and
 * ShowErrorCodeMsg turns a server error code into an on-screen hint.
 */
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;
using System;

public class HeFuRecordUpManager : IDisposable
{
	/// <summary>
	/// Backing field for Instance. It is not cleared by Dispose, so after Dispose, Instance keeps
	/// returning the same object with its tables set to null.
	/// </summary>
	private static HeFuRecordUpManager m_Instance;

	/// <summary>
	/// Chooses which table InitLocalDic loads, so set it before calling InitLocalDic; Dispose
	/// resets it to None.
	/// </summary>
	public HeFuActivitiesType OpenedActivityType;

	/// <summary>
	/// Starts as an empty table and is replaced by the ConfigVO table in InitLoginLocalDic, so any
	/// code that reads it before that sees no entries.
	/// </summary>
	public DictionaryView<int, MergeAccumulatedLoginVO> LoginLocalDic = new DictionaryView<int, MergeAccumulatedLoginVO>();

	public DictionaryView<int, MergeAccumulatedChargeVO> ChargeLocalDic = new DictionaryView<int, MergeAccumulatedChargeVO>();

	public DictionaryView<int, MergeAccumulatedExpenditureVO> CostLocalDic = new DictionaryView<int, MergeAccumulatedExpenditureVO>();

	public static HeFuRecordUpManager Instance
	{
		get
		{
			// The first access creates the manager, and every later access returns that same
			// object.
			HeFuRecordUpManager result = HeFuRecordUpManager.m_Instance ?? new HeFuRecordUpManager();
			HeFuRecordUpManager.m_Instance = result;
			return result;
		}
	}

	private HeFuRecordUpManager()
	{
	}

	public void Dispose()
	{
		// Setting the tables to null does not block reuse, because each Init method treats null
		// like empty and reloads from config.
		this.LoginLocalDic = null;
		this.ChargeLocalDic = null;
		this.CostLocalDic = null;
		this.OpenedActivityType = HeFuActivitiesType.None;
	}

	public void InitLocalDic()
	{
		// Only the three accumulated types load a table; None or any other value leaves all tables
		// as they are.
		switch (this.OpenedActivityType)
		{
		case HeFuActivitiesType.ETotalLogin:
			this.InitLoginLocalDic();
			break;
		case HeFuActivitiesType.ETotalCharge:
			this.InitChargeLocalDic();
			break;
		case HeFuActivitiesType.ETotalCost:
			this.InitCostLocalDic();
			break;
		}
	}

	public void CMD_SPR_MERGESERVER_INFOS_UpMsg(HeFuHuoDongType eActivityType)
	{
		// Outside active play the request is dropped silently, with no hint and no callback.
		if (!Global.Data.PlayGame)
		{
			return;
		}
		ReqNYActivityData reqNYActivityData = new ReqNYActivityData();
		// The enum is sent as its int value, and the reply handler switches on that same int; for
		// example, a reply with type 82 goes to the TotalLogin window.
		reqNYActivityData.type = (int)eActivityType;
		byte[] message = DataHelperEx.ObjectToBytes<ReqNYActivityData>(reqNYActivityData);
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MERGESERVER_INFOS, message);
	}

	public static void CMD_SPR_MERGESERVER_INFOS_DownMsg(MUSocketConnectEventArgs e)
	{
		ResHFActivityData resHFActivityData = DataHelperEx.BytesToObject<ResHFActivityData>(e.bytesData, 0, e.bytesData.Length);
		// An empty payload counts as failure. Because of this check, the cases below that
		// deserialize objArray (81 and 88) always receive a non-empty array.
		if (resHFActivityData == null || resHFActivityData.objArray == null || resHFActivityData.objArray.Length <= 0)
		{
			UtilityFunctions.ShowErrorLog(Localization.Get("STR_FUWUQIHUODONGXIN406"));
			return;
		}
		// Types 82, 83 and 84 pass the whole response to their window. Types 81 and 88 first
		// deserialize objArray into an activity-specific type. Any other type is ignored.
		switch (resHFActivityData.type)
		{
		case 82:
		{
			HeFuRecordUpLoginUILogic heFuRecordUpLoginUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_TotalLogin) as HeFuRecordUpLoginUILogic;
			// A reply for a window that was never created, or is closed, is discarded, not queued.
			if (heFuRecordUpLoginUILogic != null && heFuRecordUpLoginUILogic.isOpen())
			{
				heFuRecordUpLoginUILogic.RefreshActivityInfo(resHFActivityData);
			}
			break;
		}
		case 83:
		{
			HeFuRecordUpChargeUILogic heFuRecordUpChargeUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_TotalCharge) as HeFuRecordUpChargeUILogic;
			if (heFuRecordUpChargeUILogic != null && heFuRecordUpChargeUILogic.isOpen())
			{
				heFuRecordUpChargeUILogic.RefreshActivityInfo(resHFActivityData);
			}
			break;
		}
		case 84:
		{
			HeFuRecordUpCostUILogic heFuRecordUpCostUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_TotalCost) as HeFuRecordUpCostUILogic;
			if (heFuRecordUpCostUILogic != null && heFuRecordUpCostUILogic.isOpen())
			{
				heFuRecordUpCostUILogic.RefreshActivityInfo(resHFActivityData);
			}
			break;
		}
		case 81:
		{
			HeFuHuoDongDengLuLiBaoUILogic heFuHuoDongDengLuLiBaoUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_DengLuLiBao) as HeFuHuoDongDengLuLiBaoUILogic;
			if (heFuHuoDongDengLuLiBaoUILogic != null && heFuHuoDongDengLuLiBaoUILogic.isOpen())
			{
				ResMergeServerLoginData loginData = DataHelperEx.BytesToObject<ResMergeServerLoginData>(resHFActivityData.objArray, 0, resHFActivityData.objArray.Length);
				heFuHuoDongDengLuLiBaoUILogic.ReturnGetInitData(loginData);
			}
			break;
		}
		case 88:
		{
			HeFuHuoDongLuoLanZhengBaUILogic heFuHuoDongLuoLanZhengBaUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_LuoLanZhengBa) as HeFuHuoDongLuoLanZhengBaUILogic;
			if (heFuHuoDongLuoLanZhengBaUILogic != null && heFuHuoDongLuoLanZhengBaUILogic.isOpen())
			{
				ResNYActivityLuoLanData luoLanData = DataHelperEx.BytesToObject<ResNYActivityLuoLanData>(resHFActivityData.objArray, 0, resHFActivityData.objArray.Length);
				heFuHuoDongLuoLanZhengBaUILogic.ReturnGetInitData(luoLanData);
			}
			break;
		}
		}
	}

	/// <summary>
	/// nValue is sent in the request's value field. The reply handler later reads value and resCode
	/// from the response for types 81 and 88.
	/// </summary>
	public void CMD_SPR_MERGESERVER_AWARD_UpMsg(HeFuHuoDongType eActivityType, int nValue)
	{
		if (!Global.Data.PlayGame)
		{
			return;
		}
		ReqHFActivityAwardData reqHFActivityAwardData = new ReqHFActivityAwardData();
		reqHFActivityAwardData.type = (int)eActivityType;
		reqHFActivityAwardData.value = nValue;
		byte[] message = DataHelperEx.ObjectToBytes<ReqHFActivityAwardData>(reqHFActivityAwardData);
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MERGESERVER_AWARD, message);
	}

	public static void CMD_SPR_MERGESERVER_AWARD_DownMsg(MUSocketConnectEventArgs e)
	{
		ResHFActivityAwardData resHFActivityAwardData = DataHelperEx.BytesToObject<ResHFActivityAwardData>(e.bytesData, 0, e.bytesData.Length);
		// Only a null response is rejected here. objArray is not checked because none of the cases
		// below reads it.
		if (resHFActivityAwardData == null)
		{
			UtilityFunctions.ShowErrorLog(Localization.Get("STR_FUWUQILINGJIANGJIE407"));
			return;
		}
		// The routing matches the info reply, except that 81 and 88 receive value and resCode as
		// separate arguments instead of the whole response.
		switch (resHFActivityAwardData.type)
		{
		case 82:
		{
			HeFuRecordUpLoginUILogic heFuRecordUpLoginUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_TotalLogin) as HeFuRecordUpLoginUILogic;
			if (heFuRecordUpLoginUILogic != null && heFuRecordUpLoginUILogic.isOpen())
			{
				heFuRecordUpLoginUILogic.RefreshAwardResult(resHFActivityAwardData);
			}
			break;
		}
		case 83:
		{
			HeFuRecordUpChargeUILogic heFuRecordUpChargeUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_TotalCharge) as HeFuRecordUpChargeUILogic;
			if (heFuRecordUpChargeUILogic != null && heFuRecordUpChargeUILogic.isOpen())
			{
				heFuRecordUpChargeUILogic.RefreshAwardResult(resHFActivityAwardData);
			}
			break;
		}
		case 84:
		{
			HeFuRecordUpCostUILogic heFuRecordUpCostUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_TotalCost) as HeFuRecordUpCostUILogic;
			if (heFuRecordUpCostUILogic != null && heFuRecordUpCostUILogic.isOpen())
			{
				heFuRecordUpCostUILogic.RefreshAwardResult(resHFActivityAwardData);
			}
			break;
		}
		case 88:
		{
			HeFuHuoDongLuoLanZhengBaUILogic heFuHuoDongLuoLanZhengBaUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_LuoLanZhengBa) as HeFuHuoDongLuoLanZhengBaUILogic;
			if (heFuHuoDongLuoLanZhengBaUILogic != null && heFuHuoDongLuoLanZhengBaUILogic.isOpen())
			{
				heFuHuoDongLuoLanZhengBaUILogic.ReturnGetReward(resHFActivityAwardData.value, resHFActivityAwardData.resCode);
			}
			break;
		}
		case 81:
		{
			HeFuHuoDongDengLuLiBaoUILogic heFuHuoDongDengLuLiBaoUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_DengLuLiBao) as HeFuHuoDongDengLuLiBaoUILogic;
			if (heFuHuoDongDengLuLiBaoUILogic != null && heFuHuoDongDengLuLiBaoUILogic.isOpen())
			{
				heFuHuoDongDengLuLiBaoUILogic.ReturnGetReward(resHFActivityAwardData.value, resHFActivityAwardData.resCode);
			}
			break;
		}
		}
	}

	public void CMD_SPR_MERGESERVER_OPENTIME_UpMsg(HeFuHuoDongType eActivityType)
	{
		if (!Global.Data.PlayGame)
		{
			return;
		}
		string msg = string.Empty;
		// This request is a text message, not a serialized object: the single activity type goes
		// to GetStringWithSplitStr with ':' as the separator.
		msg = TMTools.GetStringWithSplitStr(":", new object[]
		{
			(int)eActivityType
		});
		GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_MERGESERVER_OPENTIME, msg);
	}

	public static void ReturnHeFuHuoDongStoreBuyItem(MUSocketConnectEventArgs e)
	{
		ColorfulGiftBGRes colorfulGiftBGRes = DataHelperEx.BytesToObject<ColorfulGiftBGRes>(e.bytesData, 0, e.bytesData.Length);
		// A null reply is only written to the debug log; the player sees nothing.
		if (colorfulGiftBGRes == null)
		{
			MUDebug.LogError<string>(new string[]
			{
				"合服活动-商店获取物品已经购买次数—服务器返回数据为NULL"
			});
			return;
		}
		HeFuHuoDongStoreUILogic heFuHuoDongStoreUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_Store) as HeFuHuoDongStoreUILogic;
		// Only the window's existence is checked, not isOpen, so a store window that was created
		// but is not open still gets refreshed.
		if (heFuHuoDongStoreUILogic != null)
		{
			heFuHuoDongStoreUILogic.BuySuccessRefresh(colorfulGiftBGRes);
		}
	}

	public static void ReturnHeFuHuoDongStoreItemBuyInfo(MUSocketConnectEventArgs e)
	{
		// Unlike the purchase reply, the result is forwarded without a null check, so the store
		// window receives whatever BytesToObject returned. Again, only the window's existence is
		// checked.
		ColorfulGiftShopLimitRes colorfulGiftShopLimitRes = DataHelperEx.BytesToObject<ColorfulGiftShopLimitRes>(e.bytesData, 0, e.bytesData.Length);
		HeFuHuoDongStoreUILogic heFuHuoDongStoreUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_HeFuHuoDong_Store) as HeFuHuoDongStoreUILogic;
		if (heFuHuoDongStoreUILogic != null)
		{
			heFuHuoDongStoreUILogic.ReturnGetItemInfo(colorfulGiftShopLimitRes);
		}
	}

	public void ShowErrorCodeMsg(MergeActivityErrorCode eErrorCode)
	{
		// Each listed code shows a localized hint with the goods icon and the same trailing
		// arguments, and codes not listed show nothing. REWARD_CONDITION_ERROR and
		// CANNOT_REWARD_ERROR share the same text.
		switch (eErrorCode)
		{
		case MergeActivityErrorCode.BAG_MONEYKOU_ERROR:
			Super.HintMainText(Localization.Get("STR_KOUKUANSHIBAI415"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			break;
		case MergeActivityErrorCode.LESS_MONEY_ERROR:
			Super.HintMainText(Localization.Get("STR_HUOBIBUZU4708"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			break;
		case MergeActivityErrorCode.BAG_SPACE_ERROR:
			Super.HintMainText(Localization.Get("STR_NINDEBEIBAOKONGJIAN414"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			break;
		case MergeActivityErrorCode.REWARD_PROFESSION_ERROR:
			Super.HintMainText(Localization.Get("STR_ZHIYEBUDUI413"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			break;
		case MergeActivityErrorCode.NOT_BUY_TIMES_ERROR:
			Super.HintMainText(Localization.Get("STR_GOUMAICISHUBUZU412"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			break;
		case MergeActivityErrorCode.NO_TIMES_ERROR:
			Super.HintMainText(Localization.Get("STR_MEIYOUCIWUPIN411"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			break;
		case MergeActivityErrorCode.ACTIVITY_TYPE_ERROR:
			Super.HintMainText(Localization.Get("STR_HUODONGLEIXINGCUOWU410"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			break;
		case MergeActivityErrorCode.REWARD_CONDITION_ERROR:
			Super.HintMainText(Localization.Get("STR_LINGQUTIAOJIANWEIDA222"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			break;
		case MergeActivityErrorCode.REPEAT_REWARD_ERROR:
			Super.HintMainText(Localization.Get("STR_BUZAILINGQUDEJIANG409"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			break;
		case MergeActivityErrorCode.INPUT_PARAMS_ERROR:
			Super.HintMainText(Localization.Get("STR_SHURUCANSHUCUOWU341"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			break;
		case MergeActivityErrorCode.CANNOT_REWARD_ERROR:
			Super.HintMainText(Localization.Get("STR_LINGQUTIAOJIANWEIDA222"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			break;
		case MergeActivityErrorCode.NO_IN_ACTIVITY_TIME_ERROR:
			Super.HintMainText(Localization.Get("STR_BUZAIHUODONGSHIJIAN518"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			break;
		case MergeActivityErrorCode.REPEAT_BUY_ERROR:
			Super.HintMainText(Localization.Get("STR_ZHONGFULINGQU408"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			break;
		case MergeActivityErrorCode.MODULE_CLOSE_ERROR:
			Super.HintMainText(Localization.Get("STR_GONGNENGWEIKAIQI2611"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			break;
		case MergeActivityErrorCode.BAG_SPACE_NO_ENOUGH:
			Super.HintMainText(Localization.Get("STR_BEIBAOKONGJIANBUZU221"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			break;
		case MergeActivityErrorCode.SERVER_ERROR:
			Super.HintMainText(Localization.Get("STR_SHIBAI4751"), 0, MainHintLogic.HintIconType.Goods, -1, -1);
			break;
		}
	}

	private void InitLoginLocalDic()
	{
		// Loads only when the cache is null or empty, so repeated calls reuse the first loaded
		// table, and the table returned by ConfigVO replaces the field. A table loaded this way
		// stays until Dispose.
		if (this.LoginLocalDic == null || this.LoginLocalDic.Count == 0)
		{
			this.LoginLocalDic = ConfigVO<MergeAccumulatedLoginVO>.Instance.GetData();
		}
	}

	private void InitChargeLocalDic()
	{
		// Follows the same load-once rule as the login table: loads only when null or empty,
		// otherwise the existing table is kept.
		if (this.ChargeLocalDic == null || this.ChargeLocalDic.Count == 0)
		{
			this.ChargeLocalDic = ConfigVO<MergeAccumulatedChargeVO>.Instance.GetData();
		}
	}

	private void InitCostLocalDic()
	{
		// Follows the same load-once rule, here for the expenditure config used by the cost
		// activity.
		if (this.CostLocalDic == null || this.CostLocalDic.Count == 0)
		{
			this.CostLocalDic = ConfigVO<MergeAccumulatedExpenditureVO>.Instance.GetData();
		}
	}
}
