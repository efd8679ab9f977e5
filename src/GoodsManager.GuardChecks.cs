/*
 * Static GoodsManager helpers for items whose config category is 1000–1003. They count and sort
 * such items in bag 0, look up element damage bonuses, and check whether an item's next forge
 * level is affordable. Two further checks decide whether a free, shown slot can take an item the
 * player holds, and a currency check sends purchases to win or lose callbacks. All of them read
 * the player's state from Global.Data.roleData and item definitions from ConfigVO tables.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;

public partial class GoodsManager
{
    /// <summary>
    /// 装备从背包中找符合条件的物品
    /// </summary>
    /// <param name="goodsID"></param>
    /// <returns></returns>
    public static int GetGuardBagTotalGoodsCountByID(int goodsID)
    {
        if (Global.Data == null || Global.Data.roleData == null)
            return 0;

        int totalCount = 0;
        // Adds up GCount over bag-0 entries that match goodsID, have a config category of
        // 1000–1003 and are not expired. For example, two matching stacks of 3 and 2 give 5.
        List<GoodsData> listGoodsdata = GetGoodsDataListByBagID(0);
        for (int i = 0; i < listGoodsdata.Count; i++)
        {
            GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(listGoodsdata[i].GoodsID);
            if (goodvo == null)
                continue;

            if (goodvo.Categoriy >= 1000 && goodvo.Categoriy <= 1003)
            {
                if (listGoodsdata[i] == null) continue;
                if (listGoodsdata[i].GoodsID != goodsID) continue;
                if (IsGoodsTimeOver(listGoodsdata[i])) continue;
                totalCount += listGoodsdata[i].GCount;
            }
        }
        return totalCount;
    }

    #region 装备声望 技能伤害计算

    /// <summary>
    /// 获取装备声望相关数据
    /// </summary>
    /// <param name="goodsData"></param>
    /// <returns></returns>
    public static Dictionary<int, float> GetYSGuardDamage(GoodsData goodsData)
    {
        // Returns null when the item has no config or its ElementDamageBonusPower is -1, so
        // callers must handle null. Otherwise the dictionary holds one entry, keyed by
        // ElementType.
        Dictionary<int, float> ysGoodIDs = null;
        GuardAndSoulStoneVO vo = ConfigVO<GuardAndSoulStoneVO>.Instance.GetData(goodsData.GoodsID);
        if (vo != null && vo.ElementDamageBonusPower != -1)
        {
            ysGoodIDs = new Dictionary<int, float>();
            ysGoodIDs.Add(vo.ElementType, vo.ElementDamageBonus);
        }

        return ysGoodIDs;
    }
    #endregion

    #region 装备 灵石提升
    /// <summary>
    /// 判断灵石是否可以进阶
    /// </summary>
    /// <param name="goodsData"></param>
    /// <returns></returns>
    public static bool CanYSGuardAndSoulStoneLevelUp(GoodsData goodsData)
    {
        if (goodsData == null)
            return false;

        GoodVO goods = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        if (goods != null)
        {
            // Category 1002 is checked against the GuardLevelUpVO row for the next forge level
            // (Forge_level + 1) and gold only. Every other category uses SoulStoneLevelUpVO, which
            // also charges ElementGuardMoney.
            if (goods.Categoriy == 1002)
            { 
                //装备
                GuardLevelUpVO vo = GuardLevelUpVO.GetGuardLevelUp(goods.GoodsQuality, goodsData.Forge_level + 1);
                if (vo == null)
                    return false;

                if (vo.GoldCoinExpend > Global.Data.roleData.Money1)
                {
                    return false;
                }
                //判断材料是否可以合成
                if (vo.GoodsExpend != null && !String.IsNullOrEmpty(vo.GoodsExpend))
                {
                    // GoodsExpend is read as "id,count" pairs separated by '|'. For example,
                    // "5,2|7,1" requires at least 2 of item 5 and 1 of item 7. A part that fails
                    // to parse leaves 0, and an id of 0 or a count of 0 skips that pair.
                    string[] contents = vo.GoodsExpend.Split('|');
                    if (contents != null)
                    {
                        for (int i = 0; i < contents.Length; i++)
                        {
                            int id = 0;
                            int count = 0;
                            string[] items = contents[i].Split(',');
                            int.TryParse(items[0], out id);
                            int.TryParse(items[1], out count);
                            if (id > 0)
                            {
                                int totleCount = GetTotalGoodsCountByID(id);
                                if (count > 0 && count > totleCount)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            else
            { //灵石
                SoulStoneLevelUpVO vo = SoulStoneLevelUpVO.GetSoulStoneLevelUp(goods.GoodsQuality, goodsData.Forge_level + 1);
                if (vo == null)
                    return false;

                if (vo.GoldCoinExpend > Global.Data.roleData.Money1 ||
                    vo.SoulCurrencyExpend > Global.Data.roleData.ElementGuardMoney)
                {
                    return false;
                }
                //判断材料是否可以合成
                if (vo.GoodsExpend != null && !String.IsNullOrEmpty(vo.GoodsExpend))
                {
                    string[] contents = vo.GoodsExpend.Split('|');
                    if (contents != null)
                    {
                        for (int i = 0; i < contents.Length; i++)
                        {
                            string[] items = contents[i].Split(',');
                            int soulStoneID = 0;
                            int count = 0;
                            int.TryParse(items[0], out soulStoneID);
                            int.TryParse(items[1], out count);
                            if (soulStoneID > 0)
                            {
                                int totleCount = soulStoneID <= 0 ? 0 : GetTotalGoodsCountByID(soulStoneID);
                                if (count > 0 && count > totleCount)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            // Reached only when the level row exists and the currency and every listed material
            // are covered.
            return true;
        }

        // An item with no GoodVO config can never level up.
        return false;
    }
    #endregion

    #region 是否有获得装备声望类装备
    /// <summary>
    /// 背包中是否有获得装备声望
    /// </summary>
    /// <returns></returns>
    public static bool CanYSGuardEquip()
    {
        // Returns true only if all three of these hold. Bag 0 holds category 1002 items, store
        // 1008 has an unused slot index whose GuardOpenVO exists with IsShow not 0, and some
        // category 1002 item in bag 0 has an ElementType not already equipped.
        bool canEquip = false;
        int guardSpace = GetListNumberByCategoriy(0, 1002);//装备
        List<GoodsData> equipGoodsDataList = GetGoodsDataListByBagID(1008);
        int guardListCount = equipGoodsDataList == null ? 0 : equipGoodsDataList.Count;

        //当前是否还有装备栏上限做比较
        bool bNotEnough = false;
        BagGridData kuData = Global.Data.roleData.GetCangKuByID(1008);
        if (kuData != null && kuData.m_size > guardListCount)
        {
            if (guardSpace > 0)
            {
                // Scans slot indices from m_size - 1 down to the equipped count. For example, with
                // m_size 5 and 3 equipped, indices 4 and 3 are checked, and the first shown slot
                // is enough.
                for (int i = kuData.m_size - 1; i >= guardListCount; i--)
                {
                    GuardOpenVO openVo = ConfigVO<GuardOpenVO>.Instance.GetData(i);
                    if (openVo == null || openVo.IsShow == 0)
                        continue;
                    bNotEnough = true; //栏位未满
                    break;
                }
            }
        }

        if (bNotEnough)
        {
            // Collects the distinct element types already equipped in store 1008, so that a bag
            // item only counts if it adds a new element.
            List<int> elementTypes = new List<int>();
            if (equipGoodsDataList != null)
            {
                for (int i = 0; i < equipGoodsDataList.Count; i++)
                {
                    GuardAndSoulStoneVO vo = ConfigVO<GuardAndSoulStoneVO>.Instance.GetData(equipGoodsDataList[i].GoodsID);
                    if (vo == null)
                        continue;
                    if (!elementTypes.Contains(vo.ElementType))
                        elementTypes.Add(vo.ElementType);
                }
            }

            List<GoodsData> goodsList = GetGoodsDataListByBagID(0);
            if (goodsList != null)
            {
                for (int i = 0; i < goodsList.Count; i++)
                {
                    GoodsData goodsData = goodsList[i];
                    if (goodsData == null)
                        continue;

                    GoodVO goods = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                    if (goods == null)
                        continue;

                    if (goods.Categoriy != 1002)
                        continue;

                    GuardAndSoulStoneVO vo = ConfigVO<GuardAndSoulStoneVO>.Instance.GetData(goodsData.GoodsID);
                    if (vo == null)
                        continue;
                    if (!elementTypes.Contains(vo.ElementType))
                    {
                        canEquip = true;
                        break;
                    }
                }
            }
        }

        return canEquip;
    }
    #endregion

    #region 是否有背包类声望类灵石可装备
    /// <summary>
    /// 背包中是否有声望可装备
    /// </summary>
    /// <returns></returns>
    public static bool CanYSStoneEquip(int index)
    {
        // The target store comes from GetGuardTypeByGoodsId(index). A negative result means no
        // equipped list is fetched, and the equipped count is treated as 0.
        bool canEquip = false;
        int tagetCangKuIndex = GetGuardTypeByGoodsId(index);

        int bagYsStoneBjNum_H = GetListNumberByCategoriy(0, 1000);
        int bagYsStoneBjNum_S = GetListNumberByCategoriy(0, 1001);
        List<GoodsData> equipGoodsDataList = tagetCangKuIndex < 0 ? null : GetGoodsDataListByBagID(tagetCangKuIndex);
        //背包中是否有灵石存在
        bool bYs = bagYsStoneBjNum_H > 0 || bagYsStoneBjNum_S > 0;
        int equipGuardAndYSListCount = equipGoodsDataList == null ? 0 : equipGoodsDataList.Count;

        //当前是否还有装备栏上限做比较
        BagGridData kuData = Global.Data.roleData.GetCangKuByID(tagetCangKuIndex);
        if (kuData != null && kuData.m_size > equipGuardAndYSListCount)
        {
            if (bYs)
            { //有些灵石才比较
                int canEquipBJStoneIndex = 0;
                int canEquipYSStoneIndex = 0;
                if (bagYsStoneBjNum_H > 0)
                {
                    // Category 1000 stones are queried with true and category 1001 with false. A
                    // result above zero for either kind means something can be equipped.
                    canEquipBJStoneIndex = GetIndexByADStone(tagetCangKuIndex, true);
                }
                if (bagYsStoneBjNum_S > 0)
                {
                    canEquipYSStoneIndex = GetIndexByADStone(tagetCangKuIndex, false);
                }
                if (canEquipBJStoneIndex > 0 || canEquipYSStoneIndex > 0)
                {
                    canEquip = true;
                }
            }

        }

        return canEquip;
    }
    #endregion

    #region 排序

    /// <summary>
    /// 背包列表排序
    /// </summary>
    public static void SortBagList(ref List<GoodsData> list)
    {
        // Sorts the caller's list in place; null lists and lists with fewer than two entries are
        // left as they are.
        if (list != null && list.Count > 1)
        {
            list.Sort(BagListSortMethod);
        }
    }
    /// <summary> 背包列表排序方法 </summary>
    private static int BagListSortMethod(GoodsData obj1, GoodsData obj2)
    {
        // Pairs involving a null entry, missing config or a category outside 1000–1003 compare as
        // equal. Otherwise the higher category, then higher quality, then higher forge level comes
        // first, and the lower GoodsID breaks ties. For example, categories 1002 and 1000 sort the
        // 1002 item first.
        if (obj1 == null || obj2 == null) return 0;
        GoodVO vo1 = ConfigVO<GoodVO>.Instance.GetData(obj1.GoodsID);
        GoodVO vo2 = ConfigVO<GoodVO>.Instance.GetData(obj2.GoodsID);
        if (vo1 == null || vo2 == null) return 0;

        if (vo1.Categoriy >= 1000 && vo1.Categoriy <= 1003 && vo2.Categoriy >= 1000 && vo2.Categoriy <= 1003)
        {
            if (vo1.Categoriy != vo2.Categoriy)
            { return vo1.Categoriy <= vo2.Categoriy ? 1 : -1; }

            if (vo1.GoodsQuality != vo2.GoodsQuality)
            { return vo1.GoodsQuality <= vo2.GoodsQuality ? 1 : -1; }

            if (obj1.Forge_level != obj2.Forge_level)
            { return obj1.Forge_level <= obj2.Forge_level ? 1 : -1; }

            if (obj1.GoodsID != obj2.GoodsID)
            { return obj1.GoodsID <= obj2.GoodsID ? -1 : 1; }

            return 0;
        }
        return 0;
    }
    #endregion

    #region 类型总数量限制

    /// <summary>
    /// Type 50 compares the cost against the combined balances of types 50 and 40. If even the
    /// total falls short, LoseAction runs and a guide window opens. If only the type-50 balance
    /// falls short, a box shows the shortfall and WinAction runs from its callback; for example, a
    /// cost of 100 with 60 bound gives a shortfall of 40. If type 50 covers the cost, WinAction
    /// runs from a confirmation box, or at once when isHint is false. Type 40 checks UserMoney
    /// instead, and any other type does nothing.
    /// </summary>
    public static void UseMoneyLimit(int useMoneyType, int TotalBuyMoney, System.Action WinAction, System.Action LoseAction, bool isHint = true)
    {
        StringBuilderTool tool = StringBuilderTool.Instance;
        if (useMoneyType == 50)
        {
            long hasBindZuanShiNum = Global.GetRoleOwnNumByCostType(50);
            long hasZuanShiNum = Global.GetRoleOwnNumByCostType(40);
            if (hasBindZuanShiNum + hasZuanShiNum < TotalBuyMoney)
            {
                if (LoseAction != null)
                {
                    LoseAction();
                }
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedBindZuanShi, null);
            }
            else if (hasBindZuanShiNum < TotalBuyMoney)
            {
                // StringBuilderTool is a shared Instance, so it is cleared before formatting and
                // again after the text is taken. This keeps leftover text out of the next caller's
                // output.
                tool.Clear();
                tool.AppendFormat(TMUITool.GetStringByLocalization("STR_DIVINE_BINDNOENOUGH"), (TotalBuyMoney - hasBindZuanShiNum).ToString());
                TMUITool.MessageBox(tool.ParseString(), (s1) =>
                 {
                     if (WinAction != null)
                     {
                         WinAction();
                     }
                 });
                tool.Clear();
            }
            else
            {
                if (isHint)
                {
                    tool.Clear();
                    tool.AppendFormat(TMUITool.GetStringByLocalization("STR_DIVINE_BINDCANBUY"), TotalBuyMoney.ToString(), UIHelper.getBindYuanBaoName());
                    TMUITool.MessageBox(tool.ParseString(), (s1) =>
                    {
                        if (WinAction != null)
                        {
                            WinAction();
                        }
                    });
                    tool.Clear();
                }
                else
                {
                    if (WinAction != null)
                    {
                        WinAction();
                    }
                }

            }
        }
        else if (useMoneyType == 40)
        {
            if (Global.Data.roleData.UserMoney < TotalBuyMoney)
            {
                if (LoseAction != null)
                {
                    LoseAction();
                }
                Super.ShowGuideWindow(BaodianUILogic.GuideType.NeedYuanBao, null);
            }
            else
            {
                TMUITool.MessageBox(string.Format(TMUITool.GetStringByLocalization("STR_DIVINE_ZUANCANBUY"), TotalBuyMoney.ToString()), (s1) =>
                {
                    if (WinAction != null)
                    {
                        WinAction();
                    }
                });
            }

        }

    }

    #endregion


    /// <summary>
    /// Pairs a goods database id with a count.
    /// </summary>
    public class GoodsUseData
    {
        public long goodsDbId;
        public int count;
    }
}
