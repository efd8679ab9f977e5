/*
 * Computes item combat power and attribute differences, and formats excellent-property lines.
 * Equipment power comes from CombatforceCtr; the second-level and per-property helpers divide
 * values by rates held in the shared static CombatForceInfoArr. GetErJiAttribZhanLi loads that
 * table on first use, but the private Change and Add helpers index it directly, so it must already
 * be filled and hold their keys. The compare methods fetch the worn counterpart through Super,
 * read both items through GetGoodsBasicAttribute and combine them with CalculatAttribute. The
 * string methods take names from RoleTipVO and, for pet and guard items, a tier from the item's
 * Jewellist that picks an NGUI color tag.
 */
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine;
using System;
using System.Collections.Generic;
using Server.Data;

/// <summary>
///  物品管理类(把相应的物品属性提取出来)
/// </summary>
public partial class GoodsManager
{
	/// <summary>
	/// 把强化附加属性转换成加攻加防属性
	/// </summary>
	/// <param name="strengthDir"></param>
	/// <param name="addVal1"></param>
	/// <param name="addWuGongJiUp"></param>
	/// <param name="addWuGongJiDown"></param>
	/// <param name="addWuFangUp"></param>
	/// <param name="addWuFangDown"></param>
	/// <param name="addFaFangUp"></param>
	/// <param name="addFaFangDown"></param>
	/// <param name="addShengMing"></param>
	/// <param name="shanBi"></param>
	/// <param name="mingzhong"></param>
	/// <param name="addMoGongJiUp"></param>
	/// <param name="addMoGongJiDown"></param>
	private static void GetPointToProperty(Dictionary<string, float> strengthDir, int addVal1, ref int addWuGongJiUp, ref int addWuGongJiDown, ref int addWuFangUp, ref int addWuFangDown, ref int addFaFangUp, ref int addFaFangDown, ref int addShengMing, ref int shanBi, ref int mingzhong,ref int addMoGongJiUp,ref int addMoGongJiDown)
	{
		// For every ExtProp name present as a key in strengthDir, multiplies addVal1 by that rate,
		// truncates the product to int and adds it to the matching ref total. Absent keys, and a
		// null or empty map, leave the totals unchanged.
		float proValue = 0;
        // 强化的战力和普通的战力一样，统一计算
        if (strengthDir != null && strengthDir.Count > 0)
		{
            #region 战力计算
            // Keys are the enum member names produced by ToString, so the map must use those exact
            // names. Example: addVal1 10 with a MaxAttack rate of 1.5 adds 15 to addWuGongJiUp; a
            // rate of 0.25 gives 2.5, which adds 2.
            if (strengthDir.ContainsKey(ExtProp.MaxAttack.ToString()))
			{
				// proValue is reused for each property and overwritten before every use, so
				// nothing carries over between keys.
				proValue = addVal1 * strengthDir[ExtProp.MaxAttack.ToString()];
				addWuGongJiUp += (int)proValue;
			}
			if (strengthDir.ContainsKey(ExtProp.MinAttack.ToString()))
			{
				proValue = addVal1 * strengthDir[ExtProp.MinAttack.ToString()];
				addWuGongJiDown += (int)proValue;
			}
			if (strengthDir.ContainsKey(ExtProp.MaxDefense.ToString()))
			{
				proValue = addVal1 * strengthDir[ExtProp.MaxDefense.ToString()];
				addWuFangUp += (int)proValue;
			}
			if (strengthDir.ContainsKey(ExtProp.MinDefense.ToString()))
			{
				proValue = addVal1 * strengthDir[ExtProp.MinDefense.ToString()];
				addWuFangDown += (int)proValue;
			}
			if (strengthDir.ContainsKey(ExtProp.MaxMDefense.ToString()))
			{
				proValue = addVal1 * strengthDir[ExtProp.MaxMDefense.ToString()];
				addFaFangUp += (int)proValue;
			}
			if (strengthDir.ContainsKey(ExtProp.MinMDefense.ToString()))
			{
				proValue = addVal1 * strengthDir[ExtProp.MinMDefense.ToString()];
				addFaFangDown += (int)proValue;
			}
			if (strengthDir.ContainsKey(ExtProp.MaxLifeV.ToString()))
			{
				proValue = addVal1 * strengthDir[ExtProp.MaxLifeV.ToString()];
				addShengMing += (int)proValue;
			}
			if (strengthDir.ContainsKey(ExtProp.Dodge.ToString()))
			{
				proValue = addVal1 * strengthDir[ExtProp.Dodge.ToString()];
				shanBi += (int)proValue;
			}
			if (strengthDir.ContainsKey(ExtProp.HitV.ToString()))
			{
				proValue = addVal1 * strengthDir[ExtProp.HitV.ToString()];
				mingzhong += (int)proValue;
			}
			if (strengthDir.ContainsKey(ExtProp.MaxMAttack.ToString()))
			{
				proValue = addVal1 * strengthDir[ExtProp.MaxMAttack.ToString()];
				addMoGongJiUp += (int)proValue;
			}
            if (strengthDir.ContainsKey(ExtProp.MinMAttack.ToString()))
            {
                proValue = addVal1 * strengthDir[ExtProp.MinMAttack.ToString()];
                addMoGongJiDown += (int)proValue;
            }
            #endregion
		}
	}

