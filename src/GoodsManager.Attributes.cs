/*
 * Turns equipment config and item data into display strings and per-attribute integer tables, and
 * holds related checks on the current role's gear, fruits, pets and gems. Attribute values start
 * in the GoodVO config arrays. GetAttributeAddBaseValue turns each into a final value and also
 * writes it into the goods' propDir. GetGoodsBasicAttribute collects those values into
 * dictionaries, which CalculatAttribute can then add or subtract. Excellent-attribute entries use
 * a store key packed as propKey*1000+id, which the helpers in the 属性打孔 region encode and decode.
 * EquipIsOutEffect fills the shared outEffectEquip list that ShowOutEquipTip reads, so the check
 * must run before the tip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Data;
using Server.Data;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// 物品数据管理类
/// </summary>
public partial class GoodsManager
{
    /// <summary>
    /// 得到至羽的属性字符串
    /// </summary>
    /// <param name="flag">属性枚举</param>
    /// <param name="value">属性值，如果属性为百分比，则value为0.1、0.3、0.5这样的值</param>
    /// <param name="key">属性枚举总值</param>
    /// <returns></returns>
    public static string GetZhuoyuePropStrWithColor(int flag, double value, long key = -1)
    {
        // ret starts as an empty string, so a flag with no RoleTipVO entry returns "" rather than
        // null.
        string ret = string.Empty;

        RoleTipVO roleTipVO = ConfigVO<RoleTipVO>.Instance.GetData((int)flag);
        if (roleTipVO == null)
            return ret;

        string colorStr = string.Empty;
        // A colour prefix is only looked up when a non-negative key is given; with the default -1
        // the fixed [83f198] tag is used below, and each string ends with the closing [-] tag.
        if (key >= 0)
            colorStr = ExcellentPropVO.GetColorByKey((int)key, value);
        string propName = roleTipVO.Name;

        //int类型的类型
        if (RoleTipVO.IsInt((int)flag))
        {
            // Integer-type props print the raw value, so value 25 gives "Name  +25".
            if (!string.IsNullOrEmpty(colorStr))
                ret = string.Format(colorStr + "{0}  +{1}[-]", propName, value);
            else
                ret = string.Format("[83f198]{0}  +{1}[-]", propName, value);
        }
        else
        {
            // Percentage props arrive as fractions: value 0.153 becomes 15.3 and "f1" formats it
            // with one decimal, giving "Name  +15.3%".
            double realValue = value * 100;
            if (!string.IsNullOrEmpty(colorStr))
                ret = string.Format(colorStr + "{0}  +{1}%[-]", propName, realValue.ToString("f1"));
            else
                ret = string.Format("[83f198]{0}  +{1}%[-]", propName, realValue.ToString("f1"));
        }

        return ret;
    }

    /// <summary>
    /// 得到至羽的属性字符串
    /// </summary>
    /// <param name="flag">属性枚举</param>
    /// <param name="value">属性值，如果属性为百分比，则value为0.1、0.3、0.5这样的值</param>
    /// <returns></returns>
    public static string GetFuMoZhuoYuePropStr(int flag, double value)
    {
        string ret = string.Empty;
        // flag indexes the name array directly, so it must be a valid index into
        // ZhuoyuePropIndexChineseNames.
        string propName = AldaRix.GameEngine.Logic.ZhuoyuePropIndexes.ZhuoyuePropIndexChineseNames[flag];
        // Unlike GetZhuoyuePropStrWithColor, no colour tag is added and value*100 is formatted
        // without a fixed decimal count.
        ret = string.Format("{0}  +{1}%", propName, value * 100);
        return ret;
    }

    /// <summary>
    /// 得到至羽的属性字符串列表
    /// </summary>
    /// <param name="goodData"></param>
    /// <returns></returns>
    public static List<string> GetZhuoYueAttribute(GoodsData goodData)
    {
        List<string> dataList = new List<string>();

        // Null goods or a null dictionary give null, but an empty dictionary gives an empty list,
        // so callers must handle both results.
        if (goodData == null || goodData.ExcellenceDic == null)
        {
            return null;
        }

        foreach (var item in goodData.ExcellenceDic)
        {
            // Each store key is reduced to its ID (key % 1000) before formatting, and entries that
            // format to an empty string are dropped.
            string propStr = GetZhuoyuePropStr(GetIDByStoreKey(item.Key), item.Value);
            if (!string.IsNullOrEmpty(propStr))
            {
                dataList.Add(propStr);
            }
        }


        return dataList;
    }

    /// <summary>
    /// 得到属性值
    /// </summary>
    /// <param name="zhuoyueDir"></param>
    /// <returns></returns>
    public static List<string> GetZhuoYueAttribute(Dictionary<long, double> zhuoyueDir)
    {
        // Unlike the GoodsData overload, an empty dictionary also yields null here.
        if (zhuoyueDir == null || zhuoyueDir.Count <= 0)
        {
            return null;
        }

        List<string> dataList = new List<string>();

        foreach (var item in zhuoyueDir)
        {
            string propStr = GetZhuoyuePropStr(GetIDByStoreKey(item.Key), item.Value);
            if (!string.IsNullOrEmpty(propStr))
            {
                dataList.Add(propStr);
            }
        }

        return dataList;
    }

    /// <summary>
    /// 得到炼金装备某洗练属性的值
    /// </summary>
    /// <param name="gd"></param>
    /// <param name="extPropIndexes"></param>
    /// <returns></returns>
    static int GetGoodsWashProps(GoodsData gd, int extPropIndexes)
    {
        // The goods' own equip slot selects the role's per-part data; a slot with no entry gives
        // 0.
        int fenLei = (int)GetEquipPositionMySelf(gd);
        if (!AldaRix.GameEngine.Logic.Global.Data.roleData.RoleEquipPartDataDic.ContainsKey(fenLei))
        {
            return 0;
        }
        // A null enchant_props map and a missing index both give 0; a stored value is truncated to
        // int.
        if (AldaRix.GameEngine.Logic.Global.Data.roleData.RoleEquipPartDataDic[fenLei].enchant_props != null && AldaRix.GameEngine.Logic.Global.Data.roleData.RoleEquipPartDataDic[fenLei].enchant_props.ContainsKey(extPropIndexes))
        {
            return (int)AldaRix.GameEngine.Logic.Global.Data.roleData.RoleEquipPartDataDic[fenLei].enchant_props[extPropIndexes];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 得到装备的属性
    /// </summary>
    /// <param name="gd"></param>
    static Dictionary<int, int> GetGoodsBasicAttribute(GoodsData gd, bool isSelfData = true, RoleEquipData RoleEquipPartData = null, bool isExceptQianghua = false)
    {
        // Null goods give null, while an unknown GoodsID gives an empty dictionary.
        if (gd == null)
        {
            return null;
        }
        Dictionary<int, int> dic = new Dictionary<int, int>();
        double[] equipProps;
        GoodVO dataG = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);

        if (dataG == null)
        {
            return dic;
        }
        equipProps = dataG.EquipProps;

        // The double-to-int delegate is kept in the shared field bny and built only on first use,
        // so later calls reuse it; it truncates each value toward zero.
        if (bny == null) {
	        bny = delegate(Double d)
	        {
		        return (int)d;
	        };
        }
        int[] allpros = Array.ConvertAll(equipProps, bny);
        // Only a config array of exactly 237 entries is processed; any other length returns an
        // empty dictionary. Resulting layout: 1..236 base props, 0 combat power, 237 luck, 238 and
        // 239 zeroed, 240+ID excellent props.
        if (allpros.Length == 237)	// 目前设计有255-18=237个属性
        {
            // 存装备基础属性
            for (int i = 1; i < 237; ++i)
            {
                // Base values use isMySelf true, forge and zhuling levels 0 and the forge bonus
                // included, whatever this method's own arguments are. Each call also overwrites
                // the matching entry in gd.propDir.
                dic[i] = GetAttributeAddBaseValue(gd, allpros, i, true, 0, 0, false);
            }
            // 重新计算战力
            if (RoleEquipPartData != null)
            {
                // Key 0 holds combat power. When part data is given, that slot's forge level,
                // zhuling level and enchant props feed the calculation.
                dic[0] = (int)GetGoodsDataZhanLi(
                                         gd, isSelfData, // 是自己装备
                                         RoleEquipPartData.byForge_lv, // 洗练等级
                                         RoleEquipPartData.byZhuling_lv, // 追连等级
                                         // 附魔
                                         RoleEquipPartData.enchant_props, false, null, isExceptQianghua);
            }
            else
            {
                // Without part data, 1000 is passed for both levels and no enchant props are used.
                dic[0] = (int)GetGoodsDataZhanLi(
                                       gd, isSelfData, // 是自己装备
                                       1000, // 洗练等级
                                       1000, // 追连等级
                                       // 附魔
                                       null, false, null, isExceptQianghua);
            }

            // 存装备幸运属性
            dic[237] = gd.Lucky;

            // 删除成功率
            dic[238] = 0;

            // 删除回收价格
            dic[239] = 0;

            // 存卓越属性信息
            int count = 240;
            // Excellent entries are stored at 240+ID, scaled by 1000 and truncated, so ID 5 with
            // value 0.123 gives dic[245]=123. IDs of 0 or below are skipped, and the first entry
            // per ID is kept.
            if (gd.ExcellenceDic != null)
            {
                foreach (var item in gd.ExcellenceDic)
                {
                    int extPropID = GetIDByStoreKey(item.Key);
                    if (extPropID <= 0) continue;
                    if (!dic.ContainsKey(count + extPropID))
                    {
                        dic[count + extPropID] = (int)(item.Value * 1000);
                    }
                }
            }

            // 存临时属性
            if (gd.WashProps != null)
            {
                // WashProps is read as flat key/value pairs, so it must hold an even number of
                // entries. Only keys already present are increased; other keys are ignored.
                for (int i = 0; i < gd.WashProps.Count; i += 2)
                {
                    int key = (int)gd.WashProps[i];
                    int val = (int)gd.WashProps[i + 1];
                    if (dic.ContainsKey(key))
                    {
                        dic[key] += val;
                    }
                }
            }
        }
        return dic;
    }

    /// <summary>
    /// 计算属性
    /// </summary>
    static Dictionary<int, int> CalculatAttribute(Dictionary<int, int> addDtc, Dictionary<int, int> beaddDtc, string type = "JIAN")
    {
        // If either input is null the other one is returned as is, without copying, and it may
        // itself be null.
        if (addDtc == null || beaddDtc == null)
        {
            return addDtc != null ? addDtc : beaddDtc;
        }
        Dictionary<int, int> retDtc = new Dictionary<int, int>();
        // "JIA" combines keys 0..239 one by one, so both dictionaries must hold every one of those
        // keys or the indexer throws. Key 239 is combined with XOR instead of being added.
        if ("JIA" == type)
        {
            for (int i = 0; i < 240; ++i)
            {
                if (i == 239)
                {
                    retDtc[i] = addDtc[i] ^ beaddDtc[i];
                }
                else
                {
                    retDtc[i] = addDtc[i] + beaddDtc[i];
                }
            }
        }
        else if ("JIAN" == type)
        {
            // "JIAN", the default, returns addDtc minus beaddDtc over the union of keys, with a
            // missing key counted as 0. For example, {1:10,2:5} minus {2:3,7:4} gives
            // {1:10,2:2,7:-4}. Missing keys are inserted into both input dictionaries with value
            // 0, so the callers' dictionaries are changed.
            foreach (var item in addDtc)
            {
                int key = item.Key;

                if (!addDtc.ContainsKey(key))
                {
                    addDtc.Add(key, 0);
                }
                if (!beaddDtc.ContainsKey(key))
                {
                    beaddDtc.Add(key, 0);
                }
                retDtc[key] = addDtc[key] - beaddDtc[key];
            }
            foreach (var item in beaddDtc)
            {
                int key = item.Key;
                if (!addDtc.ContainsKey(key))
                {
                    addDtc.Add(key, 0);
                }
                if (!beaddDtc.ContainsKey(key))
                {
                    beaddDtc.Add(key, 0);
                }
                retDtc[key] = addDtc[key] - beaddDtc[key];
            }
        }
        return retDtc;
    }

    /// <summary>
    /// 得到装备某项属性的最终值（基础属性、卓越加成、强化加成、附魔属性）
    /// </summary>
    /// <param name="gd"></param>
    /// <param name="da"></param>
    /// <param name="extPropIndex"></param>
    static int GetAttributeAddBaseValue(GoodsData gd, int[] da, int extPropIndex, bool isMySelf = true, int qianghuaLevel = 1000, int zhulingLevel = 1000, bool isExceptQianghua = false)
    {
        double value = da[extPropIndex];
        // A non-positive config value returns 0 at once and leaves propDir untouched.
        if (value <= 0) return 0;
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
        // 取装备至羽属性
        int categoriy = GoodVOLogic.GetCategoriyByGoodsID(gd.GoodsID);
        // Categories 9 and 10 get no excellent-rate bonus; every other category uses
        // EquipManager's rate for the goods.
        double zhuoyueAttributeRates = categoriy == 10 || categoriy == 9 ? 0 : EquipManager.GetZhuoYueAddRates(gd);

        double qianghuaBaseValue = 0;
        if (!isExceptQianghua)
        {
            qianghuaBaseValue = EquipManager.GetEquipForgeAddBaseValue(gd, extPropIndex, isMySelf, qianghuaLevel);
        }
        double baseAttr = da[extPropIndex] * (1 + zhuoyueAttributeRates);
        // Worked example: base 100, rate 0.2 and forge factor 0.5 give baseAttr 120 and
        // qianghuaAttr 120*0.5+3=63, so a listed index returns 183. The +3 applies only when the
        // forge factor is positive.
        double qianghuaAttr = baseAttr * qianghuaBaseValue + (qianghuaBaseValue > 0 ? 3 : 0);

        // Only the indexes listed first use baseAttr+qianghuaAttr. The second group is replaced by
        // enchant values, and every other index keeps its raw config value.
        switch (extPropIndex)
        {
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 13:
            case 18:
            case 19:
            case 47:
            case 48:
                // 基础值加卓越加成，再加强化加成（追零加属性的百分比为 0）
                value = baseAttr + qianghuaAttr;
                break;
            case 27:
            case 40:
            case 44:
            case 45:
            case 46:
                {
                    // 附魔属性，取玩家身上对应部位的附魔值
                    double extAdd = 0;
                    // Enchant values are counted only for the player's own goods with a config
                    // entry; otherwise these indexes come out as 0.
                    if (goodVO != null && isMySelf)
                    {
                        // Position i in FomoMaxValue pairs with the prop index at the same
                        // position in this table. Only positions with a nonzero max, inside the
                        // table, and matching extPropIndex add to the total; for index 45 that is
                        // position 3.
                        int[] fumoPropIndexes = new int[] { 13, 27, 38, 45, 46, 18, 19, 44 };
                        // FumoData must contain the goods' XiLian key, and the role must have part
                        // data with a non-null enchant_props for this slot.
                        List<int> fumoArry = DataManager.FumoData[goodVO.XiLian].FomoMaxValue;
                        int site = (int)GetEquipPositionMySelf(gd);
                        for (int i = 0; i < fumoArry.Count; i++)
                        {
                            if (fumoArry[i] == 0 || i >= fumoPropIndexes.Length)
                                continue;
                            int propIndex = fumoPropIndexes[i];
                            if (propIndex != extPropIndex)
                                continue;
                            if (Global.Data.roleData.RoleEquipPartDataDic[site].enchant_props.ContainsKey(propIndex))
                            {
                                extAdd += Global.Data.roleData.RoleEquipPartDataDic[site].enchant_props[propIndex];
                            }
                        }
                    }
                    value = extAdd;
                    break;
                }
        }
        // Every computed value is cached in gd.propDir and overwrites any earlier value, so
        // computing an attribute changes the goods object.
        if (gd.propDir.ContainsKey(extPropIndex))
        {
            gd.propDir[extPropIndex] = (int)value;
        }
        else
        {
            gd.propDir.Add(extPropIndex, (int)value);
        }
        return (int)value;
    }
    /// <summary>
    /// 获取锻造最大等级
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public static int GetMaxQiangHuaLevel(int quality)
    {
        // The parameter is read as "quality,max|quality,max". The first pair with a matching
        // quality wins, so "3,15|4,20" with quality 4 gives 20. Pairs that do not split into two
        // parts are skipped, and non-numeric parts make int.Parse throw.
        string value = ConfigSystemParam.GetSystemParamByName("QiangHuaMax", true);
        if (!string.IsNullOrEmpty(value))
        {
            string[] groupStr = value.Split('|');
            if (groupStr != null && groupStr.Length > 0)
            {
                for (int i = 0; i < groupStr.Length; i++)
                {
                    string[] tempNode = groupStr[i].Split(',');
                    if (tempNode != null && tempNode.Length == 2)
                    {
                        int tempQuality = int.Parse(tempNode[0]);
                        int maxLevel = int.Parse(tempNode[1]);
                        if ((int)tempQuality == quality)
                        {
                            return (int)maxLevel;
                        }
                    }
                }
            }
        }
        // Fallback when the parameter is missing or no pair matches the quality.
        return 13;
    }

    /// <summary>
    /// 获取宠物信息
    /// </summary>
    /// <param name="goodsList"></param>
    /// <param name="dbIdd"></param>
    /// <returns></returns>
    public static GoodsData GetPetByDBId(List<GoodsData> goodsList, long dbIdd)
    {
        if (goodsList == null || goodsList.Count <= 0)
        {
            return null;
        }
        // Linear search by database Id that returns the first match; list elements must not be
        // null.
        for (int i = 0; i < goodsList.Count; i++)
        {
            GoodsData goodsData = goodsList[i];
            if (goodsData.Id == dbIdd)
            {
                return goodsData;
            }
        }
        return null;
    }

    /// <summary>
    /// 根据服务器发过来的物品ID查找GoodsData
    /// </summary>
    /// <param name="goodsList"></param>
    /// <param name="goodsId"></param>
    /// <returns></returns>
    public static GoodsData GetPetByID(List<GoodsData> goodsList, int goodsId)
    {
        if (goodsList == null || goodsList.Count <= 0)
        {
            return null;
        }
        // Matches on config GoodsID, so if several copies share it, the first one in list order is
        // returned.
        for (int i = 0; i < goodsList.Count; i++)
        {
            GoodsData goodsData = goodsList[i];
            if (goodsData.GoodsID == goodsId)
            {
                return goodsData;
            }
        }
        return null;
    }

    /// <summary>
    /// 设置宠物星级
    /// </summary>
    /// <param name="goodsId"></param>
    public static void SetStarLevel(long goodsId, int starLevel)
    {
        // Every pet with this Id is updated rather than only the first, then the pet star tip is
        // refreshed; allPet must not be null.
        List<GoodsData> tmpList = AldaRix.GameEngine.Logic.Global.Data.allPet;
        for (int i = 0; i < tmpList.Count; i++)
        {
            if (tmpList[i].Id == goodsId)
                tmpList[i].AppendPropLev = starLevel;
        }
        ActivityTipManager.PetStarTip();
    }

    public static bool isChangeFruit(EquipPropsData oldData, EquipPropsData nowData)
    {
        // A null on either side counts as no change; otherwise a difference in any of the four
        // TEMP attributes counts as a change.
        if (oldData == null || nowData == null)
            return false;
        if (oldData.TEMPStrength != nowData.TEMPStrength)
            return true;

        if (oldData.TEMPIntelligsence != nowData.TEMPIntelligsence)
            return true;

        if (oldData.TEMPDexterity != nowData.TEMPDexterity)
            return true;

        if (oldData.TEMPConstitution != nowData.TEMPConstitution)
            return true;

        return false;
    }

    public static bool haveFruit()
    {
        int stre = 6401;
        int mon = 6402;
        int phy = 6403;
        int intel = 6404;
        // The role's occupation decides which of stre or phy is checked. BOTH_MALE_ID uses phy
        // when MjsOccupat is 1 and stre otherwise. The mon and intel IDs are then checked for
        // every occupation.
        int oc = Global.Data.roleData.Occupation;

        if (oc == (int)Occupation.WARRIOR_FEMALE_ID || oc == (int)Occupation.WARRIOR_MALE_ID)
        {
            // Each check needs at least one item in stock and CanShowRedPoint to allow it; the
            // first passing check returns true.
            if (GetTotalGoodsCountByID(stre) > 0 && CanShowRedPoint(stre, -1))
                return true;
        }
        else if (oc == (int)Occupation.MAGE_FEMALE_ID || oc == (int)Occupation.MAGE_MALE_ID)
        {
            if (GetTotalGoodsCountByID(phy) > 0 && CanShowRedPoint(phy, -1))
                return true;
        }
        else if (oc == (int)Occupation.BOTH_MALE_ID)
        {
            if (Global.Data.roleData.MjsOccupat == 1)//mjs职业
            {
                if (GetTotalGoodsCountByID(phy) > 0 && CanShowRedPoint(phy, -1))
                    return true;
            }
            else
            {
                if (GetTotalGoodsCountByID(stre) > 0 && CanShowRedPoint(stre, -1))
                    return true;
            }
            
        }

        if (GetTotalGoodsCountByID(mon) > 0 && CanShowRedPoint(mon, -1))
            return true;

        if (GetTotalGoodsCountByID(intel) > 0 && CanShowRedPoint(intel, -1))
            return true;

        return false;
    }

    public static bool haveFruitYS()
    {
        int count = YSGuoShiArr.Length;

        // The level requirement of the first ID in YSGuoShiArr gates all of them. A role below
        // that level gets false without any counts being checked, and the array must not be empty.
        GoodVO data = ConfigVO<GoodVO>.Instance.GetData(YSGuoShiArr[0]);
        if(data != null && data.ToLevel > Global.Data.roleData.Level)
            return false;
        
        for (int i = 0; i < count; i++)
        {
            int gsId = YSGuoShiArr[i];

            if (GetTotalGoodsCountByID(gsId) > 0 && CanShowRedPoint(gsId, -1))
                return true;
        }
        return false;
    }
    public static bool isChangeFruitYS(EquipPropsData oldData, EquipPropsData nowData)
    {
        // Nulls count as no change, and so does an empty new dictionary, even when the old one had
        // entries.
        if (oldData == null || nowData == null || oldData.DicElementFruitUseNum == null || nowData.DicElementFruitUseNum == null)
            return false;


        if (nowData.DicElementFruitUseNum.Count == 0)
        {
            return false;
        }

        // A different entry count is a change; with equal counts, any new key missing from the old
        // data or holding a different value is a change.
        if(oldData.DicElementFruitUseNum.Count != nowData.DicElementFruitUseNum.Count)
        {
            return true;
        }

        var fruitUseItr = nowData.DicElementFruitUseNum.GetEnumerator();
        while (fruitUseItr.MoveNext())
        {
            if(oldData.DicElementFruitUseNum.ContainsKey(fruitUseItr.Current.Key))
            {
                if (oldData.DicElementFruitUseNum[fruitUseItr.Current.Key] != fruitUseItr.Current.Value)
                    return true;
            }
            else
            {
                return true;
            }
        }

        return false;
    }

    public static bool CanWearEquip(int goodsId)
    {
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(goodsId);
        // Unknown goods cannot be worn. Only positive requirements are compared, using the
        // BaseAttribPlus values, and intelligence is not checked here.
        if (vo == null) return false;
        if (vo.Strength > 0)
        {
            int value = (int)Global.GetCurrentRoleProp((int)CurrentRolePropCategoryEnum.BaseAttribPlus, (int)GamePlayerProcessEnum.Strength);
            if (value < vo.Strength) return false;
        }
        if (vo.Dexterity > 0)
        {
            int value = (int)Global.GetCurrentRoleProp((int)CurrentRolePropCategoryEnum.BaseAttribPlus, (int)GamePlayerProcessEnum.Dexterity);
            if (value < vo.Dexterity) return false;
        }
        if (vo.Constitution > 0)
        {
            int value = (int)Global.GetCurrentRoleProp((int)CurrentRolePropCategoryEnum.BaseAttribPlus, (int)GamePlayerProcessEnum.Constitution);
            if (value < vo.Constitution) return false;
        }
        
        return true;
    }

    public static string GetGoodsIconName(int id)
    {
        GoodVO node = ConfigVO<GoodVO>.Instance.GetData(id);
        if (node != null)
        {
            // The icon path is built from the config IconCode rather than from the goods ID;
            // unknown IDs give an empty string.
            return string.Format("NetImages/GameRes/MU2Images/Goods/{0}.png", node.IconCode);
        }
        return string.Empty;
    }


    /// <summary>
    /// 魂器自动升级检测
    /// </summary>
    /// <param name="data"></param>
    public static void AutoEat(GoodsData data)
    {
        // A null item looks up ID 0 and then returns at the guard below.
        var temp = ConfigVO<GoodVO>.Instance.GetData(data == null ? 0 : data.GoodsID);

        //获取物品基本信息
        if (temp == null || data == null || data.GCount == 0 || 0 < data.Using || data.Site != 0 || temp.BeiBaoType != 1)
            return;

        // The command starts as "RoleID:" and gets the item Id appended. If GetRealHunQiCmd
        // reduces it to empty or to the bare prefix, nothing is sent.
        string cmd = Global.Data.roleData.RoleID + ":";

        if (CanEat(data))
        {
            //最高数据
            int curSuit = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.HunQiSuit);
            int curStar = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.HunQiStar);
            int maxSuit;
            int maxStar;
            HunQiVO.GetMaxSuitAndSatr(out maxSuit, out maxStar);

            //最高阶层后自动出售
            if (curSuit == maxSuit && curStar == maxStar)
            {
                GameInstance.Game.SpriteOneKeyQuickSaleOut(2, data.Id.ToString(), 1);
            }
            else
            {
                cmd += data.Id;
                
                //检测真正的魂器祭祀 (仅魂器进行角色魂器判断、角色魂器外的物品自动分解不受影响)
                cmd = GetRealHunQiCmd(cmd);

                //检测通过自动升级魂器
                if (!string.IsNullOrEmpty(cmd) && !cmd.Equals(Global.Data.roleData.RoleID + ":"))
                    GameUIFrameLogic.GetInstance().SendMessage(TCPGameServerCmds.CMD_SPR_HUNQI_LVL_UP, cmd);
            }
        }
    }

    /// <summary>
    /// 是否可以吃
    /// </summary>
    /// <returns></returns>
    static bool CanEat(GoodsData goodsData)
    {
        if (goodsData == null)
            return false;

        //是否使用游戏内自动锻造功能
        if (!Global.Data.SysSetting.eatBai && !NewBuffManager.IsInVipTryTime)
            return false;

        //是否达到锻造顶级
        if (goodsData.Forge_level >= 3)
            return false;

        //拾取标记不为1的物品不处理
        if (goodsData.nIsPick != 1)
            return false;

        //是否觉醒物品
        if (goodsData.EquipAwakeLevel > 0)
            return false;

        //是否是有等级的宝石
        var baoshiDic = GetBaoShiInfo(goodsData);
        if (baoshiDic != null && baoshiDic.Count > 0)
        {
            foreach (var item in baoshiDic)
            {
                // Any gem at level 10 or above keeps the item.
                if (item.Value >= 10)
                    return false;
            }
        }

		int goodsId = goodsData.GoodsID;
        int calegory = GoodVOLogic.GetCategoriyByGoodsID(goodsId);

        //判断是武器和装备
        if (calegory >= (int)EquipCategoriy.MinCategoriy && calegory < (int)EquipCategoriy.MaxCategoriy)
        {
            //判断评分损失和能否穿戴
            int score = (int)SetEquipGoodsZhanLiStat(null, goodsData, false, null);
            // Gear with a positive score from SetEquipGoodsZhanLiStat that is both wearable and
            // identified is kept; in every other case it falls through to the quality checks.
            bool canUse = CanUseGoods(goodsData.GoodsID, false, true, true, null);

            if (score > 0)
            {
                if (canUse && goodsData.nIdentified == 1)
                    return false;
            }
        }
        //坐骑装备
        else if(EquipManager.IsMountEquip(goodsId))
        {
            //战力损失
            if(CompareMountEquipZhanLi(goodsData) > 0)
                return false;
        }

        //判断是否道具 （道具分解）
        if (calegory == (int)EquipCategoriy.DaoJu)
        {
            return false;
        }
        
        //品阶自动分解判断
        var temp = ConfigVO<GoodVO>.Instance.GetData(goodsId);
        // Quality Fiery and above is never processed. temp is not null-checked here; AutoEat's
        // guard has already checked it.
        if (temp.GoodsQuality >= (int)AldaRix.GameEngine.Logic.GoodsQualities.Fiery)
        {
            return false;
        }
        // Each quality from 0 to 5 is gated by its own setting, except qualities 0 and 1, which
        // share eatlv. Any other quality gives false.
        bool eat = ((temp.GoodsQuality == 0 && Global.Data.SysSetting.eatlv) || 
                    (temp.GoodsQuality == 1 && Global.Data.SysSetting.eatlv) || 
                    (temp.GoodsQuality == 2 && Global.Data.SysSetting.eatLan) || 
                    (temp.GoodsQuality == 3 && Global.Data.SysSetting.eatZi) || 
                    (temp.GoodsQuality == 4 && Global.Data.SysSetting.eatCheng) || 
                    (temp.GoodsQuality == 5 && Global.Data.SysSetting.eatHong));
        return eat;
    }

    /// <summary>
    /// 判断已穿戴的觉醒装备是否满足神格等级要求
    /// </summary>
    public static bool EquipIsAwakenEffect()
    {
        // Returns false as soon as any worn awakened item needs a higher ShenGeLimit than the
        // role's GodHeadLevel. Missing role data or goods list gives true.
        var roleData = Global.Data != null ? Global.Data.roleData : null;
        if (roleData != null && roleData.GoodsDataList != null)
        {
            foreach (var goods in roleData.GoodsDataList)
            {
                if (goods != null)
                {
                    if (goods.Using > 0 && goods.EquipAwakeLevel > 0)
                    {
                        var jueXing = EquipJueXingVO.GetDataByID(goods.EquipAwakeLevel);
                        if (jueXing != null)
                        {
                            if (roleData.GodHeadLevel < jueXing.ShenGeLimit)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// 装备是否失效
    /// </summary>
    /// <returns>true:装备生效</returns>
    public static bool EquipIsOutEffect()
    {
        // With nothing equipped, the shared list is cleared and false is returned, the same result
        // as a failed requirement.
        Dictionary<long, GoodsData> clothesDataDict = GetUsingGoodsDataList();
        if (clothesDataDict == null || clothesDataDict.Count <= 0)
        {
            if (outEffectEquip != null)
            {
                outEffectEquip.Clear();
            }
            return false;
        }
        // outEffectEquip is rebuilt on every call. The loop stops at the first failing item, so
        // the list holds at most one entry.
        if (outEffectEquip != null && outEffectEquip.Count > 0)
        {
            outEffectEquip.Clear();
        }
        if (outEffectEquip == null)
        {
            outEffectEquip = new List<GoodsData>();
        }
        foreach (KeyValuePair<long, GoodsData> kvp in clothesDataDict)
        {
            if (kvp.Value == null)
            {
                continue;
            }
            //装备基本信息
            GoodVO temp = ConfigVO<GoodVO>.Instance.GetData(kvp.Value.GoodsID);

            //非装备属性跳过
            if (temp == null)
            {
                continue;
            }
            
            //所属分类
            int calegory = temp.Categoriy;

            //判断装备要求的属性是否大于当前属性
            if (calegory >= (int)EquipCategoriy.MinCategoriy && calegory < (int)EquipCategoriy.MaxCategoriy)
            {
                //判断各个属性生效情况
                if ((int)Global.GetCurrentRoleProp((int)CurrentRolePropCategoryEnum.BaseAttrPlusAdd, (int)GamePlayerProcessEnum.Strength) < temp.Strength)
                {
                    outEffectEquip.Add(kvp.Value);
                    return false;
                }
                if ((int)Global.GetCurrentRoleProp((int)CurrentRolePropCategoryEnum.BaseAttrPlusAdd, (int)GamePlayerProcessEnum.Intelligsence) < temp.Intelligence)
                {
                    outEffectEquip.Add(kvp.Value);
                    return false;
                }
                if ((int)Global.GetCurrentRoleProp((int)CurrentRolePropCategoryEnum.BaseAttrPlusAdd, (int)GamePlayerProcessEnum.Dexterity) < temp.Dexterity)
                {
                    outEffectEquip.Add(kvp.Value);
                    return false;
                }
                if ((int)Global.GetCurrentRoleProp((int)CurrentRolePropCategoryEnum.BaseAttrPlusAdd, (int)GamePlayerProcessEnum.Constitution) < temp.Constitution)
                {
                    outEffectEquip.Add(kvp.Value);
                    return false;
                }
            }
        }
        return true;
    }
    public static void ShowOutEquipTip()
    {
        // Shows the hint only when the last EquipIsOutEffect call recorded an item.
        if (outEffectEquip != null && outEffectEquip.Count > 0)
        {
            AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_SHUXINGDIANBUZUZHUANG2158"), 0,
                MainHintLogic.HintIconType.Goods);
        }
    }

    public static void ShowAwakenEquipTip()
    {
        // Shows the hint unconditionally, so callers check EquipIsAwakenEffect first.
        AldaRix.GameFramework.Logic.Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPAWAKEN_ERROR_LOSTSHENGE"), 0,
                MainHintLogic.HintIconType.Goods);
    }

    #region 属性打孔
    
    /// <summary>
    /// StoreKey对1000取余，则为ID值
    /// </summary>
    /// <param name="storeKey"></param>
    /// <returns></returns>
    public static int GetIDByStoreKey(long storeKey)
    {
        // For example, store key 12045 gives ID 45.
        return (int)(storeKey % 1000);
    }

    /// <summary>
    /// StoreKey除以1000，则为PropKey值
    /// </summary>
    /// <param name="storeKey"></param>
    /// <returns></returns>
    public static int GetExcellentPropKey(long storeKey)
    {
        // For example, store key 12045 gives prop key 12.
        return (int)(storeKey / 1000);
    }

    public static long CreateExcellentStoreKey(int ExcellentPropKey,int ExcellentPropID)
    {
        // CreateExcellentStoreKey(12, 45) gives 12045. The multiplication is done in int before
        // widening to long, so prop keys above 2147483 overflow.
        return (ExcellentPropKey * 1000) + ExcellentPropID;
    }
    #endregion

    #region 卸载宝石

    /// <summary>
    /// 判断当前物品是否带有宝石
    /// </summary>
    /// <param name="tmpData"></param>
    /// <returns></returns>
    public static List<GoodsData> HasGem(GoodsData tmpData)
    {
        // Null goods, an empty jewel string, or no gems in use all give an empty list.
        var list = new List<GoodsData>();
        if (tmpData == null || string.IsNullOrEmpty(tmpData.Jewellist))
        {
            return list;
        }

        var usingGemList = Global.Data.roleData.UsingGemGoodsList;
        if (usingGemList == null || usingGemList.Count <= 0)
        {
            return list;
        }
        // Hole values are split by '|'. Up to JEWEL_HOLE_MAX_NUM holes are read, and values above
        // MAX_JEWEL_ID are treated as database Ids looked up in the role's in-use gem list.
        var jewellist = tmpData.Jewellist.Split('|');
        for (int i = 1; i <= (int)JEWEL_HOLE_NUMS.JEWEL_HOLE_MAX_NUM; ++i)
        {
            if (jewellist.Length >= i)
            {
                var jewelID = Global.SafeConvertToInt64(jewellist[i - 1]);
                if (jewelID > (int)MiscDefine.MAX_JEWEL_ID)
                {
                    var itm = usingGemList.Find(x => x.Id == jewelID);
                    if (itm != null) list.Add(itm);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 一键卸载所有已镶嵌的宝石
    /// </summary>
    /// <param name="tmpData"></param>
    public static void UnloadGem(List<GoodsData> tmpData, Action callBack = null)
    {
        // Every gem-holding hole across all goods is counted. For example, two items with 2 and 1
        // gems need 3 free bag slots. tmpData and each item's Jewellist must not be null.
        var tmpEnumer = tmpData.GetEnumerator();
        List<GoodsData> withForgeList = new List<GoodsData>();
        int count = 0;
        while (tmpEnumer.MoveNext())
        {
            if (tmpEnumer.Current != null)
            {
                var jewellist = tmpEnumer.Current.Jewellist.Split('|');
                var bMatch = false;
                for (int i = 1; i <= (int)JEWEL_HOLE_NUMS.JEWEL_HOLE_MAX_NUM; ++i)
                {
                    if (jewellist.Length >= i && Global.SafeConvertToInt64(jewellist[i - 1]) > (int)MiscDefine.MAX_JEWEL_ID)
                    {
                        ++count;
                        bMatch = true;
                    }
                }
                if (bMatch) withForgeList.Add(tmpEnumer.Current);
            }
        }
        if (count > 0)
        {
            var lastBagCount = GoodsManager.LastBagCount();
            // One removal command is sent per goods that holds gems, and the callback runs only
            // after all of them are sent.
            if (lastBagCount >= count)
            {
                for (int i = 0; i < withForgeList.Count; i++)
                {
                    if (withForgeList[i] != null)
                        GameInstance.Game.CMDSPRGEMREMOVEFROMEQUIP(withForgeList[i].Id);
                }
                if(callBack!=null)
                    callBack();
            }
            else
            {
                // A full bag shows a hint, sends nothing, and skips the callback.
                AldaRix.GameFramework.Logic.Super.HintMainText(Localization.Get("STR_DANGQIANBEIBAOYIMAN2159"), 0, MainHintLogic.HintIconType.Goods);
            }
        }
        else
        {
            // With nothing to unload, the callback still runs so the caller can continue.
            if (callBack != null)
                callBack();
        }
    }
    #endregion
}
