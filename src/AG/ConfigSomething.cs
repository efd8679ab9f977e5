/*
 * Looks up game configuration for the client UI. Rows come from typed ConfigVO tables and from XML
 * files loaded through XmlDataManager, and each lookup returns null, zero or false when its data
 * is missing. Boss level lookups and the activity-tip table are built lazily into private static
 * caches the first time they are needed, and nothing in this class clears or rebuilds them. A
 * static list of boss IDs records the player's selection, and IsBossHongDian and IsBossSelected
 * read that list. LoadActivityTipCfg must run, after the role data is present, before
 * GetActivityOpenTimeData can return anything.
 */
#define UNITY_ANDROID
#define ENABLE_PROFILER
#define ASYNCHRONOUSLOGGER
#define ANALYZE_MANAGED_OBJECT
#define ENABLE_MUTEX_MONITOR
#define ENABLE_EFFECT_LOW
#define DEBUG
using System;
using System.Collections.Generic;
using UnityEngine;
using Server.Tools;
using AldaRix.Common;
using Mellalia.Contract;
using AldaRix.GameEngine.Logic;
using System.Xml;
using Server.Data;
using AldaRix.GameFramework.Logic;
using Mellalia.Xml;
using ProtoBuf;
	public class ConfigSomething	{
		/// <summary>
		/// Cache of boss ID to combined level taken from the BossInfoVO Level column.
		/// GetBossUnionLevel fills it on its first call.
		/// </summary>
		private static Dictionary<int, int> MonsterUnionLevel;
		/// <summary>
		/// Cache of boss ID to combined map entry level taken from the BossInfoVO MapEnterLevel
		/// column. GetBossMapUnionLevel fills it on its first call.
		/// </summary>
		private static Dictionary<int, int> MonsterMapUnionLevel;
		/// <summary>
		/// Boss IDs the player has selected, created on first use. AddBossSelected keeps the
		/// entries free of duplicates.
		/// </summary>
		private static List<int> BossInfoSelected;
		private static Dictionary<int, float> XilianPropsUpFactorDict;
		public static DictionaryView<int, TaskStarInfo> TaskStarInfoDict;
		/// <summary>
		/// Activity tips that pass today's weekday and start-day filters, keyed by activity ID.
		/// LoadActivityTipCfg builds it once, and it stays null until that method succeeds.
		/// </summary>
		public static DictionaryView<int, ActivityTipConfigItem> DictAcitvityMinLevle;
		/// <summary>
		/// Returns the cached map entry level for a boss. On the first call the whole BossInfoVO
		/// table is scanned to fill the cache, so later calls only do a dictionary lookup.
		/// </summary>
		public static int GetBossMapUnionLevel(int bossID, int type = 0)
		{
			int mapUnionLevel = 0;
			if (ConfigSomething.MonsterMapUnionLevel == null)
			{
				ConfigSomething.MonsterMapUnionLevel = new Dictionary<int, int>();
				DictionaryView<int, BossInfoVO>.Enumerator enumerator = ConfigVO<BossInfoVO>.Instance.GetData().GetEnumerator();
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, BossInfoVO> current = enumerator.Current;
					BossInfoVO value = current.Value;
					if (value != null)
					{
						int enterLevel = 0;
						// A value of "a,b" is combined by Global.GetUnionLevel, a single number is
						// used as is, and any other number of parts stores 0. Convert.ToInt32
						// throws on a part that is not numeric.
						string[] levelParts = value.MapEnterLevel.Split(new char[]{','});
						if (levelParts.Length == 2)
						{
							enterLevel = Global.GetUnionLevel(Convert.ToInt32(levelParts[0]), Convert.ToInt32(levelParts[1]));
						}
						else if (levelParts.Length == 1)
						{
							enterLevel = Convert.ToInt32(levelParts[0]);
						}
						ConfigSomething.MonsterMapUnionLevel[value.ID] = enterLevel;
					}
				}
			}
			// An unknown boss ID yields int.MaxValue rather than 0, so a comparison of the form
			// "player level >= required level" fails for it.
			if (!ConfigSomething.MonsterMapUnionLevel.TryGetValue(bossID, out mapUnionLevel))
			{
				mapUnionLevel = 2147483647;
			}
			return mapUnionLevel;
		}
		/// <summary>
		/// Works the same way as GetBossMapUnionLevel but reads the Level column into its own
		/// cache. An unknown ID also yields int.MaxValue.
		/// </summary>
		public static int GetBossUnionLevel(int bossID, int type = 0)
		{
			int unionLevel = 0;
			if (ConfigSomething.MonsterUnionLevel == null)
			{
				ConfigSomething.MonsterUnionLevel = new Dictionary<int, int>();
				DictionaryView<int, BossInfoVO>.Enumerator enumerator = ConfigVO<BossInfoVO>.Instance.GetData().GetEnumerator();
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, BossInfoVO> current = enumerator.Current;
					BossInfoVO value = current.Value;
					if (value != null)
					{
						int bossLevel = 0;
						string[] levelParts = value.Level.Split(new char[]{','});
						if (levelParts.Length == 2)
						{
							bossLevel = Global.GetUnionLevel(Convert.ToInt32(levelParts[0]), Convert.ToInt32(levelParts[1]));
						}
						else if (levelParts.Length == 1)
						{
							bossLevel = Convert.ToInt32(levelParts[0]);
						}
						ConfigSomething.MonsterUnionLevel[value.ID] = bossLevel;
					}
				}
			}
			if (!ConfigSomething.MonsterUnionLevel.TryGetValue(bossID, out unionLevel))
			{
				unionLevel = 2147483647;
			}
			return unionLevel;
		}
		/// <summary>
		/// Returns the ResName of the UIModelVO row, or null when no row exists for modelID.
		/// </summary>
		public static string GetModelResNameByID(int modelID)
		{
			UIModelVO data = ConfigVO<UIModelVO>.Instance.GetData(modelID);
			string result;
			if (data != null)
			{
				result = data.ResName;
			}
			else
			{
				result = null;
			}
			return result;
		}
		/// <summary>
		/// Removes bossID from the selection list if it is there, creating the list on first use.
		/// </summary>
		public static void ClearBossSelected(int bossID)
		{
			if (ConfigSomething.BossInfoSelected == null)
			{
				ConfigSomething.BossInfoSelected = new List<int>();
			}
			if (ConfigSomething.BossInfoSelected.Contains(bossID))
			{
				ConfigSomething.BossInfoSelected.Remove(bossID);
			}
		}
		/// <summary>
		/// Adds bossID to the selection list only when it is absent, so each ID appears at most
		/// once.
		/// </summary>
		public static void AddBossSelected(int bossID)
		{
			if (ConfigSomething.BossInfoSelected == null)
			{
				ConfigSomething.BossInfoSelected = new List<int>();
			}
			if (!ConfigSomething.BossInfoSelected.Contains(bossID))
			{
				ConfigSomething.BossInfoSelected.Add(bossID);
			}
		}
		/// <summary>
		/// Returns true as soon as one boss row has an active activity tip whose HongDian value is
		/// not in the selection list. Rows whose HongDian is in the list are skipped. It returns
		/// false when the table is null or no row qualifies.
		/// </summary>
		public static bool IsBossHongDian()
		{
			bool result = false;
			DictionaryView<int, BossInfoVO> data = ConfigVO<BossInfoVO>.Instance.GetData();
			if (data != null)
			{
				DictionaryView<int, BossInfoVO>.Enumerator enumerator = data.GetEnumerator();
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, BossInfoVO> current = enumerator.Current;
					BossInfoVO value = current.Value;
					if (value != null)
					{
						// The row's HongDian integer is cast directly to an ActivityTipTypes
						// value.
						bool isActive = AldaRix.GameEngine.Logic.ActivityTipManager.IsActive((AldaRix.GameFramework.Logic.ActivityTipTypes)value.HongDian);
						if (isActive)
						{
							if (ConfigSomething.BossInfoSelected != null && ConfigSomething.BossInfoSelected.Count > 0 && ConfigSomething.BossInfoSelected.Contains(value.HongDian))
							{
								continue;
							}
							result = true;
							break;
						}
					}
				}
				enumerator.Dispose();
			}
			return result;
		}
		/// <summary>
		/// Returns true when bossID is not in the selection list, so an empty or new list reports
		/// every boss as true.
		/// </summary>
		public static bool IsBossSelected(int bossID)
		{
			if (ConfigSomething.BossInfoSelected == null)
			{
				ConfigSomething.BossInfoSelected = new List<int>();
			}
			return !ConfigSomething.BossInfoSelected.Contains(bossID);
		}
		/// <summary>
		/// Same lookup as GetModelResNameByID but returns the row's Effect field.
		/// </summary>
		public static string GetModelEffectResNameByID(int modelID)
		{
			UIModelVO data = ConfigVO<UIModelVO>.Instance.GetData(modelID);
			string result;
			if (data != null)
			{
				result = data.Effect;
			}
			else
			{
				result = null;
			}
			return result;
		}
		/// <summary>
		/// Finds the EquipUpgrade.Xml node for the category type and then the suit one above
		/// suitID. It returns null if the file, the category or that next suit is missing.
		/// </summary>
		public static XmlNodeData GetNextEquipXML(int suitID, int type)
		{
			XmlNodeData xmlData = XmlDataManager.GetXmlData("Config/EquipUpgrade.Xml");
			if (xmlData == null)
			{
				return null;
			}
			XmlNodeData childNode = xmlData.GetChildNode("Categoriy", type.ToString());
			if (childNode == null)
			{
				return null;
			}
			// For example, suitID 3 looks up the SuitID "4" node, so callers pass the current suit
			// and receive the upgrade target.
			childNode = childNode.GetChildNode("SuitID", (suitID + 1).ToString());
			if (childNode == null)
			{
				return null;
			}
			return childNode;
		}
		/// <summary>
		/// Reads the category and suit from the goods row and forwards them to GetNextEquipXML. It
		/// returns null for an unknown goods ID or an out-of-range category.
		/// </summary>
		public static XmlNodeData GetEquipUpgradeItemByGoodsID(int goodsID, int maxSuiItID)
		{
			GoodVO data = ConfigVO<GoodVO>.Instance.GetData(goodsID);
			if (data == null)
			{
				return null;
			}
			int categoriy = data.Categoriy;
			// Only categories 0 to 32 are accepted.
			if (categoriy < 0 || categoriy >= 33)
			{
				return null;
			}
			int suitId = data.SuitID;
			// A suit outside 1..maxSuiItID falls back to 1, so such goods resolve to the suit 2
			// upgrade row.
			if (suitId < 1 || suitId > maxSuiItID)
			{
				suitId = 1;
			}
			return ConfigSomething.GetNextEquipXML(suitId, categoriy);
		}
		/// <summary>
		/// Builds the path Config/SingleEquipAddProp/{type}/{occupation}.Xml and returns the node
		/// for the category and suit. Unlike GetNextEquipXML, it looks up suitID itself rather than
		/// suitID + 1.
		/// </summary>
		public static XmlNodeData GetAddNewEquipPropsItem(string type, int occupation, int categoriy, int suitID)
		{
			if (categoriy < 0 || categoriy >= 33)
			{
				return null;
			}
			// The upper bound here is UIConst.MaxSuitID rather than a caller-supplied limit.
			// Out-of-range values become suit 1.
			if (suitID < 1 || suitID > UIConst.MaxSuitID)
			{
				suitID = 1;
			}
			string xmlPath = StringUtil.substitute("Config/SingleEquipAddProp/{0}/{1}.Xml", new object[]{type,occupation});
			XmlNodeData xmlData = XmlDataManager.GetXmlData(xmlPath);
			if (xmlData == null)
			{
				return null;
			}
			XmlNodeData childNode = xmlData.GetChildNode("Categoriy", categoriy.ToString());
			if (childNode == null)
			{
				return null;
			}
			childNode = childNode.GetChildNode("SuitID", suitID.ToString());
			return childNode;
		}
		/// <summary>
		/// Reads LifeV from the row whose Level matches in Config/Roles/{occupation}.Xml. It
		/// returns 0 when the file or the level row is missing.
		/// </summary>
		public static int GetRoleBaseLifeV(int occupation, int level)
		{
			string xmlPath = string.Format("Config/Roles/{0}.Xml", occupation);
			XmlNodeData xmlData = XmlDataManager.GetXmlData(xmlPath);
			if (xmlData == null)
			{
				return 0;
			}
			XmlNodeData childNode = xmlData.GetChildNode("Level", level.ToString());
			if (childNode == null)
			{
				return 0;
			}
			int @int = childNode.GetInt("LifeV");
			return @int;
		}
		public static XmlNodeData GetYaBiaoXmlNodeByID(int yaBiaoID)
		{
			XmlNodeData xmlData = XmlDataManager.GetXmlData("Config/Yabiao.Xml");
			if (xmlData == null)
			{
				return null;
			}
			XmlNodeData childNode = xmlData.GetChildNode("ID", yaBiaoID.ToString());
			if (childNode == null)
			{
				return null;
			}
			return childNode;
		}
		/// <summary>
		/// All three outputs are set to 0 before the lookup, so a missing YaBiao ID gives the
		/// caller zeros instead of unassigned values.
		/// </summary>
		public static void GetYaBiaoReward(int yaBiaoID, out int yinLiang, out int experience, out int yaJin)
		{
			yinLiang = 0;
			experience = 0;
			yaJin = 0;
			XmlNodeData yaBiaoXmlNodeByID = ConfigSomething.GetYaBiaoXmlNodeByID(yaBiaoID);
			if (yaBiaoXmlNodeByID == null)
			{
				return;
			}
			yinLiang = yaBiaoXmlNodeByID.GetInt("RewardYL");
			experience = yaBiaoXmlNodeByID.GetInt("RewardExp");
			yaJin = yaBiaoXmlNodeByID.GetInt("YaJin");
		}
		/// <summary>
		/// Scans WndCfg.Xml in file order and returns the first node whose ID attribute equals
		/// windowID, skipping null nodes. It returns null when there is no match.
		/// </summary>
		public static XmlNodeData GetWindowConfigXmlNodeByID(int windowID)
		{
			XmlNodeData xmlData = XmlDataManager.GetXmlData("Config/WndCfg.Xml");
			if (xmlData == null)
			{
				return null;
			}
			List<XmlNodeData> nodeList = xmlData.NodeList;
			for (int i = 0; i < nodeList.Count; i++)
			{
				XmlNodeData xmlNodeData = nodeList[i];
				if (xmlNodeData != null)
				{
					int @int = xmlNodeData.GetInt("ID");
					if (windowID == @int)
					{
						return xmlNodeData;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Returns a single-bit mask for an award, based on its rank among all award IDs in
		/// LuckyAward.Xml sorted in ascending order. For example, IDs 5, 2 and 9 sort to 2, 5, 9,
		/// so award 9 has rank 2 and yields 1 &lt;&lt; 2 = 4.
		/// </summary>
		public static long GetYangGongBKJiFenMaskValue(int awardNo)
		{
			XmlNodeData xmlData = XmlDataManager.GetXmlData("Config/LuckyAward.Xml");
			if (xmlData == null)
			{
				return 0L;
			}
			List<XmlNodeData> nodeList = xmlData.NodeList;
			List<int> list = new List<int>();
			for (int i = 0; i < nodeList.Count; i++)
			{
				int @int = nodeList[i].GetInt("ID");
				list.Add(@int);
			}
			list.Sort((int x, int y) => x - y);
			int awardRank = list.IndexOf(awardNo);
			long mask = 1L;
			// Rank 0 and a missing award (IndexOf returns -1) both leave the mask at 1.
			if (awardRank > 0)
			{
				mask <<= awardRank;
			}
			return mask;
		}
		/// <summary>
		/// Returns false unless dailyData belongs to today's day of the year and its JiFen reaches
		/// the award's MinLucky.
		/// </summary>
		public static bool IsYangGongBKAwardCanBeenGot(int awardNo, YangGongBKDailyJiFenData dailyData)
		{
			if (dailyData == null || dailyData.DayID != DateTime.Now.DayOfYear)
			{
				return false;
			}
			XmlNodeData xmlData = XmlDataManager.GetXmlData("Config/LuckyAward.Xml");
			if (xmlData == null)
			{
				return false;
			}
			List<XmlNodeData> nodeList = xmlData.NodeList;
			// If awardNo is not found, this default threshold stays in place and the comparison
			// below decides against it.
			int minLucky = 99999999;
			for (int i = 0; i < nodeList.Count; i++)
			{
				XmlNodeData xmlNodeData = nodeList[i];
				int @int = xmlNodeData.GetInt("ID");
				if (@int == awardNo)
				{
					minLucky = xmlNodeData.GetInt("MinLucky");
					break;
				}
			}
			return dailyData.JiFen >= minLucky;
		}
		/// <summary>
		/// Returns the largest MinLucky among all LuckyAward.Xml rows, or 0.0 when the file is
		/// missing or has no rows.
		/// </summary>
		public static double GetYangGongBKMaxLuckyValue()
		{
			XmlNodeData xmlData = XmlDataManager.GetXmlData("Config/LuckyAward.Xml");
			if (xmlData == null)
			{
				return 0.0;
			}
			List<XmlNodeData> nodeList = xmlData.NodeList;
			double maxLucky = 0.0;
			for (int i = 0; i < nodeList.Count; i++)
			{
				double @int = (double)nodeList[i].GetInt("MinLucky");
				if (maxLucky < @int)
				{
					maxLucky = @int;
				}
			}
			return maxLucky;
		}
		public static string GetVipPriorityString(int vipType)
		{
			return null;
		}
		/// <summary>
		/// Same rank-to-bit mask as GetYangGongBKJiFenMaskValue but over LuckyAward2.Xml. A missing
		/// award also yields 1.
		/// </summary>
		public static long GetZaJinDanJiFenMaskValue(int awardNo)
		{
			XmlNodeData xmlData = XmlDataManager.GetXmlData("Config/LuckyAward2.Xml");
			if (xmlData == null)
			{
				return 0L;
			}
			List<XmlNodeData> nodeList = xmlData.NodeList;
			List<int> list = new List<int>();
			for (int i = 0; i < nodeList.Count; i++)
			{
				int @int = nodeList[i].GetInt("ID");
				list.Add(@int);
			}
			list.Sort((int x, int y) => x - y);
			int awardRank = list.IndexOf(awardNo);
			long mask = 1L;
			if (awardRank > 0)
			{
				mask <<= awardRank;
			}
			return mask;
		}
		/// <summary>
		/// Compares jiFen with the award's MinLucky in LuckyAward2.Xml. No day check is made here,
		/// unlike IsYangGongBKAwardCanBeenGot.
		/// </summary>
		public static bool IsZaJinDanAwardCanBeenGot(int awardNo, int jiFen)
		{
			XmlNodeData xmlData = XmlDataManager.GetXmlData("Config/LuckyAward2.Xml");
			if (xmlData == null)
			{
				return false;
			}
			List<XmlNodeData> nodeList = xmlData.NodeList;
			int minLucky = 99999999;
			for (int i = 0; i < nodeList.Count; i++)
			{
				XmlNodeData xmlNodeData = nodeList[i];
				int @int = xmlNodeData.GetInt("ID");
				if (@int == awardNo)
				{
					minLucky = xmlNodeData.GetInt("MinLucky");
					break;
				}
			}
			return jiFen >= minLucky;
		}
		/// <summary>
		/// Decides whether to hint the next change-life step. The role must exist, be at least
		/// level 100, be below the ChangeLifeMaxValue limit, and have a row for the next step in
		/// its occupation's file.
		/// </summary>
		public static bool CanHintZhuanSheng(bool checkFee = true)
		{
			bool result = true;
			int changeLifeCount = 0;
			int nextChangeLifeCount = 0;
			if (Global.Data == null || Global.Data.roleData == null)
			{
				return false;
			}
			if (Global.Data.roleData.Level < 100)
			{
				return false;
			}
			// The next step is the current count plus one. For example, a count of 2 checks
			// ChangeLifeID "3" and needs ChangeLifeMaxValue to be at least 3.
			changeLifeCount = (int)Global.Data.roleData.ChangeLifeCount;
			nextChangeLifeCount = changeLifeCount + 1;
			int systemParamIntByName = (int)ConfigSystemParam.GetSystemParamIntByName("ChangeLifeMaxValue");
			if (systemParamIntByName < nextChangeLifeCount)
			{
				return false;
			}
			XmlNodeData xmlData = XmlDataManager.GetXmlData(UIConst.GetZhuanShengXmlFilePath(Global.Data.roleData.Occupation));
			if (xmlData == null)
			{
				return false;
			}
			XmlNodeData childNode = xmlData.GetChildNode("ChangeLifeID", nextChangeLifeCount.ToString());
			if (childNode == null)
			{
				return false;
			}
			int needLevel = childNode.GetInt("Level");
			long needJinBi = (long)childNode.GetInt("NeedJinBi");
			int needMoJing = childNode.GetInt("NeedMoJing");
			// NeedGoods holds entries separated by "|", each entry being "goodsID,count".
			string[] needGoods = childNode.GetStr("NeedGoods").Split(new char[]{'|'});
			if (Global.Data.roleData.Level < needLevel)
			{
				result = false;
			}
			// With checkFee false the method returns true here, before the currency and goods
			// checks and regardless of the result so far.
			if (!checkFee)
			{
				return true;
			}
			// The coin cost is compared against YinLiang plus Money1 together.
			if (needJinBi > 0L && Global.Data.roleData.YinLiang + Global.Data.roleData.Money1 < needJinBi)
			{
				result = false;
			}
			// The second resource is read through money type 13 of
			// Global.GetRoleOwnNumByMoneyType.
			if (needMoJing > 0 && Global.GetRoleOwnNumByMoneyType(13) < needMoJing)
			{
				result = false;
			}
			// The goods checks run only when the first entry is longer than 10 characters. The
			// loop stops at the first entry the bag cannot cover, and entries with fewer than two
			// fields are ignored.
			if (needGoods.Length > 0 && needGoods[0].Length > 10)
			{
				for (int i = 0; i < needGoods.Length; i++)
				{
					string[] goodsFields = needGoods[i].Split(new char[]{','});
					if (goodsFields.Length >= 2)
					{
						int goodsID = Global.SafeConvertToInt32(goodsFields[0]);
						int needCount = Global.SafeConvertToInt32(goodsFields[1]);
						int totalGoodsCountByID = GoodsManager.GetTotalGoodsCountByID(goodsID);
						if (totalGoodsCountByID < needCount)
						{
							result = false;
							break;
						}
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Builds a map from property index to the combat-force weight of that property. The values
		/// are read from CombatForceInfoVO's static rate properties after the chosen row has been
		/// placed in CombatForceInfoVO.vo.
		/// </summary>
		public static Dictionary<int, double> GetCombatForceInfo(int occup = -1)
		{
			// A negative occup selects row 0, and only when role data exists. Otherwise
			// CombatForceInfoVO.vo keeps whatever row an earlier call set.
			if (occup < 0)
			{
				if (Global.Data.roleData != null)
				{
					CombatForceInfoVO.vo = ConfigVO<CombatForceInfoVO>.Instance.GetData(0);
				}
			}
			else
			{
				// Assigning the static vo changes the row seen by every other reader of
				// CombatForceInfoVO, not just this method.
				CombatForceInfoVO.vo = ConfigVO<CombatForceInfoVO>.Instance.GetData(occup);
			}
			Dictionary<int, double> dictionary = new Dictionary<int, double>();
			dictionary[13] = Convert.ToDouble(CombatForceInfoVO.LifeVRate);
			dictionary[8] = Convert.ToDouble(CombatForceInfoVO.MaxAttackVRate);
			dictionary[7] = Convert.ToDouble(CombatForceInfoVO.MinAttackVRate);
			dictionary[10] = Convert.ToDouble(CombatForceInfoVO.MaxMAttackVRate);
			dictionary[9] = Convert.ToDouble(CombatForceInfoVO.MinMAttackVRate);
			dictionary[18] = Convert.ToDouble(CombatForceInfoVO.HitVRate);
			dictionary[19] = Convert.ToDouble(CombatForceInfoVO.DodgeRate);
			dictionary[61] = Convert.ToDouble(CombatForceInfoVO.ElementMinAttackVRate);
			dictionary[62] = Convert.ToDouble(CombatForceInfoVO.ElementMaxAttackVRate);
			dictionary[27] = Convert.ToDouble(CombatForceInfoVO.AddAttackInjureRate);
			dictionary[38] = Convert.ToDouble(CombatForceInfoVO.DecreaseInjureValueRate);
			dictionary[44] = Convert.ToDouble(CombatForceInfoVO.LifeStealRate);
			dictionary[4] = Convert.ToDouble(CombatForceInfoVO.MaxDefenseVRate);
			dictionary[3] = Convert.ToDouble(CombatForceInfoVO.MinDefenseVRate);
			dictionary[6] = Convert.ToDouble(CombatForceInfoVO.MaxMDefenseVRate);
			dictionary[5] = Convert.ToDouble(CombatForceInfoVO.MinMDefenseVRate);
			dictionary[68] = Convert.ToDouble(CombatForceInfoVO.EarthMinDefenseVRate);
			dictionary[69] = Convert.ToDouble(CombatForceInfoVO.EarthMaxDefenseVRate);
			dictionary[74] = Convert.ToDouble(CombatForceInfoVO.IceMinDefenseVRate);
			dictionary[75] = Convert.ToDouble(CombatForceInfoVO.IceMaxDefenseVRate);
			dictionary[80] = Convert.ToDouble(CombatForceInfoVO.FireMinDefenseVRate);
			dictionary[81] = Convert.ToDouble(CombatForceInfoVO.FireMaxDefenseVRate);
			dictionary[35] = Convert.ToDouble(CombatForceInfoVO.FatalAttackRate);
			dictionary[86] = Convert.ToDouble(CombatForceInfoVO.FatalAdditionRate);
			dictionary[87] = Convert.ToDouble(CombatForceInfoVO.FatalInjurePercentRate);
			dictionary[41] = Convert.ToDouble(CombatForceInfoVO.IgnoreDefensRate);
			dictionary[52] = Convert.ToDouble(CombatForceInfoVO.DeFatalAttackRate);
			dictionary[88] = Convert.ToDouble(CombatForceInfoVO.FatalDecreaseInjureRate);
			dictionary[89] = Convert.ToDouble(CombatForceInfoVO.FatalAbsorbRate);
			dictionary[35] = Convert.ToDouble(CombatForceInfoVO.FatalAttackDampRate);
			dictionary[28] = Convert.ToDouble(CombatForceInfoVO.IgnoreDefensePercentRate);
			dictionary[36] = Convert.ToDouble(CombatForceInfoVO.DoubleAttackDampRate);
			dictionary[100] = Convert.ToDouble(CombatForceInfoVO.IgnoreDefensRate);
			dictionary[116] = Convert.ToDouble(CombatForceInfoVO.InjurePenetrationPercentRate);
			dictionary[15] = Convert.ToDouble(CombatForceInfoVO.MagicVRate);
			dictionary[45] = Convert.ToDouble(CombatForceInfoVO.AddAttackRate);
			dictionary[46] = Convert.ToDouble(CombatForceInfoVO.AddDefenseRate);
			dictionary[47] = Convert.ToDouble(CombatForceInfoVO.MinDAttackVRate);
			dictionary[48] = Convert.ToDouble(CombatForceInfoVO.MaxDAttackVRate);
			dictionary[71] = Convert.ToDouble(CombatForceInfoVO.EarthAdditionVRate);
			dictionary[77] = Convert.ToDouble(CombatForceInfoVO.IceAdditionVRate);
			dictionary[83] = Convert.ToDouble(CombatForceInfoVO.FireAdditionVRate);
			dictionary[38] = Convert.ToDouble(CombatForceInfoVO.DecreaseInjureValueRate);
			return dictionary;
		}
		/// <summary>
		/// Tries up to 10 random names for the given sex and returns the first one that
		/// Global.IncludeReplaceFilterFileds does not flag. It returns an empty string if all 10
		/// are flagged.
		/// </summary>
		public static string GetRandomCreatorRoleName(int sex)
		{
			string roleName = string.Empty;
			for (int i = 0; i < 10; i++)
			{
				roleName = PlayerNameVO.GetRandomName(sex);
				if (!Global.IncludeReplaceFilterFileds(roleName))
				{
					break;
				}
				roleName = string.Empty;
			}
			return roleName;
		}
		public static List<XElement> GetJingGao()
		{
			XElement xelement = AldaRix.GameEngine.Logic.XmlManager.GetGameResXml("Config/JingGao.xml");
			return AldaRix.GameEngine.Logic.XmlManager.GetXElementList(xelement, "JingGao");
		}
		/// <summary>
		/// Expands the pack row baoguoID in GoodsPack.Xml into GoodsData items. It returns null
		/// when the file, the row or its Item text is missing.
		/// </summary>
		public static List<GoodsData> UnPackGoodsID(int baoguoID)
		{
			string xmlPath = string.Format("Config/GoodsPack.Xml", new object[0]);
			XmlNodeData xmlData = XmlDataManager.GetXmlData(xmlPath);
			if (xmlData == null)
			{
				return null;
			}
			XmlNodeData childNode = xmlData.GetChildNode("ID", baoguoID.ToString());
			if (childNode == null)
			{
				return null;
			}
			string str = childNode.GetStr("Item");
			if (string.IsNullOrEmpty(str))
			{
				return null;
			}
			// Item has the form
			// "goodsID,count,binding,forgeLevel,appendPropLevel,lucky,excellence|..." with
			// whitespace trimmed around each entry.
			string[] packEntries = str.Split(new char[]{'|'});
			if (packEntries == null || packEntries.Length <= 0)
			{
				return null;
			}
			List<GoodsData> list = new List<GoodsData>();
			long entryIndex = 0L;
			while (entryIndex < (long)packEntries.Length)
			{
				string[] goodsFields = packEntries[(int)entryIndex].Trim().Split(new char[]{','});
				if (goodsFields != null)
				{
					// Only entries with exactly seven fields are used. Others are skipped
					// silently, so the list may be empty.
					if (goodsFields.Length == 7)
					{
						GoodsData goodsData = new GoodsData();
						// Id is the entry's position in the Item string, so a skipped entry leaves
						// a gap. For example, if entry 1 of three is malformed, the items get Ids
						// 0 and 2.
						goodsData.Id = entryIndex;
						goodsData.GoodsID = Global.SafeConvertToInt32(goodsFields[0]);
						goodsData.Using = 0;
						goodsData.Forge_level = Global.SafeConvertToInt32(goodsFields[3]);
						goodsData.AppendPropLev = Global.SafeConvertToInt32(goodsFields[4]);
						goodsData.Starttime = "1900-01-01 12:00:00";
						goodsData.Endtime = "1900-01-01 12:00:00";
						goodsData.Site = 0;
						goodsData.Quality = 0;
						goodsData.Props = string.Empty;
						goodsData.GCount = Global.SafeConvertToInt32(goodsFields[1]);
						goodsData.Binding = Global.SafeConvertToInt32(goodsFields[2]);
						goodsData.Jewellist = string.Empty;
						goodsData.BagIndex = 0;
						goodsData.AddPropIndex = 0;
						goodsData.BornIndex = 0;
						goodsData.Lucky = Global.SafeConvertToInt32(goodsFields[5]);
						goodsData.ExcellenceInfo = Global.SafeConvertToInt32(goodsFields[6]);
						goodsData.Strong = 0;
						goodsData.ExcellenceDic = new Dictionary<long, double>();
						list.Add(goodsData);
					}
				}
				entryIndex += 1L;
			}
			return list;
		}
		/// <summary>
		/// Builds the activity-tip table once, as it stands on the day it is built.
		/// </summary>
		public static void LoadActivityTipCfg()
		{
			// Once built, the table is never rebuilt, so the weekday filter and the time windows
			// stay fixed to the day of the first successful call.
			if (ConfigSomething.DictAcitvityMinLevle != null)
			{
				return;
			}
			// Without the server start day the method returns early, leaving the table null, so a
			// later call tries again.
			if (string.IsNullOrEmpty(Global.Data.roleData.KaiFuStartDay))
			{
				return;
			}
			DateTime kaiFuDate = default(DateTime);
			string[] kaiFuDayParts = Global.Data.roleData.KaiFuStartDay.Split(new char[]{' '});
			// Only the date part of KaiFuStartDay is kept, with a fixed time of day appended. If
			// parsing fails, kaiFuDate stays default(DateTime).
			DateTime.TryParse(kaiFuDayParts[0] + " 01:01:01", out kaiFuDate);
			DateTime serverMergeTime = Global.GetServerMergeTime();
			DateTime jieriTime = Global.GetJieriTime();
			ConfigSomething.DictAcitvityMinLevle = new DictionaryView<int, ActivityTipConfigItem>();
			DateTime correctDateTime = Global.GetCorrectDateTime();
			DictionaryView<int, ActivityTipVO>.Enumerator enumerator = ConfigVO<ActivityTipVO>.Instance.GetData().GetEnumerator();
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, ActivityTipVO> current = enumerator.Current;
				ActivityTipVO value = current.Value;
				if (value != null)
				{
					ActivityTipConfigItem activityTipConfigItem = new ActivityTipConfigItem();
					activityTipConfigItem.ID = value.ID;
					activityTipConfigItem.Name = value.Name;
					activityTipConfigItem.MinUnionLevel = (int)UIHelper.GetUnionZhuanShengLevel(value.MinLevel, value.MinZhuanSheng);
					string[] weekDays = value.WeekDays.Split(new char[]{','});
					int dayOfWeek = (int)correctDateTime.DayOfWeek;
					// An empty WeekDays list means every day. Otherwise the current DayOfWeek
					// number must appear, where Sunday is 0.
					if (StringUtil.trim(value.WeekDays).Length == 0 || AS3Ext.IndexOf<string>(weekDays, dayOfWeek.ToString()) >= 0)
					{
						int timeType = value.TimeType;
						// The base date for the start-day check is chosen by TimeType: 2 uses the
						// server merge time, 3 uses the holiday time, and any other value uses the
						// server start date.
						DateTime baseDate = kaiFuDate;
						if (timeType == 2)
						{
							baseDate = serverMergeTime;
						}
						else if (timeType == 3)
						{
							baseDate = jieriTime;
						}
						string startDay = value.StartDay;
						// When start days are listed, the activity is kept only if
						// Global.CanShowIconByTime accepts at least one of them. Otherwise it is
						// left out of the table entirely.
						if (!string.IsNullOrEmpty(startDay))
						{

							bool hiddenByStartDay = true;
							string[] startDays = startDay.Split(new char[]{','});
							for (int i = 0; i < startDays.Length; i++)
							{
								string startDayText = startDays[i];
								int startDayNumber = Global.SafeConvertToInt32(startDayText);
								if (Global.CanShowIconByTime(startDayNumber, baseDate, value))
								{
									hiddenByStartDay = false;
									break;
								}
							}
							if (hiddenByStartDay)
							{
								continue;
							}
						}
						ListView<ActivityTime> timeList = new ListView<ActivityTime>();
						string[] showTimes = value.ShowTimes.Split(new char[]{'|'});
						for (int j = 0; j < showTimes.Length; j++)
						{
							string[] timeRange = showTimes[j].Split(new char[]{'-'});
							if (timeRange.Length == 2)
							{
								// DateTime.TryParse does not accept 24:00, so an end time of
								// "24:00" becomes "23:59". For example, "20:00-24:00" yields a
								// window from 20:00 to 23:59 of the current day.
								if (StringUtil.trim(timeRange[1]) == "24:00")
								{
									timeRange[1] = "23:59";
								}
								// Each window is placed on correctDateTime's date. Pieces without
								// exactly one "-" or with a time that fails to parse are dropped.
								string startTimeText = correctDateTime.ToString("yyyy-MM-dd ") + StringUtil.trim(timeRange[0]);
								string endTimeText = correctDateTime.ToString("yyyy-MM-dd ") + StringUtil.trim(timeRange[1]);
								DateTime startTime = default(DateTime);
								if (DateTime.TryParse(startTimeText, out startTime))
								{
									DateTime endTime = default(DateTime);
									if (DateTime.TryParse(endTimeText, out endTime))
									{
										ListView<ActivityTime> timeListAlias = timeList;
										ActivityTime activityTime = new ActivityTime();
										activityTime.DateTimeLeft = startTime;
										activityTime.DateTimeRight = endTime;
										timeListAlias.Add(activityTime);
									}
								}
							}
						}
						activityTipConfigItem.TimeList = timeList;
						// Add throws on a duplicate activity ID.
						ConfigSomething.DictAcitvityMinLevle.Add(activityTipConfigItem.ID, activityTipConfigItem);
					}
				}
			}
		}
		/// <summary>
		/// Returns null before LoadActivityTipCfg has built the table, or when the activity was
		/// filtered out on the day the table was built.
		/// </summary>
		public static ActivityTipConfigItem GetActivityOpenTimeData(int id)
		{
			if (ConfigSomething.DictAcitvityMinLevle == null || !ConfigSomething.DictAcitvityMinLevle.ContainsKey(id))
			{
				return null;
			}
			return ConfigSomething.DictAcitvityMinLevle[id];
		}
	}