    /// <summary>
    /// 二级属性转换战力
    /// </summary>
    /// <param name="addGongJi"></param>
    /// <param name="addWuFang"></param>
    /// <param name="addFaFang"></param>
    /// <param name="addShengMing"></param>
    /// <returns></returns>
    public static double GetErJiAttribZhanLi(int addGongJi, int addWuFang, int addFaFang, int addShengMing)
    {
        // Loaded once into the shared static field; later calls, and the private helpers below,
        // reuse the same table.
        if (CombatForceInfoArr == null)
        {
            CombatForceInfoArr = ConfigSomething.GetCombatForceInfo();
        }
        double allZhanLi = 0;

        // Zero or negative inputs add nothing, and a missing rate key is skipped instead of
        // failing.
        if (addGongJi > 0)
        {
            int attack_min_combat_rate = 7;
            int attack_max_combat_rate = 8;
            if (CombatForceInfoArr.ContainsKey(attack_min_combat_rate))
            {
                // Each attack point is divided by both rates. Example: addGongJi 100 with rate 2
                // under key 7 and rate 4 under key 8 adds 50 + 25 = 75.
                allZhanLi += addGongJi / CombatForceInfoArr[attack_min_combat_rate];
            }
            if (CombatForceInfoArr.ContainsKey(attack_max_combat_rate))
            {
                allZhanLi += addGongJi / CombatForceInfoArr[attack_max_combat_rate];
            }
        }

        if (addWuFang > 0)
        {
            int deenfse_min_combat_rate = 3;
            int deenfse_max_combat_rate = 4;
            if (CombatForceInfoArr.ContainsKey(deenfse_min_combat_rate))
            {
                // Physical defense follows the same pattern as attack: the value is divided once
                // by the rate under key 3 and once by the rate under key 4.
                allZhanLi += addWuFang / CombatForceInfoArr[deenfse_min_combat_rate];
            }
            if (CombatForceInfoArr.ContainsKey(deenfse_max_combat_rate))
            {
                allZhanLi += addWuFang / CombatForceInfoArr[deenfse_max_combat_rate];
            }
        }

        if (addFaFang > 0)
        {
            int mdeenfse_min_combat_rate = 5;
            int mdeenfse_max_combat_rate = 6;
            if (CombatForceInfoArr.ContainsKey(mdeenfse_min_combat_rate))
            {
                allZhanLi += addFaFang / CombatForceInfoArr[mdeenfse_min_combat_rate];
            }
            if (CombatForceInfoArr.ContainsKey(mdeenfse_max_combat_rate))
            {
                allZhanLi += addFaFang / CombatForceInfoArr[mdeenfse_max_combat_rate];
            }
        }

        if (addShengMing > 0)
        {
            // Life uses a single rate, unlike the min/max pairs above.
            int life_max_combat_rate = 13;
            if (CombatForceInfoArr.ContainsKey(life_max_combat_rate))
            {
                allZhanLi += addShengMing / CombatForceInfoArr[life_max_combat_rate];
            }
        }

        // The sum of every applicable quotient; 0 when all inputs are zero or negative.
        return allZhanLi;
    }

    /// <summary>
    /// 装备战力计算
    /// </summary>
    /// <param name="data"></param>
    /// <param name="isSelf"></param>
    /// <returns></returns>
    public static double GetEquipZhanLi(GoodsData data, bool isSelf = true)
    {
        // All equipment power comes from CombatforceCtr; GetGoodsDataZhanLi returns the same
        // value.
        return CombatforceCtr.GetGoodsDataCombatForce(data, isSelf);
    }

    /// <summary>
    /// 比较坐骑装备之间的战力
    /// </summary>
    /// <param name="newGoodsData"></param>
    /// <returns></returns>
    public static int CompareMountEquipZhanLi(GoodsData newGoodsData)
    {
        if (newGoodsData == null)
        {
            // A null item, or one missing from the GoodVO table, compares as no change.
            return 0;
        }

        GoodVO newGoodsVO = ConfigVO<GoodVO>.Instance.GetData(newGoodsData.GoodsID);
        if (newGoodsVO == null)
        {
            return 0;
        }

        double newZhanLi = GetEquipZhanLi(newGoodsData);
        double oldZhanLi = 0;

        // Takes the first worn mount item of the same category. With none worn, oldZhanLi stays 0
        // and the full new power is returned.
        foreach (KeyValuePair<long, GoodsData> kv in Super.GData.MountUsingGoodsDataList)
        {
            GoodVO tmpGoodsVO = ConfigVO<GoodVO>.Instance.GetData(kv.Value.GoodsID);
            if (tmpGoodsVO.Categoriy == newGoodsVO.Categoriy)
            {
                oldZhanLi = GetEquipZhanLi(kv.Value);
                break;
            }
        }

        // Truncated toward zero. Example: 350.7 − 200.2 = 150.5 gives 150; a weaker new item gives
        // a negative result.
        return (int)(newZhanLi - oldZhanLi);
    }

    /// <summary>
    /// 所有装备之间的战力比较
    /// </summary>
    /// <param name="newGoodsData"></param>
    /// <returns></returns>
    public static int CompareAllEquipZhanLi(GoodsData newGoodsData)
    {
        if (newGoodsData == null)
        {
            return 0;
        }

        GoodVO newGoodsVO = ConfigVO<GoodVO>.Instance.GetData(newGoodsData.GoodsID);
        if (newGoodsVO == null)
        {
            return 0;
        }

        // Mount equipment is compared only with the mount's worn items; everything else goes
        // through SetEquipGoodsZhanLiStat with a null first argument.
        if (EquipManager.IsMountEquip(newGoodsVO))//坐骑装备
        {
            return CompareMountEquipZhanLi(newGoodsData);
        }
        else //其他
        {
            // The power delta is truncated to int, as in the mount case.
            return (int)SetEquipGoodsZhanLiStat(null, newGoodsData, false);
        }
    }

