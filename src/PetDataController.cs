/*
 * Keeps the client-side state and rules for pets (精灵). Three kinds of data are involved: per-role
 * id lists stored in PlayerPrefs and cached in static lists, the live pet lists in Global.Data
 * (equipPet, JingLingGoodsDataList, allPet, petPackList), and config rows such as PetVO,
 * PetStarVO, PetSealVO, PetAwarkVO and PetGroupPropertyVO. The static caches load lazily on first
 * use and are not keyed by role, so a list built for one role stays in use until ClearOrangePet,
 * ClearTuJian or SetTuJian resets it. Most other methods are stateless queries. They cover red-dot
 * style checks (star-up, level-up, free slots, awakening), stat formulas that feed the UI, and
 * group (羁绊) activation tracking in hasActivePetGroup, which InitActivatePetGroup seeds and
 * ActivatePetGroup updates afterward.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Server.Data;
using AldaRix.GameEngine.Logic;
using AldaRix.Common;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;

// 武林精灵的数据管理类
public class PetDataController {
	/// <summary>
	/// GetEmptyPetBagIndex probes slots 0 to 3 from its own hard-coded list, so changing this value
	/// alone does not change which slots it checks.
	/// </summary>
	public static int MAX_PET_BAG = 4;

	//已经弹出过的精灵信息
	private static List<long> orangePetList = new List<long> ();

	//新获得精灵信息
	private static List<long> newGetDataList = new List<long> ();

	/// <summary>
	/// Null means the common-fragment ids have not been parsed yet. IsCommonSuiPian fills this once
	/// from the system param and keeps it for the rest of the process, even when the param is
	/// empty.
	/// </summary>
	private static List<int> petStarItems = null;
	//已经被激活的精灵组ID
	private static List<int> hasActivePetGroup = new List<int> ();

	/// <summary>
	/// Null means the owned-catalogue (图鉴) ids have not been parsed from roleData. GetPetTuJianIDs
	/// builds the list, and ClearTuJian sets it back to null so the next call parses again.
	/// </summary>
	private static List<int> tuJianList=null;

	//精灵资质的名字
	private static string[] ziZhiSpriteName = new string[] { "JingLing_LevelC", "JingLing_LevelC", "JingLing_LevelC", "JingLing_LevelB", "JingLing_LevelB", "JingLing_LevelA", "JingLing_LevelS" };
	/// <summary>
	/// Same grading as ziZhiSpriteName, indexed by the number of ExcellenceDic entries. Counts 0 to
	/// 2 are C, 3 to 4 are B, 5 is A and 6 is S. Any count of 7 or more falls back to index 0.
	/// </summary>
	private static string[] ziZhiName = new string[] { "C", "C", "C", "B", "B", "A", "S" };

	/// <summary>
	/// Only goods in category 9 with quality 3 or higher are passed on to AddPet. For example, a
	/// category 9 item of quality 2 is ignored, and so is a quality 5 item of any other category.
	/// </summary>
	public static void HandlerPet (GoodsData data, bool showUi = false)
	{
		if (data == null) return;
		GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData (data.GoodsID);
		if (goodsVo == null) return;
		if (goodsVo.Categoriy != 9) return;
		int quality = goodsVo.GoodsQuality;
		if (quality >= 3) AddPet (data, showUi);
	}

	
	//当前精灵是否弹出过详细信息
	private static bool HasShow (long petId)
	{
		// An empty cache triggers a PlayerPrefs load. When the stored string is also empty the
		// cache stays empty, so every call reads PlayerPrefs again until an id is added.
		if (orangePetList.Count <= 0)
			LoadOrangePetList ();
		return orangePetList.Contains (petId);
	}

	
	/// <summary>
	/// Records a pet id the first time it is seen and saves the list at once. The success UI
	/// therefore opens at most once per pet DB id per role, even across sessions, as long as the
	/// prefs entry survives.
	/// </summary>
	private static void AddPet (GoodsData data, bool showUi = false)
	{
		if (data == null)
			return;
		long petId = data.Id;
		if (HasShow (petId))
			return;
		if (!orangePetList.Contains (petId)) {
			orangePetList.Add (petId);
			SaveOrangePetList ();
			if (showUi) PetHeChengSuccessUI.OpenUI (data, null,false);
		}
	}

	/// <summary>
	/// Uses the same category 9 and quality 3 filter as HandlerPet, so only ids that HandlerPet
	/// could have recorded are removed. The removal is saved immediately.
	/// </summary>
	public static void RemoveSpecialPet (GoodsData data)
	{
		if (data == null)
			return;
		GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData (data.GoodsID);
		if (goodsVo == null) return;
		if (goodsVo.Categoriy != 9) return;
		int quality = goodsVo.GoodsQuality;
		if (quality >= 3) {
			// HasShow loads the saved list first, so a removal made before any add in this session
			// still finds the persisted id and rewrites the prefs without it.
			if (!HasShow (data.Id))
				return;
			if (orangePetList.Contains (data.Id)) {
				orangePetList.Remove (data.Id);
				SaveOrangePetList ();
			}
		}
	}

	/// <summary>
	/// Ids are joined with '|' and the trailing separator is cut off, so [101, 202] is stored as
	/// "101|202". LoadOrangePetList splits on the same character.
	/// </summary>
	private static void SaveOrangePetList ()
	{
		if (orangePetList == null || orangePetList.Count <= 0)
			return;
		// The key is the role id followed by a fixed suffix, so each role on the device has its
		// own entry.
		string key = Global.Data.roleData.RoleID + "OrangePet";
		string value = string.Empty;
		foreach (var item in orangePetList) {
			value += item + "|";
		}
		value = value.Substring (0, value.Length - 1);
		PlayerPrefs.SetString (key, value);
	}

	/// <summary>
	/// The early return keeps a loaded cache from being appended to twice. Each '|' segment goes
	/// through long.Parse, which throws on any non-numeric segment, including the empty one
	/// produced by a doubled separator.
	/// </summary>
	private static void LoadOrangePetList ()
	{
		if (orangePetList.Count > 0)
			return;
		string key = Global.Data.roleData.RoleID + "OrangePet";
		string value = PlayerPrefs.GetString (key, string.Empty);
		if (!string.IsNullOrEmpty (value)) {
			string[] arrs = value.Split ('|');
			if (arrs != null && arrs.Length > 0) {
				for (int i = 0; i < arrs.Length; i++) {
					orangePetList.Add (long.Parse (arrs [i]));
				
				}
			}
		}
	}

	/// <summary>
	/// Only the in-memory cache is emptied and the PlayerPrefs entry is left as is. The next
	/// HasShow reloads from the key of whichever role is current, so call this when switching
	/// roles.
	/// </summary>
	public static void ClearOrangePet ()
	{
		if (orangePetList != null)
			orangePetList.Clear ();
	}

	/// <summary>
	/// Returns the live static list, not a copy. Callers that add or remove items change the cache
	/// directly, and those changes are not saved unless SaveNewGetPet runs afterward. The key ends
	/// in "Pet", which is separate from the popup list's key.
	/// </summary>
	public static List<long> GetNewGetPetList ()
	{
		if (newGetDataList.Count > 0)
			return newGetDataList;
		string key = Global.Data.roleData.RoleID + "Pet";
		string value = PlayerPrefs.GetString (key, string.Empty);
		if (!string.IsNullOrEmpty (value)) {
			string[] arrs = value.Split ('|');
			if (arrs != null && arrs.Length > 0) {
				for (int i = 0; i < arrs.Length; i++) {
					newGetDataList.Add (long.Parse (arrs [i]));
				
				}
			}
		}
		return newGetDataList;
	}

	/// <summary>
	/// Values in this list are DB ids, because AutoEquipPet adds petData.Id, so pass a DB id here
	/// despite the parameter name. The list is loaded first so the save that follows writes the
	/// full set minus this id.
	/// </summary>
	public static void RemoveNewPet (long goodsId)
	{
		if (newGetDataList != null && newGetDataList.Count <= 0)
			GetNewGetPetList ();
		if (newGetDataList != null && newGetDataList.Contains (goodsId)) {
			newGetDataList.Remove (goodsId);
			SaveNewGetPet ();
		}

	}
	
	/// <summary>
	/// Saving after Clear writes an empty string, because SaveNewGetPet stores a value even when
	/// the list is empty.
	/// </summary>
	public static void RemoveAllNewPet ()
	{
		if (newGetDataList != null && newGetDataList.Count > 0) {
			newGetDataList.Clear ();
			SaveNewGetPet ();
		}
	}

	/// <summary>
	/// Loading before adding matters: otherwise the save would overwrite every persisted id with
	/// just the new one. Duplicates are not checked, so the same id added twice is stored twice.
	/// </summary>
	public static void AddNewGetPet (long goodsId)
	{
		if (newGetDataList != null) {
			if (newGetDataList.Count <= 0)
				GetNewGetPetList ();
			newGetDataList.Add (goodsId);
			SaveNewGetPet ();
		}
	}

	/// <summary>
	/// Unlike SaveOrangePetList, this writes even when the list is empty and stores "" in that
	/// case. Non-empty lists use the same '|'-joined format as the popup list.
	/// </summary>
	private static void SaveNewGetPet ()
	{
		string key = Global.Data.roleData.RoleID + "Pet";
		string value = string.Empty;
		if (newGetDataList != null && newGetDataList.Count > 0) {
			foreach (var item in newGetDataList) {
				value += item + "|";
			}
			value = value.Substring (0, value.Length - 1);
		}
		PlayerPrefs.SetString (key, value);
	}


	/// <summary>
	/// Only one list is changed: the equipped list is checked first, and the bag list only when the
	/// pet is not equipped. Matching uses List.Contains and List.Remove, so it depends on
	/// GoodsData's equality. Nothing is saved or sent to the server.
	/// </summary>
	public static void RemovePet (GoodsData data)
	{
		//先检查精灵上阵列表中是否能找到此精灵
		if (Global.Data.equipPet != null && Global.Data.equipPet.Contains (data)) {
			Global.Data.equipPet.Remove (data);
		} else if (Global.Data.JingLingGoodsDataList != null && Global.Data.JingLingGoodsDataList.Contains (data)) {
			Global.Data.JingLingGoodsDataList.Remove (data);
		} 
	}

	/// <summary>
	/// Matches on the template GoodsID, not the DB id, so every allPet entry with that template is
	/// replaced by the same data object.
	/// </summary>
	public static void SetPetData (GoodsData data)
	{
		int goodsId = data.GoodsID;
		for (int i = 0; i < Global.Data.allPet.Count; i++) {
			GoodsData tempData = Global.Data.allPet [i];
			if (tempData != null && tempData.GoodsID == goodsId) {
				Global.Data.allPet [i] = data;
			} 
		}
	}

	/// <summary>
	/// Returns the first entry with a matching template id, or null for a null list, an empty list
	/// or no match.
	/// </summary>
	public static GoodsData GetPetDataByListAndID (List<GoodsData> petList, int goodsId)
	{
		if (petList == null || petList.Count <= 0)
			return null;
		for (int i = 0; i < petList.Count; i++) {
			GoodsData tempData = petList [i];
			if (tempData.GoodsID == goodsId) {
				return tempData;
			}
				
		}
		return null;
	}

	/// <summary>
	/// Same as the template lookup above, but compares the unique DB Id.
	/// </summary>
	public static GoodsData GetPetDataByListAndDBID (List<GoodsData> petList, long goodsId)
	{
		if (petList == null || petList.Count <= 0)
			return null;
		for (int i = 0; i < petList.Count; i++) {
			GoodsData tempData = petList [i];
			if (tempData.Id == goodsId) {
				return tempData;
			}

		}
		return null;
	}

	/// <summary>
	/// True when any pet in the list has this template id. The property code uses it to test
	/// whether a partner pet is owned, and whether a template is equipped.
	/// </summary>
	public static bool IsAvivate (List<GoodsData> petList, int goodsId)
	{
		if (petList == null || petList.Count <= 0)
			return false;
		for (int i = 0; i < petList.Count; i++) {
			GoodsData tempData = petList [i];
			if (tempData.GoodsID == goodsId) {
				return true;
			}

		}
		return false;
	}

	/// <summary>
	/// This overload matches the long DB id, while the int overload below matches the template id.
	/// An int argument binds to the template-id version, so cast to long when passing a DB id.
	/// </summary>
	public static GoodsData IsEquipPet (long dbId)
	{
		List<GoodsData> equipPet = Global.Data.equipPet;
		if (equipPet == null || equipPet.Count <= 0)
			return null;
		for (int i = 0; i < equipPet.Count; i++) {
			GoodsData data = equipPet [i];
			if (data.Id == dbId)
				return data;
		}
		return null;
	}

	/// <summary>
	/// Template-id version. Returns the first equipped pet with this GoodsID.
	/// </summary>
	public static GoodsData IsEquipPet (int goodsId)
	{
		List<GoodsData> equipPet = Global.Data.equipPet;
		if (equipPet == null || equipPet.Count <= 0)
			return null;
		for (int i = 0; i < equipPet.Count; i++) {
			GoodsData data = equipPet [i];
			if (data.GoodsID == goodsId)
				return data;
		}
		return null;
	}

	//获取当前上阵精灵
	public static GoodsData GetEquipZhanPet ()
	{
		// BagIndex 0 is the main (出战) slot; the other slots hold 助战 pets. Returns the first
		// equipped pet found at index 0, or null if slot 0 is empty.
		List<GoodsData> equipPet = Global.Data.equipPet;
		if (equipPet == null || equipPet.Count <= 0)
			return null;
		for (int i = 0; i < equipPet.Count; i++) {
			GoodsData data = equipPet [i];
			if (data.BagIndex == 0)
				return data;
		}
		return null;
	}

	/// <summary>
	/// True only when this DB id is equipped and sits in slot 0. The property calculators use this
	/// check to decide whether active group bonuses apply.
	/// </summary>
	public static bool IsZhuZhanPet (long id)
	{
		if (Global.Data.equipPet == null || Global.Data.equipPet.Count <= 0)
			return false;
		for (int i = 0; i < Global.Data.equipPet.Count; i++) {
			GoodsData data = Global.Data.equipPet [i];
			if (data.Id == id && data.BagIndex == 0)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Scans the role's general goods list, not the pet lists, and stops at the first item whose
	/// config category is 9.
	/// </summary>
	public static bool BagHasPet ()
	{
		bool has = false;
		if (Global.Data.roleData.GoodsDataList != null && Global.Data.roleData.GoodsDataList.Count > 0) {
			foreach (var item in Global.Data.roleData.GoodsDataList) {
				GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData (item.GoodsID);
				if (goodVO != null && goodVO.Categoriy == 9) {
					has = true;
					break;
					
				}
			}
		}
		return has;
	}

	//可升星
	public static bool CanStarUp (GoodsData data)
	{
		// A pet already at PetStarVO.MaxStarLevel cannot star up. Otherwise the current star row's
		// starCostDir maps item id to required count, and the pet qualifies only when every entry
		// is covered. For example, with costs {5001:10, 5002:3} and owned counts 12 and 2, only
		// one entry is met, so the result is false.
		if (data == null || data.AppendPropLev >= PetStarVO.MaxStarLevel)
			return false;
		PetStarVO starVo = PetStarVO.GetVOBylevelAndId (data.GoodsID, data.AppendPropLev);
		if (starVo != null) {
			string[] arrs = starVo.StarCost.Split (',');
			Dictionary<int,int> costDir = starVo.starCostDir;
			if (costDir != null && costDir.Count > 0) {
				int curCount = 0;
				int cnt = 0;
				foreach (var item in costDir) {
					curCount = GoodsManager.GetTotalGoodsCountByID (item.Key);
					if (curCount >= item.Value) {
						cnt++;
					}
				}
				if (cnt >= costDir.Count) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first cost item, in dictionary enumeration order, whose owned count is below the
	/// requirement. This lets the UI point at a missing material. Returns -1 when nothing is short
	/// or no star row exists.
	/// </summary>
	public static int StarUpNeedGoodsId (GoodsData data)
	{
		if (data == null)
			return -1;
		PetStarVO starVo = PetStarVO.GetVOBylevelAndId (data.GoodsID, data.AppendPropLev);
		if (starVo != null) {
			string[] arrs = starVo.StarCost.Split (',');
			Dictionary<int,int> costDir = starVo.starCostDir;
			if (costDir != null && costDir.Count > 0) {
				int curCount = 0;
				foreach (var item in costDir) {
					curCount = GoodsManager.GetTotalGoodsCountByID (item.Key);
					if (curCount < item.Value) {
						return item.Key;
					}
				}
			}
		}
		return -1;
	}

	//可升星
	public static bool CanStarUp ()
	{
		// Checks all equipped and bag pets together. A pet counts only if both its current and
		// next star rows exist, so pets whose next row is missing are skipped. Costs are read from
		// the current row, matching CanStarUp(GoodsData). Returns true at the first qualifying
		// pet.
		List<GoodsData> tempPetData = new List<GoodsData> ();
		if (Global.Data.equipPet != null) {
			tempPetData.AddRange (Global.Data.equipPet);
		} 
		if (Global.Data.JingLingGoodsDataList != null) {
			tempPetData.AddRange (Global.Data.JingLingGoodsDataList);
		}
		if (tempPetData == null || tempPetData.Count <= 0)
			return false;
		foreach (var item in tempPetData) {
			PetStarVO old = PetStarVO.GetVOBylevelAndId (item.GoodsID, item.AppendPropLev);
			PetStarVO starVo = PetStarVO.GetVOBylevelAndId (item.GoodsID, item.AppendPropLev + 1);
			if (starVo != null && old != null) {
		
				Dictionary<int,int> costDir = old.starCostDir;
				if (costDir != null && costDir.Count > 0) {
					int curCount = 0;
					int cnt = 0;
					foreach (var u in costDir) {
						curCount = GoodsManager.GetTotalGoodsCountByID (u.Key);
						//碎片足够
						if (curCount >= u.Value) {
							cnt++;
						}
					}
					if (cnt >= costDir.Count) {
						return true;
					}
				} 
			}
		}
		
		return false;
	}

	public static bool ShowPetCaoWei ()
	{
		// Each ZhuZhanKaiQi entry unlocks one slot. A positive entry is a role-level threshold;
		// zero or negative is a VIP threshold read by absolute value. For example, [1, 30, -5]
		// with role level 35 and VIP 3 unlocks 2 slots. An entry of 0 always counts, since any VIP
		// level is at least 0.
		int[] vipArr = ConfigSystemParam.GetSystemParamIntArrayByName ("ZhuZhanKaiQi", ',');
		int canEquipCnt = 0;
		if (vipArr != null && vipArr.Length > 0) {
			for (int i = 0; i < vipArr.Length; i++) {
				if (vipArr [i] > 0) {
					if (Global.Data.roleData.Level >= vipArr [i]) {
						canEquipCnt++;
					}
				}
				else {
					int vip = Mathf.Abs (vipArr [i]);
					if (Global.Data.roleData.VIPLevel >= vip) {
						canEquipCnt++;
					}
				}
			}
		}
		int hasEquipCnt = 0;
		if (Global.Data.equipPet == null) {
			hasEquipCnt = 0;	
		}
		else {
			hasEquipCnt = Global.Data.equipPet.Count;	
		}
		
		int petBagCnt = 0;
		if (Global.Data.JingLingGoodsDataList == null) {
			petBagCnt = 0;
		}
		else {
			petBagCnt = Global.Data.JingLingGoodsDataList.Count;	
		}
		//先去正出战的包里寻找类型相同的 携带精灵
		if (petBagCnt > 0 && hasEquipCnt > 0 && Global.Data.JingLingGoodsDataList != null && Global.Data.equipPet != null) {
			// Each bag pet whose template already appears among equipped pets is taken off the
			// count, so petBagCnt ends as the number of bag pets that could fill a new slot. For
			// example, 3 bag pets, one sharing a template with an equipped pet, leaves 2.
			for (int i = 0; i < Global.Data.JingLingGoodsDataList.Count; i++) {
				List<GoodsData> tempData = Global.Data.equipPet.FindAll ((x) => {
					return x.GoodsID == Global.Data.JingLingGoodsDataList [i].GoodsID;
				});
				if (tempData != null && tempData.Count > 0) {
					petBagCnt--;
				}
				
			}
		}
		
		// True when unlocked slots exceed equipped pets and at least one eligible bag pet remains.
		// For example, 3 unlocked, 2 equipped and 1 eligible gives true.
		if (canEquipCnt > 0 && canEquipCnt > hasEquipCnt && (canEquipCnt - hasEquipCnt) > 0 && petBagCnt > 0) {
			return true;
		} 
		
		return false;
	}

	public static bool CanHeCheng ()
	{ 
		return false;
	}

	//能够升级
	public static bool CanLevelUp ()
	{
		// Every equipped and bag pet is checked against its next-level row. A pet qualifies when
		// all LevelUpCost materials, Money1 and FairyLingJingMoney are sufficient, its level is at
		// most the configured max, and it is below the role level. For example, a pet at level 40
		// with role level 40 is blocked. Returns true at the first qualifying pet.
		List<GoodsData> tempPetData = new List<GoodsData> ();
		if (Global.Data.equipPet != null) {
			tempPetData.AddRange (Global.Data.equipPet);
		} 
		if (Global.Data.JingLingGoodsDataList != null) {
			tempPetData.AddRange (Global.Data.JingLingGoodsDataList);
		}
		if (tempPetData == null || tempPetData.Count <= 0)
			return false;
		foreach (var item in tempPetData) {
			PetLevelUpVO vo = PetLevelUpVO.GetLevelUpInfoByLevel (item.Forge_level + 1, item.GoodsID);
			if (vo != null) {
				int needJinbi = vo.CostJinBi;
				int lingjing = vo.LevelLingJingCost;
				bool enough = true;
				if (!string.IsNullOrEmpty (vo.LevelUpCost)) {
					Dictionary<int,int> dict = UIHelper.GetSplitDic (vo.LevelUpCost);
					if (dict != null && dict.Count > 0) {
						foreach (var goodsId in dict) {
							int id = goodsId.Key;
							int needCnt = goodsId.Value;
							int totalCnt = GoodsManager.GetTotalGoodsCountByID (id);
							if (totalCnt < needCnt) {
								enough = false;
							}
						}
					}
				}
				if (enough && Global.Data.roleData != null && Global.Data.roleData.Money1 >= needJinbi && item.Forge_level <= PetLevelUpVO.GetMaxLevel (item.GoodsID) && item.Forge_level < Global.Data.roleData.Level && Global.Data.roleData.FairyLingJingMoney >= lingjing) {
					return true;
				}
			}
		}
		
		return false;
	}

	public static bool CanLevelUp (GoodsData data)
	{
		if (data == null)
			return false;
		// Same rules as the list version, for one pet, but it returns false as soon as one
		// material is short. With no next-level row the result is false.
		PetLevelUpVO vo = PetLevelUpVO.GetLevelUpInfoByLevel (data.Forge_level + 1, data.GoodsID);
		PetTuPoVO tuVo=PetTuPoVO.GetVOByTuPoLevelAndPinzhi(data.Lucky,Super.GetGoodsQuality(data.GoodsID));
		int needJinbi = 0;
		int lingjing = 0;
		if (vo != null) {
			needJinbi = vo.CostJinBi;
			lingjing = vo.LevelLingJingCost;
			if (!string.IsNullOrEmpty (vo.LevelUpCost)) {
				Dictionary<int,int> dict = UIHelper.GetSplitDic (vo.LevelUpCost);
				if (dict != null && dict.Count > 0) {
					foreach (var goodsId in dict) {
						int id = goodsId.Key;
						int needCnt = goodsId.Value;
						int totalCnt = GoodsManager.GetTotalGoodsCountByID (id);
						if (totalCnt < needCnt) {
							return false;
						}
					}
				}
			}
			if (Global.Data != null && Global.Data.roleData != null && Global.Data.roleData.Money1 >= needJinbi && data.Forge_level <= PetLevelUpVO.GetMaxLevel (data.GoodsID) && data.Forge_level < Global.Data.roleData.Level && Global.Data.roleData.FairyLingJingMoney >= lingjing) {
				return true;
			}
			return false;
	
		}
		return false;
	}



	//计算精灵的战力
	public static int CalcuatePetZhanLi (int goodsId)
	{
		// Uses the owned pet when the template is in allPet. Otherwise it builds a temporary
		// GoodsData from PetVO's base level and base breakthrough level (stored in Lucky), so
		// power can be previewed for unowned pets. CombatforceCtr computes the power, and the cast
		// truncates the fraction, so 1234.9 becomes 1234.
		GoodsData petData=GetPetDataByListAndID(Global.Data.allPet,goodsId);
		double preZhanli = 0;
		PetStarVO starBasicVo = null;
		PetVO basicVo = null;
		PetTuPoVO tuvo=null;
		Dictionary<int,float> skillAdd=null;
		if (petData == null) {
			basicVo=PetVO.GetVOByID(goodsId);
			if(basicVo!=null)
			{
			starBasicVo = PetStarVO.GetVOBylevelAndId (goodsId, basicVo.BasicStar);
			tuvo=PetTuPoVO.GetVOByTuPoLevelAndPinzhi(basicVo.BasicTuPoLevel,Super.GetGoodsQuality(goodsId));
			skillAdd=GetPetSkillPropertyByPetID (goodsId, basicVo.BasicStar);
				petData=new GoodsData();
				petData.GoodsID=goodsId;
				petData.RongLianLevel=0;
				petData.Lucky=basicVo.BasicTuPoLevel;
				petData.Forge_level=basicVo.BasicLevel;
			}
		} else {
			starBasicVo = PetStarVO.GetVOBylevelAndId (petData.GoodsID, petData.AppendPropLev);
			basicVo = PetVO.GetVOByID (petData.GoodsID);
			tuvo=PetTuPoVO.GetVOByTuPoLevelAndPinzhi(petData.Lucky,Super.GetGoodsQuality(petData.GoodsID));
			skillAdd=GetPetSkillPropertyByPetID (petData.GoodsID, petData.AppendPropLev);
		
		}
		preZhanli=CombatforceCtr.GetPetCombatForce(petData);

		return (int)preZhanli;
	}

	public static int CalcuatePetZhanLi (GoodsData data)
	{
		// Same combat-power call as the template-id overload, for data the caller already holds;
		// the cast truncates toward zero.
		double preZhanli = 0;
	
		preZhanli=CombatforceCtr.GetPetCombatForce(data);

		return (int) preZhanli;
	}

	/// <summary>
	/// Older integer stat formula, used as a display value. It takes GoodVO.EquipProps[type], adds
	/// RongLianValue for types 7 to 10, adds BasicAptitude times the star row's AptitudeUp times
	/// Forge_level, adds group bonuses, then truncates. For example, base 100, aptitude 2,
	/// AptitudeUp 1.5, level 10 and no bonus gives 130. type indexes EquipProps directly, so it
	/// must be a valid index.
	/// </summary>
	public static int CalcuateCurrentProperty (GoodsData data, PetStarVO petStar, PetVO petVo,PetTuPoVO tuVo,Dictionary<int,float>skillAddproperty, int type, int parentType = -1, bool left = true)
	{
		int basicTuPo = 0;
		GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData (data.GoodsID);
		double basicPrd = goodsVo.EquipProps [type];
		if (tuVo != null && type >=0) {
			switch (type) {
			case 7:
				{
					basicTuPo = tuVo.minAttack;
				}
				break;
			case 8:
				{
					basicTuPo = tuVo.maxAttack;
				}
				break;
			case 9:
				{
					basicTuPo = tuVo.minMAttack;
				}
				break;
			case 10:
				{
					basicTuPo = tuVo.maxMAttack;
				}
				break;
			case 3:
				{
					basicTuPo = tuVo.minDefense;
				}
				break;
			case 4:
				{
					basicTuPo = tuVo.maxDefense;
				}
				break;
			case 5:
				{
					basicTuPo = tuVo.minMDefense;
				}
				break;
			case 6:
				{
					basicTuPo = tuVo.maxMDefense;
				}
				break;
			case 13:
				{
					basicTuPo = tuVo.maxLife;
				}
				break;
			default:
				break;
			}
		}
		
		
		
		double percentAdd = 0;
		// Group bonuses count only for the pet in slot 0. Each active group's Property2 holds
		// '|'-separated "field,a-b" entries. With parentType set, its field name is matched and
		// left chooses a or b; otherwise type's field name is matched and a is used. For example,
		// "Attack,5-8" with left false adds 8.
		if (IsZhuZhanPet (data.Id)) {
			//精灵组合成
			ListView<PetGroupPropertyVO> jibanLst = PetGroupPropertyVO.GetJiHuo ();
			if (jibanLst.Count > 0) {
				foreach (var item in jibanLst) {
					string[] strs = item.Property2.Split ('|');
					foreach (var str in strs) {
						string[] cur = str.Split (',');
						string stf = string.Empty;
						if (parentType >= 0){
							stf = RoleTipVO.GetZiDuanById (parentType);
							if (!string.IsNullOrEmpty (stf)) {
								if (stf.Equals (cur[0])) {
									if (left) {
										percentAdd += double.Parse (cur[1].ToString ().Split ('-')[0]);
									}
									else {
										percentAdd += double.Parse (cur[1].ToString ().Split ('-')[1]);
									}
								}
							}
						}
						else {
							stf = RoleTipVO.GetZiDuanById (type);
							if (!string.IsNullOrEmpty (stf)) {
								if (stf.Equals (cur[0])) {
									percentAdd += double.Parse (cur[1].ToString ().Split ('-')[0]);
								}
							}
						}
					}
				}
			}
		}
		
		//精灵伙伴
		{
			float hhAdd = 0;
			string partnerStr = petVo.PartnerProperty;
			if (!string.IsNullOrEmpty (partnerStr)) {
				string[] arrs = partnerStr.Split ('|');
				foreach (var item in arrs) {
					string[] args = item.Split (',');
					int id = int.Parse (args [0]);
					string zisuan = args [1];
					float value = float.Parse (args [2]);
					bool avi = IsAvivate (Global.Data.allPet, id);
					string b = RoleTipVO.GetZiDuanById (type);
					if (!string.IsNullOrEmpty (b)) {
						if (avi && b.Equals (zisuan)) {
							hhAdd += value;
						}
					}
				}
				
			}
			
			//技能
			float skillPropertyValue = 0;
			if (type > 0 && skillAddproperty.Count>0 && skillAddproperty.ContainsKey (type)) {
				skillPropertyValue = skillAddproperty [type];
			}
			

			// Only types 7 to 10 receive the fusion (RongLian) value. The other stat types keep
			// the plain config base.
			if (type >= 7 && type <= 10) {
				basicPrd += data.RongLianValue;	
			}

			// When petStar is null the aptitude term becomes 0, and the result is the base plus
			// any group bonus.
			return (int)(basicPrd + petVo.BasicAptitude * (petStar == null ? 0 : petStar.AptitudeUp) * data.Forge_level + percentAdd);
		} 
	}

	/// <summary>
	/// Same formula as CalcuateCurrentProperty, but the aptitude factor comes from the star row one
	/// below petStar. petStar must not be null because its StarLevel is read.
	/// </summary>
	public static int CalcuatePreProperty (GoodsData data, PetStarVO petStar, PetVO petVo,PetTuPoVO tuVo, Dictionary<int,float>skillAddproperty, int type, int parentType = -1, bool left = true)
	{
		int basicTuPo = 0;
		GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData (data.GoodsID);
		double basicPrd = goodsVo.EquipProps [type];
		if (tuVo != null && type >=0) {
			switch (type) {
			case 7:
				{
					basicTuPo = tuVo.minAttack;
				}
				break;
			case 8:
				{
					basicTuPo = tuVo.maxAttack;
				}
				break;
			case 9:
				{
					basicTuPo = tuVo.minMAttack;
				}
				break;
			case 10:
				{
					basicTuPo = tuVo.maxMAttack;
				}
				break;
			case 3:
				{
					basicTuPo = tuVo.minDefense;
				}
				break;
			case 4:
				{
					basicTuPo = tuVo.maxDefense;
				}
				break;
			case 5:
				{
					basicTuPo = tuVo.minMDefense;
				}
				break;
			case 6:
				{
					basicTuPo = tuVo.maxMDefense;
				}
				break;
			case 13:
				{
					basicTuPo = tuVo.maxLife;
				}
				break;
			default:
				break;
			}
		}
		
		
		
		double percentAdd = 0;
		if (IsZhuZhanPet (data.Id)) {
			//精灵组合成
			ListView<PetGroupPropertyVO> jibanLst = PetGroupPropertyVO.GetJiHuo ();
			if (jibanLst.Count > 0) {
				foreach (var item in jibanLst) {
					string[] strs = item.Property2.Split ('|');
					foreach (var str in strs) {
						string[] cur = str.Split (',');
						if (parentType >= 0) {
							string stf = RoleTipVO.GetZiDuanById (parentType);
							if (!string.IsNullOrEmpty (stf)) {
								if (stf.Equals (cur[0])) {
									if (left) {
										percentAdd += double.Parse (cur[1].ToString ().Split ('-')[0]);
									}
									else {
										percentAdd += double.Parse (cur[1].ToString ().Split ('-')[1]);
									}
								}
							}
						}
						else {
							string stf = RoleTipVO.GetZiDuanById (type);
							if (!string.IsNullOrEmpty (stf)) {
								if (stf.Equals (cur[0])) {
									percentAdd += double.Parse (cur[1].ToString ().Split ('-')[0]);
								}
							}
						}
					}
				}
			}
		}
		
		//精灵伙伴
		{
			float hhAdd = 0;
			string partnerStr = petVo.PartnerProperty;
			if (!string.IsNullOrEmpty (partnerStr)) {
				string[] arrs = partnerStr.Split ('|');
				foreach (var item in arrs) {
					string[] args = item.Split (',');
					int id = int.Parse (args [0]);
					string zisuan = args [1];
					float value = float.Parse (args [2]);
					bool avi = IsAvivate (Global.Data.allPet, id);
					string b = RoleTipVO.GetZiDuanById (type);
					if (!string.IsNullOrEmpty (b)) {
						if (avi && b.Equals (zisuan)) {
							hhAdd += value;
						}
					}
				}
				
			}
			
			//技能
			float skillPropertyValue = 0;
			if (type > 0 && skillAddproperty.Count>0 && skillAddproperty.ContainsKey (type)) {
				skillPropertyValue = skillAddproperty [type];
			}
			
			
			
			if (type >= 7 && type <= 10) {
				basicPrd += data.RongLianValue;	
			}
			
			// At the lowest star the StarLevel - 1 row may not exist. The lookup then gives null
			// and the aptitude term drops to 0.
			PetStarVO tempVo=PetStarVO.GetPetVOByLevelAndId(data.GoodsID,petStar.StarLevel-1);
			return (int)(basicPrd + petVo.BasicAptitude * (tempVo == null ? 0 : tempVo.AptitudeUp) * data.Forge_level + percentAdd);
		} 
	}

	/// <summary>
	/// Preview of the integer stat after the next step. When isLevelUp is false, the next star row
	/// is used at the same level. When it is true, the current row is used and the level goes up by
	/// one. For example, level 10 with isLevelUp true multiplies the aptitude term by 11.
	/// </summary>
	public static int CalcuateNextProperty (GoodsData data, PetStarVO petStar, PetVO petVo,PetTuPoVO tuVo, Dictionary<int,float>skillAddproperty, int type, int parentType = -1, bool left = true, bool isLevelUp = false)
	{
		int basicTuPo = 0;
		GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData (data.GoodsID);
		double basicPrd = goodsVo.EquipProps [type];
		if (tuVo != null && type >=0) {
			switch (type) {
			case 7:
				{
					basicTuPo = tuVo.minAttack;
				}
				break;
			case 8:
				{
					basicTuPo = tuVo.maxAttack;
				}
				break;
			case 9:
				{
					basicTuPo = tuVo.minMAttack;
				}
				break;
			case 10:
				{
					basicTuPo = tuVo.maxMAttack;
				}
				break;
			case 3:
				{
					basicTuPo = tuVo.minDefense;
				}
				break;
			case 4:
				{
					basicTuPo = tuVo.maxDefense;
				}
				break;
			case 5:
				{
					basicTuPo = tuVo.minMDefense;
				}
				break;
			case 6:
				{
					basicTuPo = tuVo.maxMDefense;
				}
				break;
			case 13:
				{
					basicTuPo = tuVo.maxLife;
				}
				break;
			default:
				break;
			}
		}
		
		
		
		double percentAdd = 0;
		if (IsZhuZhanPet (data.Id)) {
			//精灵组合成
			ListView<PetGroupPropertyVO> jibanLst = PetGroupPropertyVO.GetJiHuo ();
			if (jibanLst.Count > 0) {
				foreach (var item in jibanLst) {
					string[] strs = item.Property2.Split ('|');
					foreach (var str in strs) {
						string[] cur = str.Split (',');
						if (parentType >= 0) {
							string stf = RoleTipVO.GetZiDuanById (parentType);
							if (!string.IsNullOrEmpty (stf)) {
								if (stf.Equals (cur[0])) {
									if (left) {
										percentAdd += double.Parse (cur[1].ToString ().Split ('-')[0]);
									}
									else {
										percentAdd += double.Parse (cur[1].ToString ().Split ('-')[1]);
									}
								}
							}
						}
						else {
							string stf = RoleTipVO.GetZiDuanById (type);
							if (!string.IsNullOrEmpty (stf)) {
								if (stf.Equals (cur[0])) {
									percentAdd += double.Parse (cur[1].ToString ().Split ('-')[0]);
								}
							}
						}
					}
				}
			}
		}
		
		//精灵伙伴
		{
			float hhAdd = 0;
			string partnerStr = petVo.PartnerProperty;
			if (!string.IsNullOrEmpty (partnerStr)) {
				string[] arrs = partnerStr.Split ('|');
				foreach (var item in arrs) {
					string[] args = item.Split (',');
					int id = int.Parse (args [0]);
					string zisuan = args [1];
					float value = float.Parse (args [2]);
					bool avi = IsAvivate (Global.Data.allPet, id);
					string b = RoleTipVO.GetZiDuanById (type);
					if (!string.IsNullOrEmpty (b)) {
						if (avi && b.Equals (zisuan)) {
							hhAdd += value;
						}
					}
				}
				
			}
			
			//技能
			float skillPropertyValue = 0;
			if (type > 0 && skillAddproperty.Count>0 && skillAddproperty.ContainsKey (type)) {
				skillPropertyValue = skillAddproperty [type];
			}
			
			if (type >= 7 && type <= 10) {
				basicPrd += data.RongLianValue;	
			}

			PetStarVO tempVo=null;

			int level=data.Forge_level;

			// When isLevelUp is false, petStar must be non-null because its StarLevel is read to
			// find the next row.
			if (!isLevelUp) {
				tempVo=PetStarVO.GetPetVOByLevelAndId(data.GoodsID,petStar.StarLevel+1);
			} else {
				tempVo=petStar;
				level++;
			}

			return (int)(basicPrd + petVo.BasicAptitude * (tempVo == null? 0: tempVo.AptitudeUp) * level  + percentAdd);
		} 
	}
	//计算精灵天赋加成
	public static Dictionary<int,float> GetPetSkillPropertyByPetID (int petId, int AppendPropLev)
	{
		// Builds a property-type to bonus map from the talent magics of the given star row. An
		// empty string or "-1" in ActivateMagics means none, and an empty map is returned.
		Dictionary<int,float> dir = new Dictionary<int, float> ();
		PetStarVO starVo = PetStarVO.GetVOBylevelAndId (petId, AppendPropLev);
		if(starVo!=null)
		{
		string allStr = starVo.ActivateMagics;
		if(string.Equals("-1", allStr) ||string.IsNullOrEmpty(allStr))
			{
				return dir;
			}
		// Each '|' entry is "stateType,magicId". Only state types 3 and 4 contribute. The magic's
		// script text between the first '(' and the first ')' must start with "propType,value".
		// For example, two entries whose scripts hold "(7,12.5)" produce {7: 25}.
		string[] allSkill = allStr.Split ('|');
		if (allSkill.Length > 0) {
			for (int i = 0; i < allSkill.Length; i++) {			
				int diIndex= int.Parse (allSkill [i].Split (',') [1]);
				MagicInfoVO diVo=ConfigVO<MagicInfoVO>.Instance.GetData()[diIndex];
				if (diVo == null)
					continue;
				int stateType = int.Parse (allSkill [i].Split (',') [0]);
				if (diVo != null) {
					if (stateType == 3  || stateType == 4) {
						string content = diVo.MagicScripts;
						if (!string.IsNullOrEmpty (content)) {
							int lefIndex = content.IndexOf ('(');
							int rigIndex = content.IndexOf (')');
							if (lefIndex >= 0 && rigIndex >= 0 && rigIndex > lefIndex) {
								string arrsStr = content.Substring (lefIndex + 1, rigIndex - lefIndex - 1);
								if (!string.IsNullOrEmpty (arrsStr)) {
									string[] arrs = arrsStr.Split (',');
									if (arrs != null && arrs.Length > 0)
									{
										int proType = int.Parse (arrs [0]);
										float value = float.Parse (arrs [1]);
										float previous = 0;
										// Bonuses for the same property type from several magics
										// are summed rather than replaced.
										if (dir.ContainsKey (proType)) {
											previous = dir [proType];
											dir [proType] = previous + value;
										} else {
											dir.Add (proType, value);
										}
								  }
								}
							}
						}
					}
				}
			}
		}
	}
		return dir;
	}
	
	public static Dictionary<string,string> CalcuatePlayerPropertyHasColor (GoodsData data, ref Dictionary<string,string> colorStrDir, int count = 2)
	{
		// Both outputs are null when there is no pet or no excellence data, so callers must
		// null-check the returned map and colorStrDir.
		if (data == null || data.ExcellenceDic == null)
		{
			colorStrDir = null;
			return null;
		}
		
		Dictionary<string,string> dir = new Dictionary<string, string> ();
		// Each excellence entry maps through its store key to a RoleTipVO. Type 1 stats are shown
		// as whole numbers; all others are multiplied by 100 and shown as a percent with count
		// decimals, so 0.125 becomes 12.5 before formatting. Text is wrapped in the pet's colour
		// prefix and NGUI's "[-]" end tag. The first entry for a field wins, and colorStrDir must
		// be non-null here.
		foreach (var item in data.ExcellenceDic) {
			RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData (GoodsManager.GetIDByStoreKey (item.Key));
			if (vo != null) {
				string zuoyueColor = GoodsManager.GetPetZhuoYueColor (vo.ID,data.Jewellist);
				if (!dir.ContainsKey (vo.ZiDuan)) {
					if (vo.Type == 1)
						dir.Add (vo.ZiDuan, zuoyueColor + (int)(item.Value) + "[-]");
					else
						dir.Add (vo.ZiDuan, zuoyueColor + Global.CalcuateFloat ((float)(item.Value * 100), count) + "%[-]");
					if (!colorStrDir.ContainsKey (vo.ZiDuan)) {
						colorStrDir.Add (vo.ZiDuan, zuoyueColor);
					}
				}
			}
		}
		
		return dir;
	}


	/// <summary>
	/// For each talent (genius) field, computes the value after one level-up through
	/// CalcuateNextPropertyNew with isLevelUp true. Nothing is added when the pet has no current
	/// star row.
	/// </summary>
	public static Dictionary<string, float> CalcuatePlayerNextLevelProperty (GoodsData data)
	{
		if (data == null)
			return null;
		
		Dictionary<string, float> dir = new Dictionary<string, float> ();
		PetVO basicVo = ConfigVO<PetVO>.Instance.GetData (data.GoodsID);
		PetStarVO starBasicVo = null;
		if (data != null) {
			starBasicVo = PetStarVO.GetPetVOByLevelAndId(data.GoodsID, data.AppendPropLev);
		} 
		
		if (basicVo.GeniusPropertyDir != null && basicVo.GeniusPropertyDir.Count > 0) {
			foreach (var item in basicVo.GeniusPropertyDir) {
				string zuidaun = item.Key;
				float percent = item.Value;
				if (basicVo.BasicGeniusAptitudeUpDir != null && data != null && starBasicVo != null) {
					// The field name is turned into an ExtProp value with Enum.Parse, which throws
					// if the config field name is not an ExtProp member.
					float per = CalcuateNextPropertyNew (data, starBasicVo, basicVo, null, null, (int)(ExtProp)System.Enum.Parse (typeof(ExtProp), zuidaun), -1, true, true);
				
			
					if (!dir.ContainsKey (zuidaun)) {
						dir.Add (zuidaun, per);
					}
				}
			}
		}
		return dir;
	}

	public static bool IsChengPinPet (int goodsId)
	{
		// A template is a finished pet when it has a PetVO row, regardless of its goods category.
		PetVO vo = ConfigVO<PetVO>.Instance.GetData (goodsId);
		return vo != null;
	}

	public static bool IsPetSuiPian (int goodsId)
	{
		GoodVO vo = ConfigVO<GoodVO>.Instance.GetData (goodsId);
		if (vo != null) {
			// Category 33 marks pet-specific fragments. Common fragments are recognised separately
			// by IsCommonSuiPian.
			return vo.Categoriy == 33;
		}
		return false;
	}

	public static bool IsCommonSuiPian (int goodsId)
	{
		// The comma-separated id list is parsed only on the first call. Later changes to the
		// system param are not seen until petStarItems is reset, and a non-numeric id makes
		// int.Parse throw.
		if (petStarItems == null) {
			petStarItems = new List<int> ();
			string commonSuiPian = ConfigSystemParam.GetSystemParamByName ("JingLingTongYongSuiPian");
			if (!string.IsNullOrEmpty (commonSuiPian)) {
				string[] arrs = commonSuiPian.Split (',');
				if (arrs != null && arrs.Length > 0) {
					for (int i = 0; i < arrs.Length; i++) {
						int id = int.Parse (arrs [i]);
						if (!petStarItems.Contains (id)) {
							petStarItems.Add (id);
						}
					}
				}
			}
		}

		return petStarItems != null && petStarItems.Contains (goodsId);
	}

	/// <summary>
	/// curCout and curNormalCount are the owned count of the first cost item of the next star
	/// (or of the base star when the companion is not owned); totalCout is the count that star asks.
	/// </summary>
	public static void GetPetSuiPian (int goodsId, out int curCout, out int curNormalCount, out int totalCout)
	{
		// A zero or negative id returns all three counts as 0 without any config lookup.
		if (goodsId <= 0) {
			curCout = 0;
			totalCout = 0;
			curNormalCount = 0;
			return;
		}
		GoodVO vo = ConfigVO<GoodVO>.Instance.GetData (goodsId);
		PetVO petVo = ConfigVO<PetVO>.Instance.GetData (goodsId);
		PetStarVO starVo = null;
		GoodsData data = GetPetDataByListAndID (Global.Data.allPet, goodsId);
		if (data != null) {
			// An owned pet looks at the next star's cost. An unowned pet looks at its base star,
			// which is the cost of obtaining it from fragments.
			starVo = PetStarVO.GetPetVOByLevelAndId (goodsId, data.AppendPropLev + 1);
		} else {
			starVo = PetStarVO.GetPetVOByLevelAndId (goodsId, petVo.BasicStar);
		}
		string[] needItemInfos = null;
		if (starVo != null) {
			needItemInfos = starVo.StarCost.Split (',');
		}
		List<GoodsData> curList = null;
		if (needItemInfos != null && needItemInfos.Length > 0) {
			// StarCost begins "itemId,count". Only the first pair is used, and the owned amount is
			// the sum of GCount over every stack of that item.
			curList = GoodsManager.GetGoodsDataListByID (int.Parse (needItemInfos [0]));
		}
		int curPetSuipian = 0;
		//拥有的碎片
		if (curList != null && curList.Count > 0) {
			foreach (var item in curList) {
				curPetSuipian += item.GCount;
			}	
		}
		int total = curPetSuipian;
		
		curNormalCount = curPetSuipian;
		curCout = total;
		// For example, a StarCost of "6001,30" with stacks of 12 and 5 gives curCout 17,
		// curNormalCount 17 and totalCout 30. With no star row, both owned counts are 0 and
		// totalCout is 0.
		totalCout = needItemInfos != null && needItemInfos.Length > 1 ? int.Parse (needItemInfos [1]) : 0;
		
		
	}

	//@param1 精灵Id 
	//当前精灵属性加成
	public static Dictionary<string,float> PlayerPropertyCurAdd (int goodsId)
	{
		// For each talent field, the value is the pet's per-field aptitude (0 if absent) times the
		// current star row's GeniusAptitudeUpDir. The map stays empty when the pet is not owned or
		// the row is missing.
		Dictionary<string, float> dir = new Dictionary<string, float> ();
		PetVO vo = ConfigVO<PetVO>.Instance.GetData (goodsId);
		GoodsData data = GetPetDataByListAndID (Global.Data.allPet, goodsId);
		if (data != null) {
			PetStarVO starVo = PetStarVO.GetVOBylevelAndId (goodsId, data.AppendPropLev);
			if (starVo != null && vo != null && vo.GeniusPropertyDir != null) {
				foreach (var item in vo.GeniusPropertyDir) {
					if (!dir.ContainsKey (item.Key)) {
						dir.Add (item.Key, (vo.BasicGeniusAptitudeUpDir.ContainsKey (item.Key) ? vo.BasicGeniusAptitudeUpDir [item.Key] : 0) * starVo.GeniusAptitudeUpDir);
					}
				}
			} 
		} 

		
		return dir;
	}
	
	//下个精灵星属性加成
	public static Dictionary<string,float> PlayerPropertyNextAdd (int goodsId)
	{
		// Same as PlayerPropertyCurAdd, but uses the next star row. The map is empty for unowned
		// pets and for pets with no next row.
		Dictionary<string, float> dir = new Dictionary<string, float> ();
		PetVO vo = ConfigVO<PetVO>.Instance.GetData (goodsId);
		GoodsData data = GetPetDataByListAndID (Global.Data.allPet, goodsId);
		if (data == null) {
			return dir;
		}
		PetStarVO starVo = PetStarVO.GetVOBylevelAndId (goodsId, data.AppendPropLev+1);
		if (vo != null && starVo != null && vo.GeniusPropertyDir != null) {
			foreach (var item in vo.GeniusPropertyDir) {
				if (!dir.ContainsKey (item.Key)) {
					dir.Add (item.Key, (vo.BasicGeniusAptitudeUpDir.ContainsKey (item.Key) ? vo.BasicGeniusAptitudeUpDir [item.Key] : 0) * starVo.GeniusAptitudeUpDir);
				}
			}
		} 
	
		
		return dir;
	}
	
	//是否存在精灵计伴
	public static bool IsExistsJiBan (int petId)
	{
		// Config is read only when some pet is equipped. Each group id maps to the template ids in
		// its NeedPetID.
		List<GoodsData> curData = Global.Data.equipPet;
		List<int> petList = new List<int> ();
		Dictionary<int,List<int>> jiBanDic = new Dictionary<int, List<int>> ();
		if (curData != null && curData.Count > 0) {
			foreach (var item in curData) {
				petList.Add (item.GoodsID);
			}	
			DictionaryView<int,PetGroupPropertyVO> groupProperty = ConfigVO<PetGroupPropertyVO>.Instance.GetData ();
			if (groupProperty != null && groupProperty.Count > 0) {
				foreach (var item in groupProperty) {
					string needPetStr = item.Value.NeedPetID;
					if (!string.IsNullOrEmpty (needPetStr)) {
						string[] petArr = needPetStr.Split (',');
						List<int> tempList = new List<int> ();
						if (petArr != null && petArr.Length > 0) {
							for (int i = 0; i < petArr.Length; i++) {
								tempList.Add (int.Parse (petArr [i]));
							}
							jiBanDic.Add (item.Key, tempList);
						}
					}
				}
			}
		}
		bool has = false;
		bool thisPet = false;
		// True when a group lists petId and at least one of its members is equipped; petId itself
		// being equipped counts. For example, a group needing 1, 2 and 3 with only 2 equipped
		// returns true for petId 3.
		if (jiBanDic != null && jiBanDic.Count > 0) {
			foreach (var item in jiBanDic) {
				has = false;
				thisPet=false;
				for (int i = 0; i < item.Value.Count; i++) {
					if (petList.Contains (item.Value [i])) {
						has = true;
					}
				}
				if (item.Value.Contains (petId)) {
					thisPet=true;
				}
				if (has) {
					if (thisPet) {
						return true;
					}
				}
			}
		}
		return false;
	}

	//初始化已激活的精灵组合
	public static void InitActivatePetGroup ()
	{
		// Seeds hasActivePetGroup with every group whose NeedPetID members are all equipped, with
		// no hints and no removals. Run it before ActivatePetGroup so groups that are already
		// complete are not announced as newly activated.
		ListView<PetGroupPropertyVO> activePetGroup = ConfigVO<PetGroupPropertyVO>.Instance.GetDataList ();
		List<int> curData = new List<int> ();
		if (Global.Data.equipPet != null && Global.Data.equipPet.Count > 0) {
			foreach (var item in Global.Data.equipPet) {
				if (item != null) {
					curData.Add (item.GoodsID);
				}
			}
		}
		if (activePetGroup != null && activePetGroup.Count > 0) {
			ListView<PetGroupPropertyVO>.Enumerator iter = activePetGroup.GetEnumerator ();
			string neepPetStr = string.Empty;
			string[] arrs = null;
			bool cur = false;
			while (iter.MoveNext ()) {
				cur = true;
				neepPetStr = iter.Current.NeedPetID;
				if (!string.IsNullOrEmpty (neepPetStr)) {
					arrs = neepPetStr.Split (',');
				
					if (arrs != null && arrs.Length > 0) {
						for (int i = 0; i < arrs.Length; i++) {
							if (!curData.Contains (int.Parse (arrs [i]))) {
								cur = false;
								break;
							}
						}
						if (cur && !hasActivePetGroup.Contains (iter.Current.ID)) {
							hasActivePetGroup.Add (iter.Current.ID);
						}
					}
				}
			}
		}
	}

	//检查精灵组合属性是否激活
	public static void ActivatePetGroup ()
	{
		// Compares the equipped templates with hasActivePetGroup. Groups that have just become
		// complete are added and announced after the loop. Groups that are no longer complete are
		// removed and announced as expired immediately. Groups with an empty NeedPetID are left
		// untouched.
		List<string> tempActiveGroup = new List<string> ();
		ListView<PetGroupPropertyVO> activePetGroup = ConfigVO<PetGroupPropertyVO>.Instance.GetDataList ();
		List<int> curData = new List<int> ();
		if (Global.Data.equipPet != null && Global.Data.equipPet.Count > 0) {
			foreach (var item in Global.Data.equipPet) {
				if (item != null) {
					curData.Add (item.GoodsID);
				}
			}
		}
		if (activePetGroup != null && activePetGroup.Count > 0) {
			ListView<PetGroupPropertyVO>.Enumerator iter = activePetGroup.GetEnumerator ();
			string neepPetStr = string.Empty;
			string[] arrs = null;
			bool cur = false;
			while (iter.MoveNext ()) {
				cur = true;
				neepPetStr = iter.Current.NeedPetID;
				if (!string.IsNullOrEmpty (neepPetStr)) {
					arrs = neepPetStr.Split (',');
				
					if (arrs != null && arrs.Length > 0) {
						for (int i = 0; i < arrs.Length; i++) {
							// One missing member makes the whole group inactive, so every id in
							// NeedPetID must be equipped.
							if (!curData.Contains (int.Parse (arrs [i]))) {
								cur = false;
								break;
							}
						}
						if (cur) {
							if (!hasActivePetGroup.Contains (iter.Current.ID)) {
								hasActivePetGroup.Add (iter.Current.ID);
								tempActiveGroup.Add (iter.Current.GroupName);
							
							}
						} else if (hasActivePetGroup.Contains (iter.Current.ID)) {
							hasActivePetGroup.Remove (iter.Current.ID);
							Super.HintMainText (Localization.Get ("STR_JIBAN6225") + iter.Current.GroupName + Localization.Get ("STR_SHIXIAO6226"));
							
						}
					}
				}
			}
		}
		if (tempActiveGroup != null && tempActiveGroup.Count > 0) {
			for (int i = 0; i < tempActiveGroup.Count; i++) {
				Super.HintMainText (Localization.Get ("STR_JIHUOJIBAN383") + tempActiveGroup [i]);
				
			}
		}
	}

	/// <summary>
	/// Searches the general goods list first and the pet bag second, matching the DB id. Equipped
	/// pets are not searched.
	/// </summary>
	public static GoodsData GetNotEquipPetDataByID (long id)
	{
		GoodsData data = null;
		if (Global.Data.roleData.GoodsDataList != null) {
			data = Global.Data.roleData.GoodsDataList.Find ((x) => {
				return x.Id == id;
			});
		}

		if (data == null && Global.Data.JingLingGoodsDataList != null) {
			data = Global.Data.JingLingGoodsDataList.Find ((x) => {
				return x.Id == id;
			});
		}
		return data;
	}
	
	//精灵图鉴
	public static int GetTotalPetTuJian (int id)
	{
		
		// Returns the collection target count from the award row, or 0 when the id has no row.
		FairyNumAwardVO vo = ConfigVO<FairyNumAwardVO>.Instance.GetData (id);
		if (vo != null) {
			return vo.GetNum;
		}
		return 0;
	}
	
	//当前玩家图鉴
	public static List<int> GetPetTuJianIDs ()
	{
		// FairyQualityTuJian must split into exactly two '|' parts; the part after the bar is a
		// comma list of template ids, added once each. The result is cached, and stays null when
		// the string is empty or malformed, so callers must handle null. SetTuJian forces a
		// rebuild.
		if (tuJianList == null && !string.IsNullOrEmpty (AldaRix.GameEngine.Logic.Global.Data.roleData.FairyQualityTuJian)) {
			string[] ss = AldaRix.GameEngine.Logic.Global.Data.roleData.FairyQualityTuJian.Split (new char[] { '|' });
			string petId = string.Empty;
			if (ss != null && ss.Length == 2) {
				petId = ss [1];
			}
			
			if (!string.IsNullOrEmpty (petId)) {
				
				string[] tempStrs = petId.Split (new char[] { ',' });
				if (tempStrs != null && tempStrs.Length > 0) {
					tuJianList = new List<int> ();
					for (int i = 0; i < tempStrs.Length; i++) {
						int tuJianGoodsId = int.Parse (tempStrs [i]);
						if (!tuJianList.Contains (tuJianGoodsId)) {
							tuJianList.Add (tuJianGoodsId);
						}
						
					}
				}
			}
		}
		return tuJianList;
	}
	
	public static void SetTuJian ()
	{
		// Clearing first is required because GetPetTuJianIDs parses only while the cache is null.
		ClearTuJian ();
		GetPetTuJianIDs ();
	}
	
	public static void ClearTuJian ()
	{
		if (tuJianList != null) {
			tuJianList.Clear ();
			tuJianList = null;
		}
	}
	
	public static int GetCurGetPetTuJian (int id, List<int> petTuJianIds)
	{
		// Counts the collected ids whose goods quality equals the award row's quality. A
		// configured quality of -1 counts every id. With no award row nothing is counted. For
		// example, quality 4 with collected ids of quality 4, 4 and 3 gives 2.
		int curGetCnt = 0;
		FairyNumAwardVO vo = ConfigVO<FairyNumAwardVO>.Instance.GetData (id);
		int quality = -1;
		if (vo != null) {
			quality = vo.Quality;
		}
		List<int> curHasIds = petTuJianIds;
		if (curHasIds != null && curHasIds.Count > 0) {
			foreach(var item in curHasIds)
			{
				GoodVO petGoods=ConfigVO<GoodVO>.Instance.GetData(item);
				if (vo != null) {
					if (petGoods.GoodsQuality == quality && quality >= 0 || quality == -1) {
						curGetCnt++;
					}
				}
			}
		}
		return curGetCnt;
	}

	//自动装备精灵 暂时先设计成只要获得精灵 如果出战队列有精灵 则直接重新上阵
	public static void AutoEquipPet (GoodsData petData)
	{
		// The pet is marked as newly obtained before the category check, so any goods passed here
		// is recorded in the new-pet list.
		if (petData == null)
			return;
		AddNewGetPet (petData.Id);
		GoodVO vo = ConfigVO<GoodVO>.Instance.GetData (petData.GoodsID);
		if (vo == null)
			return;
		if (vo.Categoriy != 9)
			return;
		if (Global.Data.equipPet != null) {
			// Stops when every unlocked slot is filled or no slot index is free. A pet whose
			// template is already equipped is not equipped a second time.
			if (Global.Data.equipPet.Count >= GetCanEquipPetTotalCount ())
				return;
			int searchIndex = GetEmptyPetBagIndex ();
			if (searchIndex < 0)
				return;

			GoodsData tempData = Global.Data.equipPet.Find ((e) => {
				return e.GoodsID == petData.GoodsID;
			});
			if (tempData == null) {
				// Slot 0 is sent with 1 as the first and fourth arguments; any other slot is sent
				// with 3 and 0. The slot index itself goes in as the BagIndex argument.
				GameInstance.Game.SpriteModGoods (searchIndex == 0 ? 1 : 3,petData.Id,petData.GoodsID, 
				                                  searchIndex==0?1:0,5000,petData.GCount, searchIndex,string.Empty);
			}
		} else {
			// With no equipped list there is no unlocked-slot check, and the request goes to the
			// first free index, which is 0.
			int index=GetEmptyPetBagIndex();
			if(index<0)
				return;
			GameInstance.Game.SpriteModGoods (index == 0 ? 1 : 3,petData.Id,petData.GoodsID, 
			                                  index==0?1:0,5000,petData.GCount,index,string.Empty);
		}
	}

	public static int GetEmptyPetBagIndex ()
	{
		// Returns the lowest of slots 0 to 3 that no equipped pet occupies, or -1 when all four
		// are used. For example, pets at slots 0 and 2 give 1. A null equipped list gives 0.
		List<int> totalBagIndex = new List<int> ();
		totalBagIndex.Add (0);
		totalBagIndex.Add (1);
		totalBagIndex.Add (2);
		totalBagIndex.Add (3);
		if (Global.Data.equipPet == null )
			return totalBagIndex [0];
		for (int i = 0; i < totalBagIndex.Count; i++) {
			GoodsData data = Global.Data.equipPet.Find ((e) => {
				return e.BagIndex == totalBagIndex [i];
			});
			if (data == null) {
				return totalBagIndex [i];
			}
		}
		return -1;
	}

	public static int GetCanEquipPetTotalCount ()
	{
		// Uses the same ZhuZhanKaiQi rule as ShowPetCaoWei: a positive entry is a role level, zero
		// or negative is a VIP level by absolute value, and each met entry unlocks one slot.
		int[] canEquipPetVip = ConfigSystemParam.GetSystemParamIntArrayByName ("ZhuZhanKaiQi", ',');
		int canEquipPetCnt = 0;
		if (canEquipPetVip != null && canEquipPetVip.Length > 0) {
			for (int i = 0; i < canEquipPetVip.Length; i++) {
				if (canEquipPetVip [i] > 0) {
					bool canLevel = Global.Data.roleData.Level >= canEquipPetVip [i];
					if (canLevel) {
						canEquipPetCnt++;
					}
				}
				else {
					int vip = Mathf.Abs (canEquipPetVip [i]);
					bool equal = Global.Data.roleData.VIPLevel >= vip;
					if (equal) {
						canEquipPetCnt++;
					}
					
				}
			}
		}
		return canEquipPetCnt;
	}

	public static int GetHasEquipPetCount ()
	{
		if (Global.Data.equipPet == null) {
			return 0;
		}

		return Global.Data.equipPet.Count;
	}	

	//获取精灵资质
	public static string GetPetZiZhi (GoodsData data)
	{
		// The sprite grade is the number of excellence entries. For example, 5 entries selects the
		// A sprite. A null dictionary, or 7 or more entries, falls back to the first sprite.
		if (data == null)
			return string.Empty;
		
		Dictionary<long,double> ziZhiDir = data.ExcellenceDic;
		if (ziZhiDir != null && ziZhiDir.Count < ziZhiSpriteName.Length) {
			return ziZhiSpriteName [ziZhiDir.Count];
		}
		return ziZhiSpriteName [0];
	}

	public static string GetPetZiZhiByCount (int count)
	{
		// Counts of 7 or more fall back to the first sprite, like GetPetZiZhi.
		if (count < ziZhiSpriteName.Length) {
			return ziZhiSpriteName [count];
		}
		return ziZhiSpriteName [0];
	}

	public static void SetZiZhiLabColor (UILabel lab, int excellCount)
	{
		if (lab == null)
			return;
		// The outline effect and the gradient setting are applied for any count. Counts outside 0
		// to 6 keep the label's existing colours.
		lab.effectStyle = UILabel.Effect.Outline;
		lab.applyGradient =false;
		// Cases are grouped to match the grade arrays: 0 to 2, 3 to 4, 5 and 6 each get their own
		// text and outline colour pair.
		switch (excellCount) {
		case 0:
			{
				lab.color = NGUIText.ParseColor ("c5fff1", 0);
				lab.effectColor = NGUIText.ParseColor ("0c402c", 0);
			}
			break;
		case 1:
			{
				lab.color = NGUIText.ParseColor ("c5fff1", 0);
				lab.effectColor = NGUIText.ParseColor ("0c402c", 0);
			}
			break;
		case 2:
			{
				lab.color = NGUIText.ParseColor ("c5fff1", 0);
				lab.effectColor = NGUIText.ParseColor ("0c402c", 0);
			}
			break;
		case 3:
		case 4:
			{
				lab.color = NGUIText.ParseColor ("f0d2ff", 0);
				lab.effectColor = NGUIText.ParseColor ("390d5e", 0);
			}
			break;
		case 5:
			{
				lab.color = NGUIText.ParseColor ("ffe2cd", 0);
				lab.effectColor = NGUIText.ParseColor ("60371c", 0);
			}
			break;
		case 6:
			{
				lab.color = NGUIText.ParseColor ("ffcaca", 0);
				lab.effectColor = NGUIText.ParseColor ("601c1c", 0);
			}
			break;
		default:
			break;
		}
	}

	public static string GetPetZiZhiText (GoodsData data)
	{
		if (data == null)
			return string.Empty;
		
		Dictionary<long,double> ziZhiDir = data.ExcellenceDic;
		// Text counterpart of GetPetZiZhi, using the same count-to-grade rule and the same
		// fallback to index 0.
		if (ziZhiDir != null && ziZhiDir.Count < ziZhiName.Length) {
			return ziZhiName [ziZhiDir.Count];
		}
		return ziZhiName [0];
	}

	public static void RemoveEquipPet (GoodsData goodsData)
	{
		if (Global.Data.equipPet == null)
			return;
		// Removes only the first matching occurrence, found through IndexOf and GoodsData's
		// equality. Nothing is sent to the server.
		int index = Global.Data.equipPet.IndexOf (goodsData);
		if (index >= 0) {
			Global.Data.equipPet.RemoveAt (index);	
		}
	}

	//@param1 精灵DBId
	public static Dictionary<string,float> CalcuatePlayerPropertyNew (long dbId, int goodsId = -1)
	{
		// Looks the pet up by DB id when it is positive, then falls back to the template id. An
		// empty map is returned when neither is owned.
		Dictionary<string, float> dir = new Dictionary<string, float> ();
		GoodsData curPetGoodsData = null;
		if (dbId > 0) {
			curPetGoodsData = Global.Data.allPet.Find ((x) => {
				return x.Id == dbId;
			});
		}
		
		if (curPetGoodsData == null) {
			curPetGoodsData = GetPetDataByListAndID (AldaRix.GameEngine.Logic.Global.Data.allPet, goodsId);
		}
		
		if (curPetGoodsData == null)
			return dir;
		
		PetVO basicVo = ConfigVO<PetVO>.Instance.GetData (curPetGoodsData.GoodsID);
		PetStarVO starBasicVo = null;
		if (curPetGoodsData != null) {
			starBasicVo = PetStarVO.GetPetVOByLevelAndId (curPetGoodsData.GoodsID, curPetGoodsData.AppendPropLev);
		} 
		
		// Flat star-row properties are added first, keyed by RoleTipVO field name, but only for
		// fields that are not talent fields. Talent fields are filled next with the full
		// current-value formula. basicVo must exist here because its GeniusPropertyDir is read.
		if (starBasicVo != null) {
			if (starBasicVo.starPropertyDir != null && starBasicVo.starPropertyDir.Count > 0) {
				foreach (var item in starBasicVo.starPropertyDir) {
					RoleTipVO roleVo = ConfigVO<RoleTipVO>.Instance.GetData (item.Key);
					if (roleVo == null)
						continue;
					string zisByAddid = roleVo.ZiDuan;
					if (!basicVo.GeniusPropertyDir.ContainsKey (zisByAddid)) {
						dir.Add (zisByAddid, item.Value);
					}
				}
			}
		}
		
		if (basicVo.GeniusPropertyDir != null && basicVo.GeniusPropertyDir.Count > 0) {
			foreach (var item in basicVo.GeniusPropertyDir) {
				string zuidaun = item.Key;
				float percent = item.Value;
				float per = CalcuateCurrentPropertyNew (curPetGoodsData, starBasicVo, basicVo, null, null, (int)(ExtProp)System.Enum.Parse (typeof(ExtProp), zuidaun));
				if (!dir.ContainsKey (zuidaun)) {
					dir.Add (zuidaun, per);
				}
			}
		}
		return dir;
	}

	//计算下一级属性
	public static float CalcuateNextPropertyNew (GoodsData data, PetStarVO petStar, PetVO petVo, PetTuPoVO tuVo, Dictionary<int,float> skillAddproperty, int type, int parentType = -1, bool left = true,bool isLevelUp=false)
	{
		int basicTuPo = 0;
		// ExtProp names select rows in BasecPropertyDir. With parentType -1 the enum name is just
		// the number text, which matches no key, so the type branch below is taken instead.
		string pti = ((ExtProp)parentType).ToString ();
		double basicPrd = 0;
		// Each BasecPropertyDir entry holds a pair of values. With parentType set, left chooses
		// index 0 or 1 of the pair, for example the low or high end of a paired attack stat;
		// otherwise index 0 is read.
		if (petVo.BasecPropertyDir != null) {
			if (parentType >= 0) {
				if (petVo.BasecPropertyDir.ContainsKey (pti)) {
					if (left) {
						basicPrd += petVo.BasecPropertyDir [pti] [0];
					} else {
						basicPrd += petVo.BasecPropertyDir [pti] [1];
					}
				}
			} else {
				if (petVo.BasecPropertyDir.ContainsKey (((ExtProp)type).ToString ())) {
					basicPrd += petVo.BasecPropertyDir [((ExtProp)type).ToString ()] [0];
				}
			}
		}
		
		
		//品质加成比
		if (tuVo != null && type >= 0) {
			switch (type) {
			case 7:
				{
					basicTuPo = tuVo.minAttack;
				}
				break;
			case 8:
				{
					basicTuPo = tuVo.maxAttack;
				}
				break;
			case 9:
				{
					basicTuPo = tuVo.minMAttack;
				}
				break;
			case 10:
				{
					basicTuPo = tuVo.maxMAttack;
				}
				break;
			case 3:
				{
					basicTuPo = tuVo.minDefense;
				}
				break;
			case 4:
				{
					basicTuPo = tuVo.maxDefense;
				}
				break;
			case 5:
				{
					basicTuPo = tuVo.minMDefense;
				}
				break;
			case 6:
				{
					basicTuPo = tuVo.maxMDefense;
				}
				break;
			case 13:
				{
					basicTuPo = tuVo.maxLife;
				}
				break;
			default:
				break;
			}
		}
		
		
		
		//组合成加成
		double percentAdd = 0;
		if (IsZhuZhanPet (data.Id)) {
			//精灵组合成
			ListView<PetGroupPropertyVO> jibanLst = PetGroupPropertyVO.GetJiHuo ();
			if (jibanLst.Count > 0) {
				foreach (var item in jibanLst) {
					string[] strs = item.Property2.Split ('|');
					foreach (var str in strs) {
						string[] cur = str.Split (',');
						if (parentType >= 0) {
							string stf = RoleTipVO.GetZiDuanById (parentType);
							if (!string.IsNullOrEmpty (stf)) {
								if (stf.Equals (cur[0])) {
									if (left) {
										percentAdd += double.Parse (cur[1].ToString ().Split ('-')[0]);
									} else {
										percentAdd += double.Parse (cur[1].ToString ().Split ('-')[1]);
									}
								}
							}
						} else {
							string stf = RoleTipVO.GetZiDuanById (type);
							if (!string.IsNullOrEmpty (stf)) {
								if (stf.Equals (cur[0])) {
									percentAdd += double.Parse (cur[1].ToString ().Split ('-')[0]);
								}
							}
						}
					}
				}
			}
		}
		
		//精灵伙伴
		{
			float hhAdd = 0;
			string partnerStr = petVo.PartnerProperty;
			if (!string.IsNullOrEmpty (partnerStr)) {
				string[] arrs = partnerStr.Split ('|');
				foreach (var item in arrs) {
					string[] args = item.Split (',');
					int id = int.Parse (args [0]);
					string zisuan = args [1];
					float value = float.Parse (args [2]);
					bool avi = IsAvivate (Global.Data.allPet, id);
					string b = RoleTipVO.GetZiDuanById (type);
					if (!string.IsNullOrEmpty (b)) {
						if (avi && b.Equals (zisuan)) {
							hhAdd += value;
						}
					}
				}
				
			}
			
			
			float skillPropertyValue = 0;
			if (type > 0 && skillAddproperty != null && skillAddproperty.Count > 0 && skillAddproperty.ContainsKey (type)) {
				skillPropertyValue = skillAddproperty [type];
			}
			
			if (type >= 7 && type <= 10) {
				basicPrd += data.RongLianValue;
			}
			
			PetStarVO tempVo = null;
			
			int level = data.Forge_level;
			// When isLevelUp is false and a star row is given, the next star row is used at the
			// same level. Otherwise the given row is kept and the level goes up by one, capped at
			// PetLevelUpVO's max.
			if (!isLevelUp && petStar!=null) {
				tempVo = PetStarVO.GetPetVOByLevelAndId (data.GoodsID, petStar.StarLevel + 1);
			} else {
				tempVo = petStar;
				if(level<PetLevelUpVO.GetMaxLevel(data.GoodsID))
				{
				level++;
				}
			}

			//天生属性
			float curAdd = 0;
			if (petVo.BasicGeniusAptitudeUpDir != null ) {
				if (parentType >= 0) {
					if (petVo.BasicGeniusAptitudeUpDir.ContainsKey (pti)) {
						curAdd = petVo.BasicGeniusAptitudeUpDir [pti];
					}
				}
				else if(type>=0)
				{
					if(petVo.BasicGeniusAptitudeUpDir.ContainsKey(((ExtProp)type).ToString()))
					{
						curAdd=petVo.BasicGeniusAptitudeUpDir[((ExtProp)type).ToString()];
					}
				}
			}

			float startAdd=0;
			//精灵属性
			if(petStar!=null)
			{
				// A flat bonus keyed by the exact type is read from the row chosen above. If there
				// is none, types 7 to 10 fall back to key 45 and types 3 to 6 to key 46 of the
				// current row.
				if(tempVo.starPropertyDir.ContainsKey(type))
				{
					startAdd=tempVo.starPropertyDir[type];
				}
				else if(type==7||type==8||type==9||type==10)
				{
					if(petStar.starPropertyDir.ContainsKey(45))
					{
					startAdd=petStar.starPropertyDir[45];
					}
				}
				else if(type==5|| type==6 ||type==3||type==4)
				{
					if(petStar.starPropertyDir.ContainsKey(46))
					{
						startAdd=petStar.starPropertyDir[46];
					}
				}
			}

			// The result is StarParam × (base + per-level talent × (level - 1)) + flat bonus. For
			// example, StarParam 1.2, base 100, talent 5 and a level-up from 10 to 11 with flat 20
			// gives 1.2 × (100 + 50) + 20 = 200. A missing row makes the first term 0.
			return (float)((tempVo == null ? 0 : tempVo.StarParam) * (basicPrd + curAdd*(level-1)) + startAdd);
		} 
	}

	//计算精灵属性下一级增益
	public static Dictionary<string,float> CalcuatePlayerNextLevelPropertyNew (int goodsId)
	{
		// Unowned pets are previewed with a temporary GoodsData set to the base star and base
		// level from PetVO.
		Dictionary<string, float> dir = new Dictionary<string, float> ();
		GoodsData data=GetPetDataByListAndID(Global.Data.allPet,goodsId);
		PetVO basicVo = ConfigVO<PetVO>.Instance.GetData (goodsId);
		if (data == null) {
			data=new GoodsData();
			data.GoodsID=goodsId;
			data.AppendPropLev=basicVo.BasicStar;
			data.Forge_level=basicVo.BasicLevel;
		}

		PetStarVO starBasicVo = null;
		if (data != null) {
			starBasicVo = PetStarVO.GetPetVOByLevelAndId(goodsId, data.AppendPropLev);
		} 
		//先计算出精灵等级加成的
		if (basicVo.GeniusPropertyDir != null && basicVo.GeniusPropertyDir.Count > 0) {
			foreach (var item in basicVo.GeniusPropertyDir) {
				string zuidaun = item.Key;
				float percent = item.Value;
				if (basicVo.BasicGeniusAptitudeUpDir != null && data != null && starBasicVo != null) {
					// The result is the talent base percent plus aptitude × the star's
					// GeniusAptitudeUpDir × (level + 1). For example, 2 + 0.5 × 1.2 × 11 = 8.6.
					float per = percent + (basicVo.BasicGeniusAptitudeUpDir.ContainsKey (zuidaun) ? basicVo.BasicGeniusAptitudeUpDir [zuidaun] : 0) * starBasicVo.GeniusAptitudeUpDir * (data.Forge_level + 1);
					
				
					if (!dir.ContainsKey (zuidaun)) {
						dir.Add (zuidaun, per);
					}
				}
			}
		}
		return dir;
	}
	//计算上一等级属性
	public static float CalcuatePrePropertyNew (GoodsData data, PetStarVO petStar, PetVO petVo, PetTuPoVO tuVo, Dictionary<int,float> skillAddproperty, int type, int parentType = -1, bool left = true)
	{
		
		// Reads base values and talent aptitude the same way as CalcuateNextPropertyNew. The
		// returned value is computed from petStar itself, at the current level.
		string pti = ((ExtProp)parentType).ToString ();
		int basicTuPo = 0;
		double basicPrd = 0;
		if (petVo.BasecPropertyDir != null) {
			if (parentType >= 0) {
				if (petVo.BasecPropertyDir.ContainsKey (pti)) {
					if (left) {
						basicPrd += petVo.BasecPropertyDir [pti] [0];
					} else {
						basicPrd += petVo.BasecPropertyDir [pti] [1];
					}
				}
			} else if (petVo.BasecPropertyDir.ContainsKey (((ExtProp)type).ToString ())) {
				basicPrd += petVo.BasecPropertyDir [((ExtProp)type).ToString ()] [0];
			}
		}


		if (tuVo != null && type >= 0) {
			switch (type) {
			case 7:
				{
					basicTuPo = tuVo.minAttack;
				}
				break;
			case 8:
				{
					basicTuPo = tuVo.maxAttack;
				}
				break;
			case 9:
				{
					basicTuPo = tuVo.minMAttack;
				}
				break;
			case 10:
				{
					basicTuPo = tuVo.maxMAttack;
				}
				break;
			case 3:
				{
					basicTuPo = tuVo.minDefense;
				}
				break;
			case 4:
				{
					basicTuPo = tuVo.maxDefense;
				}
				break;
			case 5:
				{
					basicTuPo = tuVo.minMDefense;
				}
				break;
			case 6:
				{
					basicTuPo = tuVo.maxMDefense;
				}
				break;
			case 13:
				{
					basicTuPo = tuVo.maxLife;
				}
				break;
			default:
				break;
			}
		}
		
		
		
		double percentAdd = 0;
		if (IsZhuZhanPet (data.Id)) {
			//精灵组合成
			ListView<PetGroupPropertyVO> jibanLst = PetGroupPropertyVO.GetJiHuo ();
			if (jibanLst.Count > 0) {
				foreach (var item in jibanLst) {
					string[] strs = item.Property2.Split ('|');
					foreach (var str in strs) {
						string[] cur = str.Split (',');
						if (parentType >= 0) {
							string stf = RoleTipVO.GetZiDuanById (parentType);
							if (!string.IsNullOrEmpty (stf)) {
								if (stf.Equals (cur[0])) {
									if (left) {
										percentAdd += double.Parse (cur[1].ToString ().Split ('-')[0]);
									} else {
										percentAdd += double.Parse (cur[1].ToString ().Split ('-')[1]);
									}
								}
							}
						} else {
							string stf = RoleTipVO.GetZiDuanById (type);
							if (!string.IsNullOrEmpty (stf)) {
								if (stf.Equals (cur[0])) {
									percentAdd += double.Parse (cur[1].ToString ().Split ('-')[0]);
								}
							}
						}
					}
				}
			}
		}
		
		//精灵伙伴
		{
			float hhAdd = 0;
			string partnerStr = petVo.PartnerProperty;
			if (!string.IsNullOrEmpty (partnerStr)) {
				string[] arrs = partnerStr.Split ('|');
				foreach (var item in arrs) {
					string[] args = item.Split (',');
					int id = int.Parse (args [0]);
					string zisuan = args [1];
					float value = float.Parse (args [2]);
					bool avi = IsAvivate (Global.Data.allPet, id);
					string b = RoleTipVO.GetZiDuanById (type);
					if (!string.IsNullOrEmpty (b)) {
						if (avi && b.Equals (zisuan)) {
							hhAdd += value;
						}
					}
				}
				
			}
			
			
			float skillPropertyValue = 0;
			if (type > 0 && skillAddproperty.Count > 0 && skillAddproperty.ContainsKey (type)) {
				skillPropertyValue = skillAddproperty [type];
			}
			
			if (type >= 7 && type <= 10) {
				basicPrd += data.RongLianValue;
			}
			
			// With a null petStar the index becomes 0 and the returned value reduces to the flat
			// term, which is also 0.
			int curIndex=petStar==null?0:petStar.StarLevel - 1;
			PetStarVO tempVo = PetStarVO.GetPetVOByLevelAndId (data.GoodsID,curIndex);
			//天生属性
			float curAdd = 0;
			if (petVo.BasicGeniusAptitudeUpDir != null ) {
				if (parentType >= 0) {
					if (petVo.BasicGeniusAptitudeUpDir.ContainsKey (pti)) {
						curAdd = petVo.BasicGeniusAptitudeUpDir [pti];
					}
				}
				else if(type>=0)
				{
					if(petVo.BasicGeniusAptitudeUpDir.ContainsKey(((ExtProp)type).ToString()))
					{
						curAdd=petVo.BasicGeniusAptitudeUpDir[((ExtProp)type).ToString()];
					}
				}
			}
			
			float startAdd=0;
			//精灵属性
			if(petStar!=null)
			{
				if(petStar.starPropertyDir.ContainsKey(type))
				{
					startAdd=petStar.starPropertyDir[type];
				}
				else if(type==7||type==8||type==9||type==10)
				{
					if(petStar.starPropertyDir.ContainsKey(45))
					{
						startAdd=petStar.starPropertyDir[45];
					}
				}
				else if(type==5|| type==6 ||type==3||type==4)
				{
					if(petStar.starPropertyDir.ContainsKey(46))
					{
						startAdd=petStar.starPropertyDir[46];
					}
				}
			}
			
			// Uses the same formula as CalcuateCurrentPropertyNew: the star multiplier times (base
			// + talent × (Forge_level - 1)), plus the star's flat bonus.
			return (float)((petStar == null ? 0 : petStar.StarParam) * (basicPrd + curAdd*(data.Forge_level-1)) + startAdd);
		} 
	}

	//@param1 精灵Id 
	//当前精灵属性加成
	public static float PetPropertyCurAddNew (int goodsId, ExtProp ext)
	{
		// The result is the per-field aptitude × the current star's StarParam × (Forge_level - 1).
		// For example, 5 × 1.2 × 9 = 54. It is 0 for unowned pets, for a missing row and for a
		// field the pet lacks, and also 0 at level 1.
		PetVO vo = ConfigVO<PetVO>.Instance.GetData (goodsId);
		GoodsData data = GetPetDataByListAndID (Global.Data.allPet, goodsId);
		float per = 0;
		if (data != null) {
			PetStarVO starVo = PetStarVO.GetVOBylevelAndId (goodsId, data.AppendPropLev);
			if (starVo != null && vo != null) {
				if (vo.BasicGeniusAptitudeUpDir.ContainsKey (ext.ToString ())) {
					per = vo.BasicGeniusAptitudeUpDir [ext.ToString ()] * starVo.StarParam * (data.Forge_level - 1);
				}
			}
		} 
		
		
		return per;
	}
	
	//下个精灵星属性加成
	public static float PetPropertyNextAddNew (int goodsId, ExtProp ext)
	{
		// Same product as PetPropertyCurAddNew, but with the next star's StarParam at the current
		// level; 0 when there is no next row.
		PetVO vo = ConfigVO<PetVO>.Instance.GetData (goodsId);
		GoodsData data = GetPetDataByListAndID (Global.Data.allPet, goodsId);
		if (data != null) {
			PetStarVO starVo = PetStarVO.GetVOBylevelAndId (goodsId, data.AppendPropLev + 1);
			if (vo != null && starVo != null && vo.BasicGeniusAptitudeUpDir.ContainsKey (ext.ToString ())) {
				return vo.BasicGeniusAptitudeUpDir [ext.ToString ()] * starVo.StarParam * (data.Forge_level - 1);
			}
		} 
		return 0;
	}

	/// <summary>
	/// Returns RoleTipVO id to raw excellence value, with no percent scaling. When two store keys
	/// map to the same id, the first one wins.
	/// </summary>
	public static Dictionary<int,float> CalcuateExcellentProperty (GoodsData data)
	{
		if(data==null)
			return null;
	
		Dictionary<int,float> dir=new Dictionary<int, float> ();
		Dictionary<long,double> curData=data.ExcellenceDic;
		if (curData != null && curData.Count > 0) {
			foreach (var item in curData) {
				RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData (GoodsManager.GetIDByStoreKey (item.Key));
				if (vo == null)
					continue;
				if (!dir.ContainsKey (vo.ID)) {
					dir.Add (vo.ID, (float)item.Value);
				}
			}
		}

		return dir;
	}

	public static Dictionary<int,List<float>> CalcuateBasicProperty (GoodsData data)
	{
		if (data == null)
			return null;
		// Maps RoleTipVO id to the config's base value pair. Entries are added only when this
		// pet's template is equipped, so a bag-only pet gets an empty map.
		Dictionary<int,List<float>> dir = new Dictionary<int, List<float>> ();
		PetStarVO starVo = PetStarVO.GetPetVOByLevelAndId (data.GoodsID, data.AppendPropLev);
		PetVO basicVo = ConfigVO<PetVO>.Instance.GetData (data.GoodsID);
		DictionaryView<string,List<float>> view = basicVo.BasecPropertyDir;
		if (view != null && view.Count > 0) {
			foreach (var item in view) {
				RoleTipVO vo = RoleTipVO.GetVoByZiDuan (item.Key);
				if (vo == null)
					continue;
				if (!dir.ContainsKey (vo.ID)) {
					if (IsAvivate (Global.Data.equipPet, data.GoodsID)) {
						dir [vo.ID] = item.Value;
					}
				} 
			}
		}

		return dir;
	}

	//计算当前精灵属性
	public static float CalcuateCurrentPropertyNew (GoodsData data, PetStarVO petStar, PetVO petVo, PetTuPoVO tuVo, Dictionary<int,float> skillAddproperty, int type, int parentType = -1, bool left = true)
	{
		// Current float value of one stat: the star's StarParam × (base + talent aptitude ×
		// (Forge_level - 1)) + the star's flat bonus. At level 1 only the base and flat parts
		// remain. For example, StarParam 1.5, base 80, aptitude 4, level 6 and flat 10 gives 1.5 ×
		// 100 + 10 = 160.
		int basicTuPo = 0;
		string pti = ((ExtProp)parentType).ToString ();
		double basicPrd = 0;
		if (petVo.BasecPropertyDir != null) {
			if (parentType >= 0) {
				if (petVo.BasecPropertyDir.ContainsKey (pti)) {
					if (left) {
						basicPrd += petVo.BasecPropertyDir [pti] [0];
					} else {
						basicPrd += petVo.BasecPropertyDir [pti] [1];
					}
				}
			} else {
				if (petVo.BasecPropertyDir.ContainsKey (((ExtProp)type).ToString ())) {
					basicPrd += petVo.BasecPropertyDir [((ExtProp)type).ToString ()] [0];
				}
			}
		}
		//品质加成比
		if (tuVo != null && type >= 0) {
			switch (type) {
			case 7:
				{
					basicTuPo = tuVo.minAttack;
				}
				break;
			case 8:
				{
					basicTuPo = tuVo.maxAttack;
				}
				break;
			case 9:
				{
					basicTuPo = tuVo.minMAttack;
				}
				break;
			case 10:
				{
					basicTuPo = tuVo.maxMAttack;
				}
				break;
			case 3:
				{
					basicTuPo = tuVo.minDefense;
				}
				break;
			case 4:
				{
					basicTuPo = tuVo.maxDefense;
				}
				break;
			case 5:
				{
					basicTuPo = tuVo.minMDefense;
				}
				break;
			case 6:
				{
					basicTuPo = tuVo.maxMDefense;
				}
				break;
			case 13:
				{
					basicTuPo = tuVo.maxLife;
				}
				break;
			default:
				break;
			}
		}
		
		
		
		//组合成加成
		double percentAdd = 0;
		if (IsZhuZhanPet (data.Id)) {
			//精灵组合成
			ListView<PetGroupPropertyVO> jibanLst = PetGroupPropertyVO.GetJiHuo ();
			if (jibanLst.Count > 0) {
				foreach (var item in jibanLst) {
					string[] strs = item.Property2.Split ('|');
					foreach (var str in strs) {
						string[] cur = str.Split (',');
						if (parentType >= 0) {
							string stf = RoleTipVO.GetZiDuanById (parentType);
							if (!string.IsNullOrEmpty (stf)) {
								if (stf.Equals (cur[0])) {
									if (left) {
										percentAdd += double.Parse (cur[1].ToString ().Split ('-')[0]);
									} else {
										percentAdd += double.Parse (cur[1].ToString ().Split ('-')[1]);
									}
								}
							}
						} else {
							string stf = RoleTipVO.GetZiDuanById (type);
							if (!string.IsNullOrEmpty (stf)) {
								if (stf.Equals (cur[0])) {
									percentAdd += double.Parse (cur[1].ToString ().Split ('-')[0]);
								}
							}
						}
					}
				}
			}
		}
		
		//精灵伙伴
		{
			float hhAdd = 0;
			string partnerStr = petVo.PartnerProperty;
			if (!string.IsNullOrEmpty (partnerStr)) {
				string[] arrs = partnerStr.Split ('|');
				foreach (var item in arrs) {
					string[] args = item.Split (',');
					int id = int.Parse (args [0]);
					string zisuan = args [1];
					float value = float.Parse (args [2]);
					bool avi = IsAvivate (Global.Data.allPet, id);
					string b = RoleTipVO.GetZiDuanById (type);
					if (!string.IsNullOrEmpty (b)) {
						if (avi && b.Equals (zisuan)) {
							hhAdd += value;
						}
					}
				}
				
			}
			
			
			float skillPropertyValue = 0;
			if (type > 0 && skillAddproperty != null && skillAddproperty.Count > 0 && skillAddproperty.ContainsKey (type)) {
				skillPropertyValue = skillAddproperty [type];
			}
			
			if (type >= 7 && type <= 10) {
				basicPrd += data.RongLianValue;
			}
			
			//天生属性
			float curAdd = 0;
			if (petVo.BasicGeniusAptitudeUpDir != null ) {
				if (parentType >= 0) {
					if (petVo.BasicGeniusAptitudeUpDir.ContainsKey (pti)) {
						curAdd = petVo.BasicGeniusAptitudeUpDir [pti];
					}
				}
				else if(type>=0)
				{
					if(petVo.BasicGeniusAptitudeUpDir.ContainsKey(((ExtProp)type).ToString()))
					{
						curAdd=petVo.BasicGeniusAptitudeUpDir[((ExtProp)type).ToString()];
					}
				}
			}
			
			float startAdd=0;
			//精灵属性
			if(petStar!=null)
			{
				// The exact type key is read first. Types 7 to 10 otherwise share the flat value
				// under key 45, and types 3 to 6 the value under key 46.
				if(petStar.starPropertyDir.ContainsKey(type))
				{
					startAdd=petStar.starPropertyDir[type];
				}
				else if(type==7||type==8||type==9||type==10)
				{
					if(petStar.starPropertyDir.ContainsKey(45))
					{
						startAdd=petStar.starPropertyDir[45];
					}
				}
				else if(type==5|| type==6 ||type==3||type==4)
				{
					if(petStar.starPropertyDir.ContainsKey(46))
					{
						startAdd=petStar.starPropertyDir[46];
					}
				}
			}
			
			return (float)((petStar == null ? 0 : petStar.StarParam) * (basicPrd + curAdd*(data.Forge_level-1)) + startAdd);
		} 
	}


	public static List<int> GetHasActivePetTuJian ()
	{
		// The local list here is separate from the static tuJianList cache. It holds each template
		// id in petPackList once, in first-seen order.
		List<GoodsData> list = Global.Data.petPackList;
		List<int> tuJianList = new List<int> ();
		if (list != null && list.Count > 0) {
			foreach (var item in list) {
				if (!tuJianList.Contains (item.GoodsID)) {
					tuJianList.Add (item.GoodsID);
				}
			}
		}
		return tuJianList;
	}

	//获得精灵
	public static void OnGetPet (int goodsId)
	{
		// Only category 9 goods reach the score-guide check, which receives the goods quality.
		if (goodsId <= 0)
			return;
		GoodVO goodsVo = ConfigVO<GoodVO>.Instance.GetData (goodsId);
		if (goodsVo == null)
			return;
		if (goodsVo.Categoriy != 9)
			return;
		int quality = goodsVo.GoodsQuality;
		LeadToScoreUILogic.CheckAndShowLeadUI (LeadToScoreUILogic.LeadToScoreType.PetQuality, quality);	
	}
	
	//获取当前精灵组合社会属性
	public static Dictionary<string,float> GetPetJiBanProperty ()
	{
		// Sums Property1 "field,value" pairs across all active groups. Entries that do not have
		// exactly two comma parts are skipped. For example, groups with "Attack,10" and
		// "Attack,5|Life,100" give Attack 15 and Life 100.
		Dictionary<string, float> dir = new Dictionary<string, float> ();
		ListView<PetGroupPropertyVO> jibanLst = PetGroupPropertyVO.GetJiHuo ();
		//如果当前有激活的组合
		if (jibanLst.Count > 0) {
			for (int i = 0; i < jibanLst.Count; i++) {
				PetGroupPropertyVO temp = jibanLst [i];
				string[] allStr = temp.Property1.Split ('|');
				foreach (var v in allStr) {
					string[] c = v.Split (',');
					if (c != null && c.Length == 2) {
						string stfid = c [0];
						float value = float.Parse (c [1]);
						if (!dir.ContainsKey (stfid)) {
							dir.Add (stfid, value);
						} else {
							float hasc = 0;
							if (dir.TryGetValue (stfid, out hasc)) {
								dir [stfid] = hasc + value;
							}
						}
						
					}
					
				}
			}
		}
		return dir;
	}

	public static int IsNowAwake (GoodsData petData)
	{
		// The return value encodes the state: 1 means awakening or unsealing is next, 2 means
		// unsealing is in progress or the pet has awakened, and 3 means fully complete. 0 is
		// returned for a null pet or when the seal or awake config rows cannot be found. The enum
		// overload below follows the same branches.
		int isAwake = 0;
		if (petData != null) {
			if (petData.UnSealNum == 0) {
				//未解印
				if (petData.EquipAwakeLevel == 0) {
					//未觉醒
					isAwake = 1;
				} else {
					//已觉醒
					isAwake = 2;
				}
			} else {
				PetVO petVo = PetVO.GetVOByID (petData.GoodsID);
				PetSealVO cur = petVo == null ? null : PetSealVO.GetDataByID (petVo.SealId, petData.EquipAwakeLevel);
				if (cur != null) {
					PetAwarkVO awarkVo = ConfigVO<PetAwarkVO>.Instance.GetData (cur.AwarkId);
					if (petData.EquipAwakeLevel > 0 && awarkVo != null) {
						cur = PetSealVO.GetDataByID (petVo.SealId, petData.EquipAwakeLevel + 1);
						// Completion requires both that no seal row exists for the next awake
						// level and that the seal count equals SumSealNum for the current level.
						if (cur == null && awarkVo.SumSealNum == petData.UnSealNum) {//觉醒完成
							isAwake = 3;
						} else if (awarkVo.SumSealNum > petData.UnSealNum) {//已解印
							isAwake = 2;
						} else {//未解印
							
							isAwake = 1;
						}
					}
				}
			}
		}
		return isAwake;
	}
	
	/// <summary>
	/// The caller passes in the current seal and awake rows instead of having them looked up. The
	/// result stays UNLOCK for a null pet, or when those rows are missing and some seals have
	/// already been broken.
	/// </summary>
	public static TYPE_SPRITEAWAKEN_STATE IsNowAwake (GoodsData petData, PetSealVO nowSealVO, PetAwarkVO nowAwakeVO)
	{
		TYPE_SPRITEAWAKEN_STATE isAwake = TYPE_SPRITEAWAKEN_STATE.UNLOCK;
		if (petData != null) {
			PetVO petVo = PetVO.GetVOByID (petData.GoodsID);
			if (petData.UnSealNum == 0) {
				
				//未解印
				if (petData.EquipAwakeLevel == 0) {
					//未觉醒
					isAwake = TYPE_SPRITEAWAKEN_STATE.TOAWAKEN;
				} else {
					//已觉醒
					isAwake = TYPE_SPRITEAWAKEN_STATE.TOSEAL;
				}
			} else {
				
				if (nowSealVO != null && petData.EquipAwakeLevel > 0 && nowAwakeVO != null) {
					PetSealVO  cur = PetSealVO.GetDataByID (petVo.SealId, petData.EquipAwakeLevel + 1);
					if (cur == null && nowAwakeVO.SumSealNum == petData.UnSealNum) {//觉醒完成
						isAwake = TYPE_SPRITEAWAKEN_STATE.FINISH;
						
					} else if (nowAwakeVO.SumSealNum > petData.UnSealNum) {//已解印
						isAwake = TYPE_SPRITEAWAKEN_STATE.TOSEAL;
						
					} else {//未解印
						
						isAwake = TYPE_SPRITEAWAKEN_STATE.TOAWAKEN;
					}
				}
			}
		}
		return isAwake;
	}

	public static int GetPetAwarkPower (GoodsData petData)
	{
		// Adds up power for awake levels 1 through EquipAwakeLevel. Finished levels count
		// SumSealNum seals and the current level counts UnSealNum. Each level adds attribute power
		// × (1 + seals) plus skill power at seals / SkillLevelupSealNum, using integer division. A
		// SkillLevelupSealNum of 0 throws DivideByZeroException.
		float allPower = 0;
		if (petData != null) {
			if (petData.EquipAwakeLevel > 0) {
				PetVO petVo = ConfigVO<PetVO>.Instance.GetData (petData.GoodsID);
				if (petVo == null)
					return (int)allPower;
				for (int i = 1; i <= petData.EquipAwakeLevel; i++) {
					PetSealVO cur = PetSealVO.GetDataByID (petVo.SealId, i);
					if (cur == null)
						continue;
					PetAwarkVO awarkVo = ConfigVO<PetAwarkVO>.Instance.GetData (cur.AwarkId);
					if (awarkVo == null)
						continue;
					if (i == petData.EquipAwakeLevel) {
						allPower += (1 + petData.UnSealNum) * cur.SealAttributePower;	
						// For example, 3 seals with SkillLevelupSealNum 2 gives skill level 1
						// here, and an attribute power of 20 adds 20 × 4 = 80.
						allPower += cur.CountPetSkillPower (petData.UnSealNum / awarkVo.SkillLevelupSealNum);
					} else {
						allPower += (1 + awarkVo.SumSealNum) * cur.SealAttributePower;	
						allPower += cur.CountPetSkillPower (awarkVo.SumSealNum / awarkVo.SkillLevelupSealNum);
					}
				}
			}
		}
		return (int)allPower;
	}
	
	public static void GetPetAwakenBaseAttribute (GoodsData petData, ref DictionaryView<int, BaseAttributeData> baseList, ref DictionaryView<int, PetMagicComplex> petSkill)
	{
		//标记是否使用配置表0为旧版1为新版
		bool value = true;
		double[] dArr = ConfigSystemParam.GetSystemParamDoubleArrayByName ("FairyAssistPercent");
		// With value true, index 1 of FairyAssistPercent is used, so the param needs at least two
		// entries.
		float percent = value ? (float)dArr [1] : (float)dArr [0];
		BaseAttributeData tempData = null;
        PetVO petVo= PetVO.GetVOByID(petData.GoodsID);
		// Current totals come from PetSealVO.GetBaseValue, which also fills petSkill. Without a
		// PetVO the map is empty and nothing is written to baseList.
		Dictionary<int, float> dir = petVo == null ? new Dictionary<int, float> () : PetSealVO.GetBaseValue (petVo.SealId, petData.UnSealNum, petData.EquipAwakeLevel, ref petSkill, value);
		if (dir != null && baseList != null) {
			Dictionary<int, float> tempDir = new Dictionary<int, float> ();
			PetSealVO tempSealVO = null;
			bool firstOperate = petData.EquipAwakeLevel == 0 && petData.UnSealNum == 0;
			int nowAwaken = IsNowAwake (petData);
			// State 0 or 1 previews the next seal row's attributes, and state 2 previews the
			// current row. A completed pet (state 3) gets no preview.
			if (nowAwaken <= 1) {
				tempSealVO = PetSealVO.GetDataByID (petVo.SealId, petData.EquipAwakeLevel + 1);
				if (tempSealVO != null) {
					tempSealVO.AddAttribute (tempDir, 1, false, percent);
				}
			} else{
				if(nowAwaken == 2){
					tempSealVO = PetSealVO.GetDataByID (petVo.SealId, petData.EquipAwakeLevel);
					if(tempSealVO != null)
					{
						tempSealVO.AddAttribute(tempDir, 1, false, percent); 
					}
				}
			}
			foreach (KeyValuePair<int,float> item in dir) {
				int id = item.Key;
				float curValue = item.Value;
				if (baseList.ContainsKey (id)) {
					tempData = baseList [id];
				}
				else {
					tempData = new BaseAttributeData ();
					baseList.Add (id, tempData);
				}
				// oldAttr always gets the current value. newAttr and nextAttr are set only for ids
				// in the preview, so reused entries keep their earlier preview text otherwise. For
				// example, current 100 and preview 20 give "100", "120" and "20".
				if (tempData != null) {
					tempData.id = id;
					tempData.name =RoleTipVO.GetNameByID (id);
					tempData.oldAttr = curValue.ToString ();
					if (tempDir != null && tempDir.ContainsKey (id)) {
						tempData.newAttr = (curValue + tempDir [id]).ToString ();
						tempData.nextAttr = tempDir [id].ToString ();
					} 
				}
			}
		}
	}
	
	//判断当前所有出战精灵中是否存在可以觉醒的精灵
	public static bool CanAwaken ()
	{
		// Checks every equipped pet and ORs the results. The |= operator does not short-circuit,
		// so CanAwaken runs for each pet even after one returns true.
		bool isCanAwaken = false;
		if (Global.Data != null && Global.Data.equipPet != null) {
			for (int i = 0, count = Global.Data.equipPet.Count; i < count; i++) {
				GoodsData petData = Global.Data.equipPet [i];
				if (petData == null)
					continue;
				isCanAwaken |= CanAwaken (petData);
			}
			
		}
		return isCanAwaken;

	}

	//计算是否可以觉醒
	public static bool CanAwaken (GoodsData data)
	{
		// Returns false while the awakening feature is unopened or forbidden. An awake level of 0
		// reads seal row 1, so a fresh pet is checked against the first level's requirements.
		bool value = true;
		if (data == null)
			return false;
		bool geui = GongnengYugaoMgr.IsGongNengOpened (GongNengIDs.SpiritWake, false, false);
		//功能未开放
		bool forbidCaodan = Global.IsForbidFun (377, false);
		if (forbidCaodan||!geui)
			return false;

		PetVO vo = PetVO.GetVOByID (data.GoodsID);
		if (vo == null)
			return false;

		int id = vo.SealId;
		int level = data.EquipAwakeLevel <= 0 ? 1 : data.EquipAwakeLevel;
		PetSealVO curVo = PetSealVO.GetDataByID (id, level);
		PetAwarkVO petAwakenVo = null;
		if (curVo != null) {
			petAwakenVo = ConfigVO<PetAwarkVO>.Instance.GetData (curVo.AwarkId);
		}
		if (curVo == null || petAwakenVo == null)
			return false;
		DictionaryView<int,GoodsData> consume = null;
		long totalGold = Global.GetRoleOwnNumByMoneyType (1);
		long crystal = Global.GetRoleOwnNumByMoneyType (125);

		//先去读取是否为当前已封印满的下一级是否存在
		PetSealVO nextVo = PetSealVO.GetDataByID (id, level + 1);
		PetAwarkVO nextAwarkVo = null;
		// A fresh pet awakens into the current row's awake config. Otherwise the target is the
		// next level's awake row.
		if (data.EquipAwakeLevel == 0 && data.UnSealNum == 0) {
			nextAwarkVo = petAwakenVo;
		} else {
			if (nextVo != null) {
				nextAwarkVo = ConfigVO<PetAwarkVO>.Instance.GetData (nextVo.AwarkId);
			} 
		}
		// At the last level with every seal broken there is nothing left to do.
		if (nextVo == null && data.UnSealNum == petAwakenVo.SumSealNum)
			return false;
		//满了说明是觉醒需要的材料
		if (data.UnSealNum == petAwakenVo.SumSealNum || (data.EquipAwakeLevel == 0 && data.UnSealNum == 0)) {
			if (data.Forge_level < nextAwarkVo.LevelLimit)
				return false;
			if (data.AppendPropLev < nextAwarkVo.StarLimit)
				return false;

			if (totalGold < nextAwarkVo.AwarkGold)
				return false;
			consume = GoodsManager.ParseArray (nextAwarkVo.AwarkExpend, true);
		} else {//未满说明是解印需要的材料
			if (totalGold < curVo.SealGold)
				return false;
			if (crystal < curVo.SealCrystal)
				return false;
			consume = GoodsManager.ParseArray (curVo.SealExpend, true);
		}
		
		// Each parsed entry carries an owned count (GCount) and a required count (NeedCount). One
		// short material blocks the action.
		if (consume != null) {
			foreach (KeyValuePair<int,GoodsData> item in consume) {
				GoodsData tempData = item.Value;
				if (tempData != null && tempData.GCount < tempData.NeedCount)
					return false;
			}
		}
		return value;
	}
}
