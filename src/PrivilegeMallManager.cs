/*
 * Works out the player's privilege state from the title goods in UIGlobal.ChengHaoData, using a
 * cached list of privilege goods IDs from config. A goods entry counts as active while its parsed
 * Endtime, in milliseconds, is later than Global.GetCorrectLocalTime. It also passes purchase
 * results from the network to the privilege mall window when that window exists.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;
using AldaRix.UIEngine;
using Server.Data;

public class PrivilegeMallManager
	{
		public enum SirPrivilegeTypes
		{
			Default = 0,
			BoJue = 1,
			GongJue = 2,
			QinWang = 3
		}

		/// <summary>
		/// Loaded lazily from config by GetPrivilegeLeveList and kept for the rest of the session.
		/// </summary>
		public static List<int> privilegeLeveList;

		public static string GetPrivilegeIntervalime()
		{
			List<GoodsData> chengHaoData = UIGlobal.ChengHaoData;
			long num = 0L;
			GoodsData goodsData = null;
			List<int> privilegeLeveList = GetPrivilegeLeveList();
			// Keeps the active privilege goods with the latest end time. Entries whose end time
			// cannot be parsed are skipped.
			for (int i = 0; i < chengHaoData.Count; i++)
			{
				GoodsData goodsData2 = chengHaoData[i];
				if (privilegeLeveList.Contains(goodsData2.GoodsID) && DateTime.TryParse(goodsData2.Endtime, out DateTime result))
				{
					long correctLocalTime = Global.GetCorrectLocalTime();
					// DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds for the
					// comparison.
					long num2 = result.Ticks / 10000;
					if (num2 > correctLocalTime && num2 > num)
					{
						num = num2;
						goodsData = goodsData2;
					}
				}
			}
			if (goodsData != null && DateTime.TryParse(goodsData.Starttime, out DateTime result2) && DateTime.TryParse(goodsData.Endtime, out DateTime result3))
			{
				// Formats as start-end, for example "2020.01.01-2020.02.01". The result is empty
				// when nothing is active or the start time cannot be parsed.
				return $"{result2.ToString("yyyy.MM.dd")}-{result3.ToString("yyyy.MM.dd")}";
			}
			return string.Empty;
		}

		public static List<int> GetCurrentPrivilegeLevels()
		{
			List<GoodsData> chengHaoData = UIGlobal.ChengHaoData;
			List<int> list = new List<int>();
			List<int> privilegeLeveList = GetPrivilegeLeveList();
			for (int i = 0; i < chengHaoData.Count; i++)
			{
				GoodsData goodsData = chengHaoData[i];
				// Adds one level per active privilege goods entry, so the result can be empty or
				// hold repeats.
				if (!privilegeLeveList.Contains(goodsData.GoodsID) || !DateTime.TryParse(goodsData.Endtime, out DateTime result))
				{
					continue;
				}
				long correctLocalTime = Global.GetCorrectLocalTime();
				long num = result.Ticks / 10000;
				if (num > correctLocalTime)
				{
					int privilegeLevelByGoodsID = GetPrivilegeLevelByGoodsID(goodsData.GoodsID);
					list.Add(privilegeLevelByGoodsID);
				}
			}
			return list;
		}

		private static int GetPrivilegeLevelByGoodsID(int GoodsID)
		{
			List<int> privilegeLeveList = GetPrivilegeLeveList();
			// Levels count from 1 in config list order: the first ID gives 1. Since callers filter
			// on Contains first, the 0 for an unknown ID is never reached.
			return privilegeLeveList.IndexOf(GoodsID) + 1;
		}

		public static List<int> GetPrivilegeLeveList()
		{
			if (privilegeLeveList == null)
			{
				privilegeLeveList = ConfigSystemParam.GetPrivilegeLeveList();
			}
			return privilegeLeveList;
		}

		public static MActivityTabItem GetActivityTapVo()
		{
			return ActivityTabData.GetDataByUIID(796);
		}

		public static void ReturnHeFuHuoDongStoreBuyItem(MUSocketConnectEventArgs e)
		{
			// A result that cannot be deserialized is ignored. Results -1 to -8 show their own
			// hints, other failure codes are silent, and only 1 refreshes the open mall window.
			SirGiftBuyRes sirGiftBuyRes = e.bytesData.BytesToObject<SirGiftBuyRes>(0, e.bytesData.Length);
			if (sirGiftBuyRes == null)
			{
				return;
			}
			if (sirGiftBuyRes.Result != 1)
			{
				switch (sirGiftBuyRes.Result)
				{
				case -1:
					Super.HintMainText(Global.GetLang(Localization.Get("STR_YICHANGSHIBAI220")));
					break;
				case -2:
					Super.HintMainText(Global.GetLang(Localization.Get("STR_CANSHUFEIFA412")));
					break;
				case -3:
					Super.HintMainText(Global.GetLang(Localization.Get("STR_GOUMAIWUPINDEZHI413")));
					break;
				case -4:
					Super.HintMainText(Global.GetLang(Localization.Get("STR_ZUANSHIBUZU2988")));
					break;
				case -5:
					Super.HintMainText(TMUITool.GetStringByLocalization("STR_ERROR_TOKEN_LOSE"));
					break;
				case -6:
					Super.HintMainText(Global.GetLang(Localization.Get("STR_GOUMAICISHUBUZU412")));
					break;
				case -7:
					Super.HintMainText(Global.GetLang(Localization.Get("STR_BUZAIGOUMAIHUODONG414")));
					break;
				case -8:
					Super.HintMainText(Global.GetLang(Localization.Get("STR_JUESHIDENGJIBUZU415")));
					break;
				}
				return;
			}
			PrivilegeMallUILogic privilegeMallUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_PrivilegeMall) as PrivilegeMallUILogic;
			if (privilegeMallUILogic != null)
			{
				privilegeMallUILogic.BuySuccessRefresh(sirGiftBuyRes);
			}
		}

		public static void ReturnHeFuHuoDongStoreItemBuyInfo(MUSocketConnectEventArgs e)
		{
			// Unlike the purchase handler, this forwards the deserialized limits without a null
			// check.
			SirGiftShopLimitRes item = e.bytesData.BytesToObject<SirGiftShopLimitRes>(0, e.bytesData.Length);
			PrivilegeMallUILogic privilegeMallUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_PrivilegeMall) as PrivilegeMallUILogic;
			if (privilegeMallUILogic != null)
			{
				privilegeMallUILogic.ReturnGetItemInfo(item);
			}
		}
	}