    #region 与EquipForceValue.cs配合使用统一装备战力计算
    /// <summary>
    /// Gives the power from the min and max defense the role would have (magic defense when
    /// isDefense is false). For each half it sums the role's current ForceRole value and this
    /// item's own value of that property. When isJiacheng is true it also adds the Define_1 (or
    /// MDefine_1) value of both item and role. Each sum is scaled by value and divided by its rate.
    /// </summary>
    private static double GetDefenseChange(GoodsData goodData, double value, bool isDefense = true, bool isJiacheng = false)
    {
        double defenseChange = Global.GetCurrentRoleProp((int)ExtSource.ForceRole, isDefense ? (int)ExtProp.MinDefense : (int)ExtProp.MinMDefense);//防御加成（包括套装，称号，宠物等）
        double propChange = 0;
        // The item's own value is added only when its propDir has that key; the rate lookups below
        // have no such guard.
        if (goodData.propDir.ContainsKey(isDefense ? (int)ExtProp.MinDefense : (int)ExtProp.MinMDefense))
        {
            defenseChange += goodData.propDir[isDefense ? (int)ExtProp.MinDefense : (int)ExtProp.MinMDefense];
        }
        //是否考虑强化
        if (isJiacheng)
        {
            if (goodData.propDir.ContainsKey(isDefense ? (int)ExtProp.Define_1 : (int)ExtProp.MDefine_1))
            {
                defenseChange += goodData.propDir[isDefense ? (int)ExtProp.Define_1 : (int)ExtProp.MDefine_1];
            }
            defenseChange += Global.GetCurrentRoleProp((int)ExtSource.ForceRole, isDefense ? (int)ExtProp.Define_1 : (int)ExtProp.MDefine_1);
        }
        // A negative value is clamped to 0. Example: role MinDefense 100, item 20, value 0.1 and
        // rate 2 give 120 × 0.1 / 2 = 6.
        propChange += defenseChange * Math.Max(0, value) / CombatForceInfoArr[isDefense ? (int)ExtProp.MinDefense : (int)ExtProp.MinMDefense];
        // The max half reuses defenseChange the same way; the role's max value is truncated to int
        // first.
        defenseChange = (int)Global.GetCurrentRoleProp((int)ExtSource.ForceRole, isDefense ? (int)ExtProp.MaxDefense : (int)ExtProp.MaxMDefense);
        if (goodData.propDir.ContainsKey(isDefense ? (int)ExtProp.MaxDefense : (int)ExtProp.MaxMDefense))
        {
            defenseChange += goodData.propDir[isDefense ? (int)ExtProp.MaxDefense : (int)ExtProp.MaxMDefense];
        }
        if (isJiacheng)
        {
            if (goodData.propDir.ContainsKey(isDefense ? (int)ExtProp.Define_1 : (int)ExtProp.MDefine_1))
            {
                defenseChange += goodData.propDir[isDefense ? (int)ExtProp.Define_1 : (int)ExtProp.MDefine_1];
            }
            defenseChange += Global.GetCurrentRoleProp((int)ExtSource.ForceRole, isDefense ? (int)ExtProp.Define_1 : (int)ExtProp.MDefine_1);
        }
        propChange += defenseChange * Math.Max(0, value) / CombatForceInfoArr[isDefense ? (int)ExtProp.MaxDefense : (int)ExtProp.MaxMDefense];
        // The result is the sum of the min and max halves.
        return propChange;
    }

    private static double GetAttackAdd(GoodsData goodData, double value, bool isAttack = true)
    {
        double propChange = 0;
        double changeMin = value;

        double changeMax = value;

        // Adds value divided by the min rate and by the max rate of attack (or magic attack).
        // Example: value 30 with rates 3 and 5 gives 10 + 6 = 16.
        propChange += changeMin / CombatForceInfoArr[isAttack ? (int)ExtProp.MinAttack : (int)ExtProp.MinMAttack];
        propChange += changeMax / CombatForceInfoArr[isAttack ? (int)ExtProp.MaxAttack : (int)ExtProp.MaxMAttack];

        return propChange;
    }

    private static double GetDefenseAdd(GoodsData goodData, double value, bool isDefense = true)
    {
        double propChange = 0;
        double changeMin = value;

        double changeMax = value;
        // Same shape as GetAttackAdd, using the physical or magic defense rates.
        propChange += changeMin / CombatForceInfoArr[isDefense ? (int)ExtProp.MinDefense : (int)ExtProp.MinMDefense];
        propChange += changeMax / CombatForceInfoArr[isDefense ? (int)ExtProp.MaxDefense : (int)ExtProp.MaxMDefense];

        return propChange;
    }

    /// <summary>
    /// Mirror of GetDefenseChange for attack: with isAttack false it uses the magic attack
    /// properties and MAttack_1 instead of Attack_1.
    /// </summary>
    private static double GetAttackChange(GoodsData goodData, double value, bool isAttack = true, bool isJiacheng = false)
    {
        double attackChange = Global.GetCurrentRoleProp((int)ExtSource.ForceRole, isAttack ? (int)ExtProp.MinAttack : (int)ExtProp.MinMAttack); //攻击和魔法加成
        double propChange = 0;
        if (goodData.propDir.ContainsKey(isAttack ? (int)ExtProp.MinAttack : (int)ExtProp.MinMAttack))
        {
            attackChange += goodData.propDir[isAttack ? (int)ExtProp.MinAttack : (int)ExtProp.MinMAttack];
        }
        //是否考虑强化
        if (isJiacheng)
        {
            if (goodData.propDir.ContainsKey(isAttack ? (int)ExtProp.Attack_1 : (int)ExtProp.MAttack_1))
            {
                attackChange += goodData.propDir[isAttack ? (int)ExtProp.Attack_1 : (int)ExtProp.MAttack_1];
            }
            attackChange += Global.GetCurrentRoleProp((int)ExtSource.ForceRole, isAttack ? (int)ExtProp.Attack_1 : (int)ExtProp.MAttack_1);
        }
        // Example: role MinAttack 200, item 50, value 0.2 and rate 10 give 250 × 0.2 / 10 = 5.
        propChange += attackChange * Math.Max(0, value) / CombatForceInfoArr[isAttack ? (int)ExtProp.MinAttack : (int)ExtProp.MinMAttack];
        attackChange = (int)Global.GetCurrentRoleProp((int)ExtSource.ForceRole, isAttack ? (int)ExtProp.MaxAttack : (int)ExtProp.MaxMAttack);
        if (goodData.propDir.ContainsKey(isAttack ? (int)ExtProp.MaxAttack : (int)ExtProp.MaxMAttack))
        {
            attackChange += goodData.propDir[isAttack ? (int)ExtProp.MaxAttack : (int)ExtProp.MaxMAttack];
        }
        if (isJiacheng)
        {
            if (goodData.propDir.ContainsKey(isAttack ? (int)ExtProp.Attack_1 : (int)ExtProp.MAttack_1))
            {
                attackChange += goodData.propDir[isAttack ? (int)ExtProp.Attack_1 : (int)ExtProp.MAttack_1];
            }
            attackChange += Global.GetCurrentRoleProp((int)ExtSource.ForceRole, isAttack ? (int)ExtProp.Attack_1 : (int)ExtProp.MAttack_1);
        }
        propChange += attackChange * Math.Max(0, value) / CombatForceInfoArr[isAttack ? (int)ExtProp.MaxAttack : (int)ExtProp.MaxMAttack];
        return propChange;
    }

    /// <summary>
    /// 获取第二套属性
    /// </summary>
    /// <param name="gd"></param>
    /// <param name="equipFields_1"></param>
    /// <param name="factor"></param>
    /// <returns></returns>
    public static Dictionary<int, double> GetRongLianAttributeDir(GoodsData gd, double[] equipFields_1, float factor)
    {
        // Builds a map from property index to value out of equipFields_1, with every value
        // multiplied by factor. Zero entries are left out, but pairs are kept whole.
        int i = 0;
        int min;
        int max;
        Dictionary<int, double> dic = new Dictionary<int, double>();

        int Occup = (int)Global.Data.roleData.Occupation;
        // Warriors and Archers get the physical attack pair and every other occupation the magic
        // attack pair; only that one attack pair is copied, and the loop below skips all attack
        // indexes.
        if (Occup == (int)Occupation.Warrior || Occup == (int)Occupation.Archer)//对调攻击属性
        {
            min = (int)ExtPropIndex.MinAttack;
            max = (int)ExtPropIndex.MaxAttack;
        }
        else //对调魔法属性
        {
            min = (int)ExtPropIndex.MinMAttack;
            max = (int)ExtPropIndex.MaxMAttack;
        }
        // Min and max are added together when either is nonzero. Example: 0 and 40 with factor 0.5
        // give entries 0 and 20.
        if (equipFields_1[min] != 0 ||
            equipFields_1[max] != 0)//攻击
        {
            double tempMin = equipFields_1[min] * factor;
            double tempMax = equipFields_1[max] * factor;
            dic.Add(min, tempMin);
            dic.Add(max, tempMax);
        }

        //防御
        for (i = (int)ExtPropIndex.MinDefense; i <= (int)ExtPropIndex.MaxMAttack; i += 2)
        {
            // The loop visits every second index starting at MinDefense. Attack and magic attack
            // indexes are skipped here, and the magic defense pair is skipped in both loops.
            if (i == (int)ExtPropIndex.MaxAttack || i == (int)ExtPropIndex.MinAttack || i == (int)ExtPropIndex.MaxMDefense || i == (int)ExtPropIndex.MinMDefense || i == (int)ExtPropIndex.MaxMAttack || i == (int)ExtPropIndex.MinMAttack)
            {
                continue;
            }
            if (i == (int)ExtPropIndex.MinDefense)
            {
                // MinDefense is taken on its own, and only when it is nonzero.
                if (equipFields_1[i] != 0)
                {
                    dic.Add(i, equipFields_1[i] * factor);
                }
            }
            else
            {
                // Any other visited index is read as the pair (i, i+1); the step of 2 keeps pairs
                // from overlapping.
                min = i;
                max = i + 1;
                if (equipFields_1[min] != 0 ||
                    equipFields_1[max] != 0)
                {
                    double tempMin = equipFields_1[min] * factor;
                    double tempMax = equipFields_1[max] * factor;
                    dic.Add(min, tempMin);
                    dic.Add(max, tempMax);
                }
            }
        }

        //其他
        for (i = (int)ExtPropIndex.HitV; i < (int)ExtPropIndex.ExtPropCount; i++)
        {
            // Every index from HitV up to ExtPropCount − 1 is read, so equipFields_1 must have at
            // least ExtPropCount entries; dic.Add throws if an index was already added above.
            if (equipFields_1[i] != 0)
            {
                if (i == (int)ExtPropIndex.MinMDefense || i == (int)ExtPropIndex.MaxMDefense)
                {
                    continue;
                }
                // Both branches below store the same scaled value. An entry is kept when its
                // ExtPropIndexPercents flag is 0 or 1, or, for indexes past that table, in either
                // case of RoleTipVO.IsInt; any other flag value drops it.
                double tmpV = equipFields_1[i] * factor;
                //转换基本属性
                if ((i < ExtPropIndexes.ExtPropIndexPercents.Length && ExtPropIndexes.ExtPropIndexPercents[i] == 1) || (i >= ExtPropIndexes.ExtPropIndexPercents.Length && !RoleTipVO.IsInt(i)))
                {
                    dic.Add(i, tmpV);
                }
                    //转换附加属性
                else if ((i < ExtPropIndexes.ExtPropIndexPercents.Length && ExtPropIndexes.ExtPropIndexPercents[i] == 0) || (i >= ExtPropIndexes.ExtPropIndexPercents.Length && RoleTipVO.IsInt(i)))
                {
                    dic.Add(i, tmpV);
                }
            }
        }

        // The map is empty when every read field is zero.
        return dic;
    }
    
    /// <summary>
    /// 计算物品战力值(该物品替换玩家身上的装备)
    /// </summary>
    /// <param name="gd"></param>
    /// <returns></returns>
    public static double GetGoodsDataZhanLi(GoodsData gd, bool isMySelf = true, int qianghuaLevel = 1000, int zhulingLevel = 1000,
            Dictionary<int, double> fumo = null, bool haveExcellence = false,
            object[] fuzhu = null, bool isExceptQianghua = false)
    {
        return CombatforceCtr.GetGoodsDataCombatForce(gd, isMySelf);
    }
    /// <summary>
    /// 获取物体的位置
    /// </summary>
    /// <param name="goodsData"></param>
    /// <returns></returns>
    public static EquipGridIndex GetEquipPositionMySelf(GoodsData goodsData)
    {
        // Maps an item's category to its equipment slot; the GoodVO row for the item must exist.
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        EquipGridIndex pos = EquipGridIndex.NotEquipGridIndex;
       switch ((ItemCategories)goodVO.Categoriy)
        {
            case ItemCategories.TouKui: //头盔
                return EquipGridIndex.TouKui;
            case ItemCategories.KaiJia://铠甲
                return EquipGridIndex.ShangYi;
            case ItemCategories.HuShou://手套
                return EquipGridIndex.HuShou;
            case ItemCategories.HuTui://腿甲
                return EquipGridIndex.HuTui;
            case ItemCategories.XueZi:
               return EquipGridIndex.XieZi;
            case ItemCategories.XiangLian:
               return EquipGridIndex.XiangLian;
            case ItemCategories.JieZhi:
                // A ring goes to the left-hand slot when its BagIndex is 0, and to the right-hand
                // slot otherwise.
                if (goodsData.BagIndex == 0)
                {
                    pos = EquipGridIndex.JieZhi_ZuoShou;
                }
                else
                {
                    pos = EquipGridIndex.JieZhi_YouShou;
                }

                return pos;
            default:
               // Categories SiFa through ChiShu inclusive are weapons and are placed by HandType.
               if (goodVO.Categoriy >= (int)ItemCategories.SiFa && goodVO.Categoriy <= (int)ItemCategories.ChiShu)//武器
               {
                   int handType = goodVO.HandType; //手的类型
                   int actionName = goodVO.ActionType; //动作名称
                   if (handType == 0)//副手
                   {
                       return EquipGridIndex.FuWuQi;
                   }
                   else if (handType == 1) //主手
                   {
                       return EquipGridIndex.WuQi;
                   }
                   else if (handType == 2) //手都可以装备
                   {
                       // These three action types always take the main weapon slot; other
                       // either-hand weapons go by BagIndex, where 0 picks the off-hand slot.
                       if (actionName == (int)GoodsActionName.GoodsActionName_DaQiang ||
                            actionName == (int)GoodsActionName.GoodsActionName_WeapHelb ||
                            actionName == (int)GoodsActionName.GoodsActionName_DaoJu)
                        {
                            return EquipGridIndex.WuQi;
                        }
                        else if (goodsData.BagIndex == 0)
                        {
                            return EquipGridIndex.FuWuQi;
                        }
                        else
                        {
                            return EquipGridIndex.WuQi;
                        }
                   }
               }
               // Any other category, or a weapon whose HandType is outside 0 to 2, lands in the
               // main weapon slot.
               return EquipGridIndex.WuQi;
        }
    }
    /// <summary>
    /// 通过展示对象获取枚举对象
    /// </summary>
    /// <returns>The position enum equip grid index by display.</returns>
    /// <param name="displayPos">Display position.</param>
    public static int GetPositionEnumEquipGridIndexByDisplay(int displayPos)
    {
        // Maps display order to an EquipGridIndex value, and the two maps must stay exact
        // inverses. Example: display 1 gives 4 here, and GetPositionDisplayByEnumEquipGridIndex
        // maps 4 back to 1. Values outside 0 to 9 pass through unchanged.
        switch (displayPos)
        {
            case 0://头盔
                return 0;
            case 1://衣服
                return 4;
            case 2://裤子
                return 6;
            case 3://手套
                return 3;
            case 4:
                return 8;
            case 5:
                return 1;
            case 6:
                return 5;
            case 7:
                return 7;
            case 8:
                return 2;
            case 9:
                return 9;
            default:
                return displayPos;

        }
    }

    /// <summary>
    /// 由枚举Position转换为界面显示Display
    /// </summary>
    /// <param name="enumPos"></param>
    /// <returns></returns>
    public static int GetPositionDisplayByEnumEquipGridIndex(int enumPos)
    {
        // Inverse of GetPositionEnumEquipGridIndexByDisplay; a change to one pair needs the
        // matching change there.
        switch (enumPos)
        {
            case 0://头盔
                return 0;
            case 4:
                return 1;
            case 6:
                return 2;
            case 3:
                return 3;
            case 8:
                return 4;
            case 1:
                return 5;
            case 5:
                return 6;
            case 7:
                return 7;
            case 2:
                return 8;
            case 9:
                return 9;

            default:
                return enumPos;

        }
    }

    /// <summary>
    /// 根据玩家已装备的物品计算属性变化值
    /// </summary>
    /// <param name="gd"></param>
	/// <param name="CompareType">-1 不比较</param>
    /// <returns></returns>
    public static Dictionary<int, int> GetCompareAttributeInfo(GoodsData gd, ref int select, HandTypes CompareType = HandTypes.None, bool isSelfData = true, RoleEquipData RoleEquipPartData = null, bool isExceptQianghua = false)
	{
		// Returns gd's attribute deltas against whatever gd would replace, plus key 240 for the
		// hand. select is both input and output: -1 on input lets CompareType pick the hand; on
		// output it holds the hand chosen, or 2 when both hands or no hand apply.
		Dictionary<int, int>  fs = new Dictionary<int, int>();

		// gd's own attributes, the first argument of every JIAN comparison below.
		Dictionary<int, int> goodsData = GetGoodsBasicAttribute(gd, isSelfData, RoleEquipPartData, false);
	
		HandTypes shortageType = HandTypes.None;
		// Branches on gd's category: weapons, then rings, then ShangYi/KuZi, then any other slot.
		int current = GoodVOLogic.GetCategoriyByGoodsID(gd.GoodsID);
		//如果是武器
		if (current >= (int)ItemCategories.SiFa && current <= (int)ItemCategories.ChiShu)
		{
			int action = (int)GoodVOLogic.GetGoodsActionNameByID(gd.GoodsID);
			int hand = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID).HandType; //要装备手的属性(主手? 副手?)
            // Both hands' worn items of this category are fetched whether or not the branch below
            // uses them.
            GoodsData leftHand = Super.FindUsingEuip(current, (int)HandTypes.ZuoShou);
            GoodsData rightHand = Super.FindUsingEuip(current, (int)HandTypes.YouShou);
            Dictionary<int, int> leftAttr = GetGoodsBasicAttribute(leftHand, true, null, false);
            Dictionary<int, int> rightAttr = GetGoodsBasicAttribute(rightHand, true, null, false);

			// A Warlock's right-hand MoZhang stick is handled as usable in either hand.
			if (Global.Data.roleData.Occupation == (int)Occupation.Warlock && current == (int)ItemCategories.MoZhang &&
			    action == (int)GoodsActionName.GoodsActionName_Stick && hand == (int)HandTypes.YouShou)
				hand = 2;

			//只能左手
			if (hand == (int)HandTypes.ZuoShou)
			{
                switch (action)
                {
                    case (int)GoodsActionName.GoodsActionName_DaQiang:
                    case (int)GoodsActionName.GoodsActionName_DaoJu:
                    case (int)GoodsActionName.GoodsActionName_WeapHelb:
                        {
                            // For these three action types, both worn hands are combined with JIA
                            // and gd is compared against that result, whichever hand gd fits.
                            fs = CalculatAttribute(leftAttr, rightAttr, "JIA");
                            fs = CalculatAttribute(goodsData, fs, "JIAN");
                            select = 2;
                            break;
                        }
                    default:
                        {
                            fs = CalculatAttribute(goodsData, leftAttr, "JIAN");
                            select = (int)HandTypes.ZuoShou;
                            break;
                        }
                }


				// shortageType records which hand gd fills; it ends up under key 240.
				shortageType = HandTypes.ZuoShou;
			}
			else if (hand == (int)HandTypes.YouShou) //只能右手
			{
				switch (action)
				{
					case (int)GoodsActionName.GoodsActionName_DaQiang:
					case (int)GoodsActionName.GoodsActionName_DaoJu:
					case (int)GoodsActionName.GoodsActionName_WeapHelb:
					{
                            fs = CalculatAttribute(leftAttr, rightAttr, "JIA");
                            fs = CalculatAttribute(goodsData, fs, "JIAN");
                            select = 2;
							break;
					}
					default:
					{
                            fs = CalculatAttribute(goodsData, rightAttr, "JIAN");
                            select = (int)HandTypes.YouShou;
							break;
					}
				}
				
				shortageType = HandTypes.YouShou;
			}
			else //左右手
			{
				switch (action)
				{
                    case (int)GoodsActionName.GoodsActionName_DaQiang:
                    case (int)GoodsActionName.GoodsActionName_DaoJu:
                    case (int)GoodsActionName.GoodsActionName_WeapHelb:
                    {
                            fs = CalculatAttribute(leftAttr, rightAttr, "JIA");
                            fs = CalculatAttribute(goodsData, fs, "JIAN");
                            select = 2;
                            break;
                    }
					default:
					{
						// With select -1 and CompareType None, fs stays empty and the hand stays
						// None.
						if (select == -1)
						{
							if (CompareType == HandTypes.ZuoShou)
							{
                                fs = CalculatAttribute(goodsData, leftAttr, "JIAN");
							}
							else if (CompareType == HandTypes.YouShou)
							{
                                fs = CalculatAttribute(goodsData, rightAttr, "JIAN");
							}
						}
						else
						{
							GoodVO rightHandGV = null;
							if (rightHand != null)
								rightHandGV = ConfigVO<GoodVO>.Instance.GetData(rightHand.GoodsID);
							// When a worn right-hand item cannot coexist with gd, the right hand
							// is compared no matter how the two hands' power compares.
							if (rightHand != null && rightHandGV != null && !Super.CanCoexist(rightHandGV.ActionType, rightHandGV.HandType, gd))
							{
                                fs = CalculatAttribute(goodsData, rightAttr, "JIAN");
								shortageType = HandTypes.YouShou;
								select = 1;
							}
							else
							{
                                double leftZhanLi = GetGoodsDataZhanLi(leftHand, true, 1000, 1000, null, true, null, isExceptQianghua);
                                double rightZhanLi = GetGoodsDataZhanLi(rightHand, true, 1000, 1000, null, true, null, isExceptQianghua);
                                // Otherwise the weaker hand is compared; equal power picks the
                                // right hand. Example: left 300 and right 450 pick the left hand,
                                // so select becomes 0.
                                if (leftZhanLi < rightZhanLi)
                                {
                                    fs = CalculatAttribute(goodsData, leftAttr, "JIAN");
                                    shortageType = HandTypes.ZuoShou;
                                    select = 0;
                                }
                                else
                                {
                                    fs = CalculatAttribute(goodsData, rightAttr, "JIAN");
                                    shortageType = HandTypes.YouShou;
                                    select = 1;
                                }
							}
						}
						break;
					}
				}
			}
		}
		else if (current == (int)ItemCategories.JieZhi)//戒指
		{
            GoodsData leftHand = Super.FindUsingEuip(current, (int)HandTypes.ZuoShou);
            GoodsData rightHand = Super.FindUsingEuip(current, (int)HandTypes.YouShou);

			// Rings follow the same rule as either-hand weapons, but without the coexist check.
			if (select == -1)
			{
				if (CompareType == HandTypes.ZuoShou)
				{
                    fs = CalculatAttribute(goodsData, GetGoodsBasicAttribute(leftHand, true, null, false), "JIAN");
					shortageType = HandTypes.ZuoShou;
				}
				else if (CompareType == HandTypes.YouShou)
				{
                    fs = CalculatAttribute(goodsData, GetGoodsBasicAttribute(rightHand, true, null, false), "JIAN");
					shortageType = HandTypes.YouShou;
				}
			}
			else
			{
                double leftZhanLi = GetGoodsDataZhanLi(leftHand, true, 1000, 1000, null, true, null, isExceptQianghua);
                double rightZhanLi = GetGoodsDataZhanLi(rightHand, true, 1000, 1000, null, true, null, isExceptQianghua);
                if (leftZhanLi < rightZhanLi)
                {
                    fs = CalculatAttribute(goodsData, GetGoodsBasicAttribute(leftHand, true, null, false), "JIAN");
                    shortageType = HandTypes.ZuoShou;
                    select = 0;
                }
                else
                {
                    fs = CalculatAttribute(goodsData, GetGoodsBasicAttribute(rightHand, true, null, false), "JIAN");
                    shortageType = HandTypes.YouShou;
                    select = 1;
                }
			}
		}

		else if (current == (int)ItemCategories.ShangYi || current == (int)ItemCategories.KuZi) //衣服和裤子
		{
            // ShangYi and KuZi are compared against the item that Super.FindUsingEuip(9) returns;
            // with none worn, fs stays empty.
            GoodsData data = Super.FindUsingEuip(9);
			if (data != null)
			{
                Dictionary<int, int> othereqData = GetGoodsBasicAttribute(data, true, null, false);
                fs = CalculatAttribute(goodsData, othereqData, "JIAN"); //计算部件战斗力
			}
			select = 2;
		}
		else
		{
			// Any other category is compared with the worn item of that category; with none worn,
			// a null map is passed to CalculatAttribute.
			GoodsData equipData = Super.FindUsingEuip(current, -1, gd);
			Dictionary<int, int> compareWithData = null;
			if (equipData != null)
			{
				compareWithData = GetGoodsBasicAttribute(equipData, true, null, false);
			}
			fs = CalculatAttribute(goodsData, compareWithData, "JIAN");
			select = 2;
		}
		// Written last, so the key is present even when no comparison ran.
		fs[240] = (int)shortageType; //用来区别武器属性的（左手？右手？双手？）
		return fs;
	}

	public static string GetZhuoyuePropStr(int flag, double value)
    {
        // Empty when flag has no RoleTipVO row.
        string str = string.Empty;

        RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(flag);
        if (vo == null)
        {
            return str;
        }
        string name = vo.Name;
        // Integer-type properties show the raw value; the others are fractions shown as a
        // percentage with one decimal, so 0.125 gives +12.5%.
        if (RoleTipVO.IsInt(flag))
        {
            str = string.Format("{0}： +{1}", name, value); 
        }
        else
        {
            str = string.Format("{0}： +{1}%", name, (value*100).ToString("f1"));
        }

        return str;
    }

    public static string GetPetZhuoYueColor(int flag, string jewellest)
    {
        string color = string.Empty;

        RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(flag);
        if (vo == null)
        {
            return color;
        }
        // ZiDuan names the property; the tier is the value of the first Jewellist entry whose
        // RandomPropertyVO.Property equals it.
        string zd = vo.ZiDuan;
        int v = -1;
        if (!string.IsNullOrEmpty(jewellest) && !string.IsNullOrEmpty(zd))
        {
            // UIHelper.GetSplitDic splits Jewellist on '|' and ',' into an int-to-int map.
            Dictionary<int, int> dic = UIHelper.GetSplitDic(jewellest, '|', ',');
            if (dic != null && dic.Count > 0)
            {
                foreach (var item in dic)
                {
                    RandomPropertyVO tempVO = ConfigVO<RandomPropertyVO>.Instance.GetData(item.Key);
                    if (tempVO != null && tempVO.Property.Equals(zd))
                    {
                        v = item.Value;
                        break;
                    }
                }
            }
        }

        // Tiers 0 to 5 each have their own color tag.
        switch (v)
        {
            case 0:
                color = "[ffffff]";
                break;
            case 1:
                color = "[88f2a6]";
                break;
            case 2:
                color = "[89c1f5]";
                break;
            case 3:
                color = "[c982f8]";
                break;
            case 4:
                color = "[ffc259]";
                break;
            case 5:
                color = "[ff77ac]";
                break;
        }
        // A tier of -1 (empty input or no match) or any tier outside 0 to 5 gets the fallback tag.
        if (string.IsNullOrEmpty(color))
        {
            color = "[83f198]";
        }
        return color;
    }

    public static int GetPetZhuoYueIdByFlag(int flag, GoodsData data)
    {
        // Returns the Jewellist key whose property matches the tip's ZiDuan. Returns -1 when the
        // item, its Jewellist, the tip row or a match is missing.
        if (data == null)
        {
            return -1;
        }

        string jewellest = data.Jewellist;
        if (string.IsNullOrEmpty(jewellest))
        {
            return -1;
        }
        RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(flag);
        if (vo == null)
        {
            return -1;
        }
        string zd = vo.ZiDuan;
        Dictionary<int, int> dic = UIHelper.GetSplitDic(jewellest, '|', ',');
        if (dic != null && dic.Count > 0)
        {
            foreach (var item in dic)
            {
                RandomPropertyVO tempVO = ConfigVO<RandomPropertyVO>.Instance.GetData(item.Key);
                if (tempVO != null && tempVO.Property.Equals(zd))
                {
                    // The first match in enumeration order wins.
                    return item.Key;
                }
            }
        }

        return -1;
    }

    public static string GetPetZhuoyuePropStrWithColor(int flag, double value, string jewellest)
    {
        string str = string.Empty;

        RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(flag);
        if (vo == null)
        {
            return str;
        }
        string zd = vo.ZiDuan;
        int v = -1;
        if (!string.IsNullOrEmpty(jewellest) && !string.IsNullOrEmpty(zd))
        {
            Dictionary<int, int> dic = UIHelper.GetSplitDic(jewellest, '|', ',');
            if (dic != null && dic.Count > 0)
            {
                foreach (var item in dic)
                {
                    RandomPropertyVO tempVO = ConfigVO<RandomPropertyVO>.Instance.GetData(item.Key);
                    if (tempVO != null && tempVO.Property.Equals(zd))
                    {
                        v = item.Value;
                        break;
                    }
                }
            }
        }
        string color = string.Empty;

        switch (v)
        {
            case 0:
                color = "[ffffff]";
                break;
            case 1:
                color = "[88f2a6]";
                break;
            case 2:
                color = "[89c1f5]";
                break;
            case 3:
                color = "[c982f8]";
                break;
            case 4:
                color = "[ffc259]";
                break;
            case 5:
                color = "[ff77ac]";
                break;
        }
        // Uses the same tier lookup as GetPetZhuoYueColor; the line is wrapped in the color tag
        // and closed with [-].
        string name = vo.Name;
        if (RoleTipVO.IsInt(flag))
        {
            if (!string.IsNullOrEmpty(color))
            {
                // Integer-type values are truncated, so 12.9 shows as +12.
                str = string.Format(color + "{0}  +{1}[-]", name, (int)value);
            }
            else
            {
                str = string.Format("[83f198]{0}  +{1}[-]", name, (int)value);
            }
        }
        else
        {
            // Percentages keep one decimal: 0.0456 gives 4.6%.
            double result = value*100;
            if (!string.IsNullOrEmpty(color))
            {
                str = string.Format(color + "{0}  +{1}%[-]", name, result.ToString("f1"));
            }
            else
            {
                str = string.Format("[83f198]{0}  +{1}%[-]", name, result.ToString("f1"));
            }
        }
        return str;
    }

    public static string GetGuardZhuoyuePropStrWithColor(long key, double value, string jewellest)
    {
        // The store key yields both the RoleTipVO id and the Jewellist key. Unlike the pet
        // version, the tier is read directly under ePropIndex instead of being matched by property
        // name.
        int id = GetIDByStoreKey(key);
        int ePropIndex = GetExcellentPropKey(key);
        string str = string.Empty;

        RoleTipVO vo = ConfigVO<RoleTipVO>.Instance.GetData(id);
        if (vo == null)
        {
            return str;
        }
        string zd = vo.ZiDuan;
        int v = -1;
        // ZiDuan only gates the lookup here and is never compared.
        if (!string.IsNullOrEmpty(jewellest) && !string.IsNullOrEmpty(zd))
        {
            Dictionary<int, int> dic = UIHelper.GetSplitDic(jewellest, '|', ',');
            if (dic != null && dic.Count > 0)
            {
                if (dic.ContainsKey(ePropIndex))
                {
                    v = dic[ePropIndex];
                }
            }
        }
        string color = string.Empty;

        switch (v)
        {
            case 0:
                color = "[ffffff]";
                break;
            case 1:
                color = "[88f2a6]";
                break;
            case 2:
                color = "[89c1f5]";
                break;
            case 3:
                color = "[c982f8]";
                break;
            case 4:
                color = "[ffc259]";
                break;
            case 5:
                color = "[ff77ac]";
                break;
        }
        string name = vo.Name;
        // The integer test uses the id taken from the store key, not the raw key.
        if (RoleTipVO.IsInt(id))
        {
            if (!string.IsNullOrEmpty(color))
            {
                str = string.Format(color + "{0}  +{1}[-]", name, (int)value);
            }
            else
            {
                str = string.Format("[83f198]{0}  +{1}[-]", name, (int)value);
            }
        }
        else
        {
            // Two decimals here: 0.0456 gives 4.56%.
            double result = value * 100;
            if (!string.IsNullOrEmpty(color))
            {
                str = string.Format(color + "{0}  +{1}%[-]", name, result.ToString("f2"));
            }
            else
            {
                str = string.Format("[83f198]{0}  +{1}%[-]", name, result.ToString("f2"));
            }
        }
        return str;
    }
	#endregion
 }
