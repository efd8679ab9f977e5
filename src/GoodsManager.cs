/*
 * Client-side bag (inventory) logic built on the role's goods list
 * `Global.Data.roleData.GoodsDataList`, with item config looked up through
 * `ConfigVO<GoodVO>.Instance` by `GoodsID`. It compares a goods' combat power against what the
 * role has equipped and marks its icon with an up, down or belongs-elsewhere sprite. It also
 * removes goods and notifies listeners, counts used and free grids and checks stack room before
 * goods are added, and finds goods by database ID, goods ID or category. Finally, it checks the
 * role against a goods' use requirements and builds the localized names and messages for them.
 * Across these methods an entry with `Using > 0` counts as worn or in use, so it is left out of
 * bag grid counts and bag indexes. The one shared mutation besides list removal is
 * `SetEquipGoodsZhanLiStat`, which rewrites `goodsData.BagIndex` while it computes and restores it
 * before returning.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Server.Data;
using Server.Tools;
using AldaRix;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;


/// <summary>
/// 背包管理器
/// </summary>
public partial class GoodsManager {

    /// <summary>
    /// The start and end time that goods without a time limit carry.
    /// </summary>
    public const string ConstGoodsEndTime = "1900-01-01 12:00:00";
    /// <summary>
    /// Raised by `RemoveGoodsData(GoodsData)` after the list removal, with the removed goods; the
    /// overload that removes by database ID does not raise it. It is static, so subscribers stay
    /// attached until they unsubscribe.
    /// </summary>
    public static event Action<GoodsData> OnGoodsRemove;
    public static event EventHandler NotifyGoodsAddCoolDown;
    /// <summary>
    /// Static and shared by every caller of this class for the life of the process, keyed by an
    /// int.
    /// </summary>
    public static DictionaryView<int, CoolDownItem> GoodsCoolDownDict = new DictionaryView<int, CoolDownItem>();
    static MsgBoxUILogic msgLogicParent = null;
    static Dictionary<int, double> CombatForceInfoArr = null;
    static List<long> expList = new List<long>();
    static List<GoodsData> outEffectEquip = null;
    static int[] ForgeGoodsIDs = null;
    static int[] ShengyoufuGoodsIDs = null;
    static int[] LuckyGoodsIDs = null;
    static Converter<double, int> bny = null;

    #region 装备物品属性判断

    /// <summary>
    /// 客户端计算 当前icon数据 的战力增量
    /// 2015/9/18             强化属性不纳入计算中
    /// </summary>
    /// <param name="icon"></param>
    /// <param name="goods_data"></param>
    /// <returns></returns>
    public static double SetEquipGoodsZhanLiStat(IGoodTipSender icon, GoodsData goodsData, bool isExceptQianghua = false, GoodVO gVO = null)
    {
        // The result is 0 for a null goods, a missing config, a category outside the equipment
        // range, an unmet requirement, another occupation or sex, or equal truncated powers.
        // Otherwise it is the goods' power minus the equipped power it would replace: positive is
        // an upgrade, negative a downgrade.
        double zhanLi = 0;
        if (goodsData == null)
        {
            return zhanLi;
        }
        // A caller that already holds the config can pass it as `gVO` to skip the lookup; it is
        // then used for every check below except the icon re-checks, which look up by `GoodsID`
        // again.
        GoodVO data = gVO;
        if (data == null)
        {
            data = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
        }
        if (data == null)
        {
            return zhanLi;
        }

        // Only categories from `ZhuangBei_Head` up to, but not including, 33 are compared. Any
        // other category returns 0 without touching the icon sprite.
        int category = data.Categoriy;

        // This is an explicit cast, so `icon` must be a `GoodsIcon` or null; another
        // `IGoodTipSender` type throws `InvalidCastException` here. A null icon still gives a
        // number, with no sprite changes.
        GoodsIcon goods_icon = (GoodsIcon)icon;
        // 类型判断
        if (category >= (int)GoodsCategory.ZhuangBei_Head && category < 33)
        {
            // 配装文档内类型判断
            string toType = data.ToType;
            string toTypeProperty = data.ToTypeProperty.ToString();
            string packID = data.BaoguoID.ToString();
            // The requirement check passes `errHint` false, so no message box appears while
            // tooltips are computed. The early return needs both an unmet requirement and an empty
            // `packID` string.
            if (!CanUseGoodsByExtraTypeProperty(toType, toTypeProperty, false) && string.IsNullOrEmpty(packID))
            {
                return zhanLi;
            }

            // 属性管理器相关逻辑
            bool result = IsCurrentOccupationEquipXXXXX(data);
            // For goods the current occupation cannot use, the icon shows the 24x24 "GuiShu"
            // sprite at (28, -28) when it is equipment outside the guardian pet, follow pet,
            // follow pet BK and mount categories; otherwise the marker is hidden. Either way the
            // delta is 0, and the identified check at the end is skipped.
            if (!result)
            {
                if (goods_icon != null)
                {
                    GoodVO iconGoodsVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                    if (iconGoodsVO != null)
                    {
                        int iconCategory = iconGoodsVO.Categoriy;

                        if (iconGoodsVO != null && !IsCurrentOccupationEquipXXXXX(iconGoodsVO) && iconCategory >= (int)GoodsCategory.ZhuangBei_Head && iconCategory < 33 && iconCategory != (int)GoodsCategory.ShouHuChongWu && iconCategory != (int)GoodsCategory.GenSuiChongWu_BK && iconCategory != (int)GoodsCategory.ZuoQi_Zhuangbei && iconCategory != (int)GoodsCategory.GenSuiChongWu)
                        {
                            goods_icon.ZhanLiSprite.gameObject.SetActive(true);
                            goods_icon.ZhanLiSprite.spriteName = "GuiShu";
                            goods_icon.ZhanLiSprite.width = 24;
                            goods_icon.ZhanLiSprite.height = 24;
                            goods_icon.ZhanLiSprite.transform.localPosition = new Vector3(28, -28, 0);
                        }
                        else
                        {
                            goods_icon.ZhanLiSprite.gameObject.SetActive(false);
                        }
                    }
                }
                return zhanLi;
            }

            // 性别判断
            if (Global.Data.roleData.RoleSex != data.ToSex && data.ToSex != -1)
            {
                return zhanLi;
            }

            // 职业要求配合
            double zhanLi_Equip = 0d;
            // 武器主副手判断
            int actionType = data.ActionType;
            int handType = data.HandType;

            // 找到物品位置身上是否有装备
            List<GoodsData> la = null;
            // Weapons are looked up by category together with action and hand type, so one-handed
            // and two-handed weapons match the right slots; other equipment is looked up by
            // category alone.
            if (category >= (int)GoodsCategory.Item1__Begin && category <= (int)GoodsCategory.Item15__End)
            {
                la = Super.FindWuQi(category, actionType, handType);
            }
            else
            {
                la = Super.FindEquip(category, true);
            }

            // This loop picks the weakest matching equipped piece as the one to replace. The first
            // non-null entry sets the baseline. A later entry is skipped when its
            // `GetGoodsDataZhanLi` (honouring `isExceptQianghua`) is above the baseline; otherwise
            // the baseline becomes the smaller `GetEquipZhanLi`. Example: equipped powers 500 then
            // 300 give `zhanLi_Equip` 300 and select the second piece. A baseline of 0 is treated
            // as unset, so the next entry replaces it.
            double ql_Zhanli = 0;
            GoodsData lowGoodsData = null;
            for (int tmp = 0; tmp < la.Count; tmp++)
            {
                if (la[tmp] != null)
                {
                    if (ql_Zhanli == 0)
                    {
                        zhanLi_Equip = GetEquipZhanLi(la[tmp]);
                        ql_Zhanli = zhanLi_Equip;
                        lowGoodsData = la[tmp];
                    }
                    else
                    {
                        if (ql_Zhanli < GetGoodsDataZhanLi(la[tmp], true, 1000, 1000, null, true, null, isExceptQianghua))
                        {
                            continue;
                        }
                        zhanLi_Equip = Math.Min(ql_Zhanli, GetEquipZhanLi(la[tmp]));
                        ql_Zhanli = zhanLi_Equip;
                        lowGoodsData = la[tmp];
                    }
                }
            }
            // `GetEquipZhanLi` reads `BagIndex`, so the goods is scored with the slot index of the
            // piece it would replace. With no equipped match, `HandType` 0 uses slot 0 and every
            // other hand type uses slot 1. The caller's `BagIndex` is put back right after
            // scoring.
            int bagIndex = goodsData.BagIndex;
            if (lowGoodsData != null)
            {
                goodsData.BagIndex = lowGoodsData.BagIndex;
            }
            else if (handType == 0)
            {
                goodsData.BagIndex = 0;
            }
            else if (handType == 1)
            {
                goodsData.BagIndex = 1;
            }
            else
            {
                // 双手特殊判断，对比左侧手。
                goodsData.BagIndex = 1;
            }

            double zhanLi_Curr = GetEquipZhanLi(goodsData);
            goodsData.BagIndex = bagIndex;

            // Rings use two slots, 0 and 1. If either slot is empty the equipped power becomes 0,
            // so the new ring is compared against the empty slot and always counts as an upgrade
            // when its power is positive.
            if (category == (int)GoodsCategory.ZhuangBei_Jiezhi)
            {
                GoodsData firstRing = Super.FindUsingEuip(category, 0);
                GoodsData secondRing = Super.FindUsingEuip(category, 1);
                if (firstRing == null || secondRing == null)
                {
                    zhanLi_Equip = 0;
                }
            }
            // 武器双手武器特殊判断
            else if (category >= (int)GoodsCategory.Item1__Begin && category <= (int)GoodsCategory.Item15__End)
            {
                GoodsData rightWeapon = Super.FindUsingEuip(category);     // 右侧手装备
                GoodsData leftWeapon = Super.FindUsingEuip(category, 1); // 左侧手装备

                // A two-handed weapon (`HandType` 2) replaces both hands, so it is compared
                // against the weaker hand, and against 0 if either hand is empty. Example: right
                // 800, left 500 gives 500; left empty gives 0.
                if (data != null && data.HandType == 2)
                {
                    // 当前武器是双手武器. 
                    if (rightWeapon != null)
                    {
                        zhanLi_Equip = GetEquipZhanLi(rightWeapon);
                    }
                    else
                    {
                        zhanLi_Equip = 0;
                    }

                    if (leftWeapon != null)
                    {
                        double leftWeaponZhanLi = GetEquipZhanLi(leftWeapon);
                        if (leftWeaponZhanLi < zhanLi_Equip)
                        {
                            zhanLi_Equip = leftWeaponZhanLi;
                        }
                    }
                    else
                    {
                        zhanLi_Equip = 0;
                    }
                }
                else if (actionType == 1)
                {
                    // 单手飞爪
                    if (data != null)
                    {
                        // A one-handed action-type-1 weapon is compared only with the hand it goes
                        // in: `HandType` 0 with the right hand, 1 with the left, and 0 when that
                        // hand is empty. Other hand types keep the value from the loop above.
                        if (data.HandType == 0)
                        {
                            // 当前武器是右侧手
                            if (rightWeapon != null)
                            {
                                zhanLi_Equip = GetEquipZhanLi(rightWeapon);
                            }
                            else
                            {
                                zhanLi_Equip = 0;
                            }
                        }
                        else if (data.HandType == 1)
                        {
                            // 当前武器是左侧手
                            if (leftWeapon != null)
                            {
                                zhanLi_Equip = GetEquipZhanLi(leftWeapon);
                            }
                            else
                            {
                                zhanLi_Equip = 0;
                            }
                        }
                    }
                }
                // 双手飞爪,双手剑,双手民俗武器
                else if (actionType == 2 || IsShuanShou(category, actionType))
                {
                    // For these types the comparison value is the sum of both hands. Example:
                    // right 800 plus left 500 gives 1300; an empty hand adds nothing.
                    zhanLi_Equip = 0;
                    if (rightWeapon != null)
                    {
                        zhanLi_Equip = GetEquipZhanLi(rightWeapon);
                    }
                    if (leftWeapon != null)
                    {
                        zhanLi_Equip += GetEquipZhanLi(leftWeapon);
                    }
                }
                // 武器空手判断处理
                if (leftWeapon != null)
                {
                    // After the branches above, an equipped weapon with `ActionType` 2 sets the
                    // comparison value to its own power, overriding any sum or minimum. The left
                    // hand is checked first; the right hand only when the left is empty.
                    GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(leftWeapon.GoodsID);
                    if (vo != null && vo.ActionType == 2)
                    {
                        zhanLi_Equip = GetEquipZhanLi(leftWeapon);
                    }
                }
                else if (rightWeapon != null)
                {
                    GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(rightWeapon.GoodsID);
                    if (vo != null && vo.ActionType == 2)
                    {
                        zhanLi_Equip = GetEquipZhanLi(rightWeapon);
                    }
                }
            }
            // 比较
            if ((int)zhanLi_Curr > (int)zhanLi_Equip)
            {
                // Both powers are truncated to int before comparing, so fractional gaps do not
                // flip the arrow. Example: 1200.7 against 1200.2 are both 1200, so the equal
                // branch runs and the delta stays 0. When the arrow does show, the returned delta
                // is the untruncated difference.
                if (goods_icon != null)
                {
                    goods_icon.ZhanLiSprite.gameObject.SetActive(true);
                    goods_icon.ZhanLiSprite.spriteName = "up";
                    goods_icon.ZhanLiSprite.width = 16;
                    goods_icon.ZhanLiSprite.height = 16;
                }
                zhanLi = zhanLi_Curr - zhanLi_Equip;
            }
            else if ((int)zhanLi_Curr < (int)zhanLi_Equip)
            {
                if (goods_icon != null)
                {
                    goods_icon.ZhanLiSprite.gameObject.SetActive(true);
                    goods_icon.ZhanLiSprite.spriteName = "down";
                    goods_icon.ZhanLiSprite.width = 16;
                    goods_icon.ZhanLiSprite.height = 16;
                }
                zhanLi = zhanLi_Curr - zhanLi_Equip;
            }
            else
            {
                // On equal power the occupation check runs again, with config looked up by
                // `GoodsID`. This exclusion list leaves out only the mount and follow pet
                // categories, so guardian pets and follow pet BK items can still show "GuiShu"
                // here. In every other case the marker is hidden.
                if (goods_icon != null)
                {
                    GoodVO goodsVO = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                    if (goodsVO != null)
                    {
                        int iconCategory = goodsVO.Categoriy;

                        if (goodsVO != null && !IsCurrentOccupationEquipXXXXX(goodsVO) && iconCategory >= (int)GoodsCategory.ZhuangBei_Head && iconCategory < 33 && iconCategory != (int)GoodsCategory.ZuoQi_Zhuangbei && iconCategory != (int)GoodsCategory.GenSuiChongWu)
                        {
                            goods_icon.ZhanLiSprite.gameObject.SetActive(true);
                            goods_icon.ZhanLiSprite.spriteName = "GuiShu";
                            goods_icon.ZhanLiSprite.width = 24;
                            goods_icon.ZhanLiSprite.height = 24;
                            goods_icon.ZhanLiSprite.transform.localPosition = new Vector3(28, -28, 0);
                        }
                        else
                        {
                            goods_icon.ZhanLiSprite.gameObject.SetActive(false);
                        }
                    }
                }
            }
            if (goods_icon != null)
            {
                // The marker stays visible only if the goods is identified (`nIdentified` == 1)
                // and a branch above turned it on, so unidentified goods never show an up or down
                // arrow.
                goods_icon.ZhanLiSprite.gameObject.SetActive(goodsData.nIdentified == 1 && goods_icon.ZhanLiSprite.gameObject.activeSelf);
            }
        }
        return zhanLi;
    }
    #endregion


    /// <summary>
    /// 删除背包里的物品
    /// </summary>
    /// <param name="goodsData"></param>
    public static void RemoveGoodsData(GoodsData goodsData)
    {
        // A null goods list means the bag is not loaded yet; nothing is removed and no event or
        // refresh happens.
        if (Global.Data.roleData.GoodsDataList == null)
            return;

        // The return value of `Remove` is ignored: listeners, the tip refresh, the pet cleanup and
        // the exp cleanup all run even when the goods was not in the list.
        Global.Data.roleData.GoodsDataList.Remove(goodsData);
        if (OnGoodsRemove != null)
            OnGoodsRemove(goodsData);
        // 魂器数据刷新
        ActivityTipManager.RefreshHunQiTip();
        // 特殊兔子精灵等
        PetDataController.RemoveSpecialPet(goodsData);
        // Experience goods also have their entry removed, keyed by the goods' database ID.
        if (IsExpQuan(goodsData.GoodsID))
        {
            RemoveExp(goodsData.Id);
        }
    }

    /// <summary>
    /// Removes only the first entry with this database ID and refreshes the tip. Unlike the other
    /// overload it raises no `OnGoodsRemove` and does no pet or exp cleanup, so callers needing
    /// those must use the `GoodsData` overload.
    /// </summary>
    public static void RemoveGoodsData(long id)
    {
        if (Global.Data.roleData.GoodsDataList == null)
            return;

        for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
        {
            if (id == Global.Data.roleData.GoodsDataList[i].Id)
            {
                Global.Data.roleData.GoodsDataList.RemoveAt(i);
                break;
            }
        }

        // 魂器数据刷新
        ActivityTipManager.RefreshHunQiTip();
    }

    /// <summary>
    /// 获取使用物品所占的格子
    /// </summary>
    /// <returns></returns>
    public static bool CanTakeNewGoodsByGridNum(int newGoodsCount)
    {
        // Each unequipped entry counts as one grid, so this checks that many new grids fit.
        // Example: 95 used of 100, so 5 new goods fit and 6 do not.
        int goodsUsedGird = GetGoodsUsedGrid();
        int maxBagGird = GetTotalMaxBagGridCount();

        return newGoodsCount + goodsUsedGird <= maxBagGird;
    }

    /// <summary>
    /// Whether the bag takes count of the goods: first into stacks of the same goods, binding and
    /// end time (up to GridNum each) when canStack, the rest into free grids.
    /// </summary>
    public static bool CanAddGoods(int goodsID, int count, int binding, string endTime, bool canStack = true)
    {
        GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        // A missing config, or a `GridNum` below 1, is treated as a stack size of 1, which also
        // keeps the division below from dividing by zero.
        int gridNum = null == vo ? 1 : Math.Max(1, vo.GridNum);
        // With `canStack` false no existing stack is reused, and every piece goes to new grids.
        List<GoodsData> list = canStack ? GetGoodsDataListByID(goodsID) : new List<GoodsData>();
        for (int i = 0; i < list.Count && count > 0; i++)
        {
            // Only stacks with the same binding and the same end-time string absorb pieces, each
            // up to `GridNum`; an overfull stack absorbs nothing instead of a negative amount. The
            // loop stops once the count is used up.
            if (list[i].Binding == binding && list[i].Endtime == endTime)
                count -= Math.Max(0, gridNum - list[i].GCount);
        }
        // The remainder needs ceil(count / gridNum) free grids. Example: `GridNum` 99, stacks of
        // 90 and 99, count 30: the first stack takes 9, leaving 21, and (21 + 98) / 99 = 1 free
        // grid is needed.
        return count <= 0 || (count + gridNum - 1) / gridNum <= GetBaoGuoSpaceCount();
    }

    /// <summary>
    /// Whether the bag has a grid for each of the goods once addGrid grids are freed; with canStack
    /// a goods that fits whole into a stack of the same goods takes none.
    /// </summary>
    public static bool CanAddGoodsList(List<GoodsData> goodsList, bool canStack, int addGrid = 0)
    {
        // Each goods needs one grid unless it can join a stack. Every entry is checked against the
        // bag as it is now, not as it would be after the earlier entries were added.
        int needGrid = 0;
        for (int i = 0; null != goodsList && i < goodsList.Count; i++)
        {
            GoodsData gd = goodsList[i];
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            int gridNum = null == vo ? 1 : Math.Max(1, vo.GridNum);
            // A goods can join a stack only when one same-ID stack with the same binding and end
            // time has room for its whole `GCount`. Example: `GridNum` 10, stack of 7, adding 3
            // needs no grid; adding 4 needs one.
            if (!canStack || !GetGoodsDataListByID(gd.GoodsID).Exists(x => x.Binding == gd.Binding && x.Endtime == gd.Endtime && x.GCount + gd.GCount <= gridNum))
                needGrid++;
        }
        // `addGrid` adds grids the caller expects to free, to the current free count.
        return needGrid <= GetBaoGuoSpaceCount() + addGrid;
    }

    /// <summary>
    /// The database ID of a bag goods with this goods ID, -1 without one.
    /// </summary>
    public static long GetGoodsID(int goodsID)
    {
        // Uses whichever entry `GetGoodsDataByID` returns for this goods ID.
        GoodsData gd = GetGoodsDataByID(goodsID);
        return null == gd ? -1 : gd.Id;
    }

    /// <summary>
    /// The reverse lookup: the config goods ID of the bag entry with this database ID, or -1 when
    /// none exists.
    /// </summary>
    public static int GetGoodsIdByDbID(long dbID)
    {
        GoodsData gd = GetGoodsDataByDbID(dbID);
        return null == gd ? -1 : gd.GoodsID;
    }

    /// <summary>
    /// The bag goods of this category.
    /// </summary>
    public static List<GoodsData> GetGoodsListByCategory(ItemCategories category)
    {
        List<GoodsData> result = new List<GoodsData>();
        List<GoodsData> goods = Global.Data.roleData.GoodsDataList;
        for (int i = 0; null != goods && i < goods.Count; i++)
        {
            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(goods[i].GoodsID);
            // Worn goods (`Using` > 0) and goods without config are left out. A null list yields
            // an empty result, not null.
            if (goods[i].Using <= 0 && null != vo && vo.Categoriy == (int)category)
                result.Add(goods[i]);
        }
        return result;
    }

    /// <summary>
    /// Sums `GCount`, so the result counts pieces, not stacks. Example: stacks of 5 and 3 give 8.
    /// </summary>
    public static int GetGoodsCountByCategory(ItemCategories category)
    {
        int count = 0;
        List<GoodsData> list = GetGoodsListByCategory(category);
        for (int i = 0; i < list.Count; i++)
            count += list[i].GCount;
        return count;
    }

    /// <summary>
    /// One entry a piece for num pieces of this goods, each by the database ID of the bag stack it is taken from.
    /// </summary>
    public static List<ItemProto> GetItemProtoListByID(int goodsID, int num)
    {
        // Stacks are taken in the order `GetGoodsDataListByID` returns them, each drained before
        // the next. Example: `num` 4 with stacks of 3 and 5 gives three entries for the first
        // stack's ID and one for the second. With too few pieces the list is shorter than `num`.
        List<ItemProto> result = new List<ItemProto>();
        List<GoodsData> list = GetGoodsDataListByID(goodsID);
        for (int i = 0; i < list.Count && result.Count < num; i++)
        {
            for (int j = 0; j < list[i].GCount && result.Count < num; j++)
                result.Add(new ItemProto() { DBID = (int)list[i].Id });
        }
        return result;
    }

    /// <summary>
    /// The bag stacks a use of usenum of the goods takes, and how many from each.
    /// </summary>
    public static List<GoodsUseData> GetUseGoodsData(int goodsID, int usenum)
    {
        // Takes from each stack in list order until `usenum` is met. Example: `usenum` 7 with two
        // stacks of 5 gives (first, 5) and (second, 2). If the bag holds fewer pieces, the counts
        // total less than requested, and the caller must compare.
        List<GoodsUseData> result = new List<GoodsUseData>();
        List<GoodsData> list = GetGoodsDataListByID(goodsID);
        for (int i = 0; i < list.Count && usenum > 0; i++)
        {
            int count = Math.Min(usenum, list[i].GCount);
            result.Add(new GoodsUseData() { goodsDbId = list[i].Id, count = count });
            usenum -= count;
        }
        return result;
    }

    /// <summary>
    /// 背包使用的格子数
    /// </summary>
    /// <returns></returns>
    public static int GetGoodsUsedGrid()
    {
        // Counts entries, not pieces: a stack of any size takes one grid, and worn goods take
        // none.
        if (Global.Data.roleData.GoodsDataList == null)
            return 0;

        int exclSlot = 0;
        for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
        {
            if (Global.Data.roleData.GoodsDataList[i].Using <= 0)
            {
                exclSlot++;

            }
        }
        return exclSlot;
    }

    /// <summary>
    /// Returns true only when a stack with pieces exists, its config `UsingMode` is above 0 and it
    /// is not cooling down, in which case `ToUseGoods` was called with that stack.
    /// </summary>
    public static bool UsingGoodsByID(int goodsID)
    {

        GoodsData goodsData = GetGoodsDataByID(goodsID);
        if (goodsData != null && goodsData.GCount > 0)
        {
            bool result = GetGoodsUsingModeByGoodsID(goodsID) > 0;
            if (result && !GoodsCoolDown(goodsData.GoodsID))
            {
                ToUseGoods(goodsData);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取该物品在背包是的下标
    /// </summary>
    /// <param name="dbID"></param>
    /// <returns></returns>
    public static int GetGoodsDataIndexByDbID(long dbID, bool ignoreUsing = true)
    {
        // With `ignoreUsing` true, worn entries are skipped and not counted, so the result is the
        // goods' position among bag goods only, and a worn goods yields -1. With false it is the
        // plain list index. Example: list [worn, A, B] gives B index 1 when ignoring and 2 when
        // not.
        if (Global.Data.roleData.GoodsDataList == null)
            return -1;

        int result = -1;
        for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
        {
            if (ignoreUsing)
            {
                if (Global.Data.roleData.GoodsDataList[i].Using > 0)
                {
                    continue;
                }
            }
            result++;
            if (Global.Data.roleData.GoodsDataList[i].Id == dbID)
                return result;
        }
        return -1;
    }

    /// <summary>
    /// Finds another goods, any database ID but `dbID`, whose config category equals that of
    /// `goodsID` and whose `Using` equals `isusing` exactly. It returns the first such entry in
    /// list order, or null. `targetVO` is reused as a loop variable after the category is read.
    /// </summary>
    public static GoodsData GetGoodsDataByType(long dbID, int goodsID, int isusing = 0)
    {
        if (Global.Data.roleData.GoodsDataList == null)
            return null;

        GoodVO targetVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        if (targetVO == null)
            return null;
        int targetCategory = targetVO.Categoriy;
        for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
        {
            if (Global.Data.roleData.GoodsDataList[i].Id == dbID)
            {
                continue;
            }

            if (isusing != Global.Data.roleData.GoodsDataList[i].Using)
            {
                continue;
            }

            targetVO = ConfigVO<GoodVO>.Instance.GetData(Global.Data.roleData.GoodsDataList[i].GoodsID);
            if (targetVO == null)
                continue;
            int category = targetVO.Categoriy;
            if (targetCategory != category)
                continue;

            return Global.Data.roleData.GoodsDataList[i];
        }
        return null;
    }

    /// <summary>
    /// 根据物品ID获取物品名称
    /// </summary>
    /// <param name="goodsId"></param>
    /// <param name="color">带颜色</param>
    public static string GetGoodsNameByID(int goodsId, bool color = false)
    {
        // An unknown goods ID gives the localized "none" string instead of null. With `color` the
        // title is wrapped in text markup for its `GoodsColor`.
        GoodVO goodsVO = ConfigVO<GoodVO>.Instance.GetData(goodsId);
        if (goodsVO == null)
            return Localization.Get("STR_Common_None");
        if (color)
        {
            return Global.GetColorStringForNGUIText(goodsVO.GoodsColor, goodsVO.Title);
        }
        return goodsVO.Title;
    }

    /// <summary>
    /// 根据物品类型获取类型名称
    /// </summary>
    /// <param name="category"></param>
    public static string GetGoodsNameByCategory(int category)
    {
        // Maps a category value to its localized type name; the first equal branch wins. Two
        // categories share the sword text, and a category matching no branch returns an empty
        // string.
        if (category == (int)GoodsCategory.WuQi_Jian_Begin)
        {
            return Localization.Get("STR_JIAN2076"); //"剑";
        }
        else if (category == (int)GoodsCategory.Item15__End)
        {
            return Localization.Get("STR_JIAN2076");//"剑";
        }
        else if (category == (int)GoodsCategory.WuQi_Fu_Begin)
        {
            return Localization.Get("STR_FU2077"); //"斧";
        }
        else if (category == (int)GoodsCategory.WuQi_Chui_Begin)
        {
            return Localization.Get("STR_CHUI2078");  //"锤";
        }
        else if (category == (int)GoodsCategory.WuQi_Gong_Begin)
        {
            return Localization.Get("STR_GONG2079");//"弓";
        }
        else if (category == (int)GoodsCategory.WuQi_Nu_Begin)
        {
            return Localization.Get("STR_NU2080");//"弩";
        }
        else if (category == (int)GoodsCategory.WuQi_Mao_Begin)
        {
            return Localization.Get("STR_MAO2081");//"矛";
        }
        else if (category == (int)GoodsCategory.WuQi_Zhang_Begin)
        {
            return Localization.Get("STR_ZHANG2082");//"杖";
        }
        else if (category == (int)GoodsCategory.WuQi_Dun_Begin)
        {
            return Localization.Get("STR_DUN2083");//"盾";
        }
        else if (category == (int)GoodsCategory.WuQi_Dao_Begin)
        {
            return Localization.Get("STR_DAO2084");//"刀";
        }
        else if (category == (int)GoodsCategory.WuQi_Gun_Begin)
        {
            return Localization.Get("STR_GUN2085");//"棍";
        }
        else if (category == (int)GoodsCategory.WuQi_Shanzi_Begin)
        {
            return Localization.Get("STR_SHANZI2086");//"扇子";
        }
        else if (category == (int)GoodsCategory.ZhuangBei_Head)
        {
            return Localization.Get("STR_TOUKUI2087");//"头盔";
        }
        else if (category == (int)GoodsCategory.ZhuangBei_Kaijia)
        {
            return Localization.Get("STR_KAIJIA2088");//"铠甲";
        }
        else if (category == (int)GoodsCategory.ZhuangBei_Hand)
        {
            return Localization.Get("STR_HUSHOU2089");//"护手";
        }
        else if (category == (int)GoodsCategory.ZhuangBei_Trousers)
        {
            return Localization.Get("STR_HUTUI2090");//"护腿";
        }
        else if (category == (int)GoodsCategory.ZhuangBei_Shoes)
        {
            return Localization.Get("STR_XUEZI76");//"靴子";
        }
        else if (category == (int)GoodsCategory.ZhuangBei_Xianglian)
        {
            return Localization.Get("STR_XIANGLIAN2091");//"项链";
        }
        else if (category == (int)GoodsCategory.ZhuangBei_Jiezhi)
        {
            return Localization.Get("STR_JIEZHI2092");//"戒指";
        }
        else if (category == (int)GoodsCategory.ZuoQi_Zhuangbei || category == (int)GoodsCategory.Mount)
        {
            return Localization.Get("STR_Mount");
        }
        else if (category == (int)GoodsCategory.GenSuiChongWu || category == (int)GoodsCategory.Wings)
        {
            return Localization.Get("STR_Wings"); // "随身物件";
        }
        else if (category == (int)GoodsCategory.ShouHuChongWu)
        {
            return Localization.Get("STR_SHOUHUCHONGWU2093");//"兽魂";
        }
        else if (category == (int)GoodsCategory.GenSuiChongWu_BK)
        {
            return Localization.Get("STR_GENSUICHONGWU2094");//"随身物件_BK";
        }
        else if (category == (int)GoodsCategory.FunctionType1)
        {
            return Localization.Get("STR_GUAJI_RenWuDaoJu");//"任务道具";
        }
        else if (category == (int)GoodsCategory.FunctionType1_Qichongdaoju)
        {
            return Localization.Get("STR_QICHONGDAOJU2095");//"起宠道具";
        }
        else if (category == (int)GoodsCategory.NovelGift_Book)
        {
            return Localization.Get("STR_SHUJI2096");//"书籍";
        }
        else if (category == (int)GoodsCategory.NovelGift_JunpBlock)
        {
            return Localization.Get("STR_ZAWU2097");//"杂物";
        }
        else if (category == (int)GoodsCategory.NovelGift_Gem)
        {
            return Localization.Get("STR_BAOSHI1195");//"宝石";
        }
        else if (category == (int)GoodsCategory.TaskOrder)
        {
            return Localization.Get("STR_JUANZHOU2098");//"卷轴";
        }
        else if (category == (int)GoodsCategory.ComGoods_HeChengCaiLiao)
        {
            return Localization.Get("STR_HECHENGCAILIAO2099");//"合成材料";
        }
        else if (category == (int)GoodsCategory.ComGoods_XiaoHaoCaiLiao)
        {
            return Localization.Get("STR_XIAOHAOCAILIAO2100");//"消耗材料";
        }
        else if (category == (int)GoodsCategory.ComGoods_YaoPin)
        {
            return Localization.Get("STR_GUAJI_YaoPin");//"药品";
        }
        else if (category == (int)GoodsCategory.ComGoods_GuoShi)
        {
            return Localization.Get("STR_GUOSHI888");
        }
        else if (category == (int)GoodsCategory.ComGoods_ZengYileiWuPing)
        {
            return Localization.Get("STR_ZENGYILEI2101");//"赠与类";
        }
        else if (category == (int)GoodsCategory.normal_baoguo)
        {
            return Localization.Get("STR_PUTONGBAOGUO2102");//"普通包裹";
        }
        else if (category == (int)GoodsCategory.smart_baoguo)
        {
            return Localization.Get("STR_SHENGJIBAOGUO2103");//"升阶包裹";
        }
        else if (category == (int)GoodsCategory.money_baoguo)
        {
            return Localization.Get("STR_JINBIBAO2104");//"金币包";
        }
        else if (category == (int)GoodsCategory.treasureBox_baoguo)
        {
            return Localization.Get("STR_BAOXIANG2105");//"宝箱";
        }
        else if (category == (int)GoodsCategory.JingMai_GetType)
        {
            return Localization.Get("STR_JINGMAI2106");//"经脉";
        }
        else if (category == (int)GoodsCategory.WuXue_GetType)
        {
            return Localization.Get("STR_WUXUE2107");//"武学";
        }
        else if (category == (int)GoodsCategory.ChengJiu_GetType)
        {
            return Localization.Get("STR_MainUI_ChengJiu");//"成就";
        }
        else if (category == (int)GoodsCategory.ZhaoCaiFu_GetUseType)
        {
            return Localization.Get("STR_ZHAOCAIFU2108");//"招财符";
        }
        else if (category == (int)GoodsCategory.RONGYAO)
        {
            return Localization.Get("STR_RONGYAOHUTI2109");//"荣耀护体符";
        }
        else if (category == (int)GoodsCategory.ZhanHun)
        {
            return Localization.Get("STR_ZHANHUNHUTI2110");//"战魂护体符";
        }
        else if (category == (int)GoodsCategory.ZhanQi)
        {
            return Localization.Get("STR_ZHANQIHUTI2111");//"战棋护体符";
        }
        else if (category == (int)GoodsCategory.ItemXingHen)
        {
            return Localization.Get("STR_XINGHEN183");//"性格";
        }
        else if (category == (int)GoodsCategory.ZhanLing)
        {
            return Localization.Get("STR_SHENGWUSUIPIAN2112");//"圣物碎片";
        }
        else if (IsFashionWeaponZhuShou(category))
        {
            return Localization.Get("STR_DANSHOUWUQI2676");//"单手武器时装";
        }
        else if (IsFashionWeaponShuangShou(category))
        {
            return Localization.Get("STR_SHUANGSHOUWUQI1322");//"双手武器时装";
        }
        else if (IsFashionWeaponFuShou(category))
        {
            return Localization.Get("STR_FUSHOUWUQI2677");//"副手武器时装";
        }
        else if (category == (int)GoodsCategory.HunQi)
        {
            return Localization.Get("STR_HUNQI4935");//"魂器";
        }
        else if (category == (int)GoodsCategory.ZhuangBei_MaoZi)
        {
            return Localization.Get("STR_MAOZI4"); // "帽子";
        }
        else if (category == (int)GoodsCategory.ZhuangBei_YiFu)
        {
            return Localization.Get("STR_YIFU88");//"衣服";
        }
        else if (category == (int)GoodsCategory.ZhuangBei_LianTiFu)
        {
            return Localization.Get("STR_LIANTIFU90");//"练体服";
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the first entry whose `Using` equals `isusing` exactly and whose config category
    /// matches; it returns null for a null list or no match. Entries without config are skipped.
    /// </summary>
    public static GoodsData GetGoodsDataByCatetoriy(List<GoodsData> goodsDataList, int categoriy, int isusing = 0)
    {
        if (goodsDataList == null)
            return null;

        for (int i = 0; i < goodsDataList.Count; i++)
        {
            if (isusing != goodsDataList[i].Using)
            {
                continue;
            }

            GoodVO itemVO = ConfigVO<GoodVO>.Instance.GetData(goodsDataList[i].GoodsID);
            if (itemVO == null)
                continue;
            int category = itemVO.Categoriy;
            if (category != categoriy)
                continue;

            return goodsDataList[i];
        }
        return null;
    }

    public static List<GoodsData> GetGoodsDataByCatetoriys(List<GoodsData> goodsDataList, int[] categoriy, int isusing = 0)
    {
        // Collects every entry whose `Using` equals `isusing` and whose category appears in the
        // array. A null input list gives null, but no matches gives an empty list, so callers must
        // handle both.
        List<GoodsData> gdList = new List<GoodsData>();
        if (goodsDataList == null)
            return null;

        for (int i = 0; i < goodsDataList.Count; i++)
        {
            if (isusing != goodsDataList[i].Using)
            {
                continue;
            }

            GoodVO itemVO = ConfigVO<GoodVO>.Instance.GetData(goodsDataList[i].GoodsID);
            if (itemVO == null)
                continue;
            int category = itemVO.Categoriy;
            bool isin = false;
            // `isin` ends true as soon as one array element equals the category; a non-matching
            // element only resets it before the next comparison.
            for (int j = 0; j < categoriy.Length; j++)
            {
                if (category != categoriy[j])
                    isin = false;
                else
                {
                    isin = true;
                    break;
                }
            }

            if (isin)
                gdList.Add(goodsDataList[i]);
        }
        return gdList;
    }

    /// <summary>
    /// Returns 0 when the config is missing; `UsingGoodsByID` treats any value above 0 as usable.
    /// </summary>
    public static int GetGoodsUsingModeByGoodsID(int goodsID)
    {
        int result = 0;
        GoodVO goodsVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        if (goodsVO == null)
            return result;
        return goodsVO.UsingMode;
    }

    /// <summary>
    /// 根据物品的ID获取该物品是否可以直接使用
    /// </summary>
    /// <param name="goodsID"></param>
    /// <returns></returns>
    public static bool CanDirectUseGoods(int goodsID, bool errHint = true)
    {
        // Equipment categories and goods with a UI type above 0 count as usable without checking
        // `UsingMode`. Other goods need a `UsingMode` above 0; otherwise, when `errHint` is set,
        // an error box names the goods.
        GoodVO goodsVO = ConfigVO<GoodVO>.Instance.GetData(goodsID);
        if (goodsVO == null)
            return false;
        int category = goodsVO.Categoriy;
        if (category >= (int)GoodsCategory.ZhuangBei_Head && category < 33)
        {
            return true;
        }
        int uiType = goodsVO.GlUI;
        if (uiType > 0)
        {
            return true;
        }
        string name = goodsVO.Title;
        int usingMode = goodsVO.UsingMode;
        if (usingMode <= 0)
        {
            if (errHint)
            {
                GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, string.Format(Localization.Get("STR_BUNENGBEIZHIJIESHI2113"), name));
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 配装文档内类型判断
    /// </summary>
    /// <param name="toType"></param>
    /// <param name="toTypeProperty"></param>
    /// <param name="errHint"></param>
    /// <returns></returns>
    public static bool CanUseGoodsByExtraTypeProperty(string toType, string toTypeProperty, bool errHint = true)
    {
        // A type of "-1" or an empty type means no requirement.
        if ("-1" == toType || toType.Length <= 0)
            return true;
        // Types and values are comma lists paired by position, so the i-th type is checked against
        // the i-th value. Lists of different lengths are treated as having no requirement at all.
        string[] types = toType.Split(',');
        string[] typeProperty = toTypeProperty.Split(',');
        if (types.Length != typeProperty.Length)
            return true;
        for (int i = 0; i < types.Length; i++)
        {
            string type = types[i];
            string value = typeProperty[i];
            // The first unmet pair stops the check. With `errHint` set it shows one error whose
            // text comes from `GetEquipLimitString` for that pair.
            if (!IsRoleReachLimit(type, value))
            {
                if (errHint)
                {
                    GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, string.Format(Localization.Get("STR_XUYAOCAINENGSHIYONG2114"), GetEquipLimitString(type, value)));
                }
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 角色是否达到限制
    /// </summary>
    /// <param name="type"></param>
    /// <param name="gateValue"></param>
    /// <returns></returns>
    public static bool IsRoleReachLimit(string type, string gateValue)
    {
        // A VIP requirement only checks VIP status; the gate value is not read.
        if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.VIP))
        {
            return VipManager.IsVip();
        }
        int gValue = Global.SafeConvertToInt32(gateValue);
        // The role value starts one above the gate, so a type matching none of the branches below
        // always passes.
        int roleValue = gValue + 1;
        if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.JinMai))
        {
            roleValue = Global.GetRoleCommonUseParamsValue((int)RoleCommonUseIndexs.JingMai);
        }
        else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.MaxAttack))
        {
            roleValue = Global.GetMaxAttackV();
        }
        else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.MaxDSAttack))
        {
            roleValue = Global.GetMaxDSAttackV();
        }
        else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.MaxMAttack))
        {
            roleValue = Global.GetMaxMAttackV();
        }
        else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.UseYuanBao))
        {
            roleValue = Global.Data.roleData.UserMoney;
        }
        else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.AddIntoBH))
        {
            roleValue = Global.Data.roleData.Faction;
        }
        else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.WuXue))
        {
            roleValue = Global.GetRoleCommonUseParamsValue((int)RoleCommonUseIndexs.WuXue);
        }
        else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.ChengJiu))
        {
            roleValue = Global.GetRoleCommonUseParamsValue((int)RoleCommonUseIndexs.ChengJiu);
        }
        else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.ZhanHunLevel))
        {
            roleValue = Global.GetRoleCommonUseParamsValue((int)RoleCommonUseIndexs.ZhanHunLevel);
        }
        else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.RongYuLevel))
        {
            roleValue = Global.GetRoleCommonUseParamsValue((int)RoleCommonUseIndexs.RongYuLevel);
        }
        else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.TaskLevel))
        {
            roleValue = Global.Data.roleData.CompletedMainTaskID;
        }
        // A negative role value is treated as meeting the requirement. Otherwise the role must
        // reach the gate. Example: gate 5 with role value 3 fails, 5 passes; an unknown type with
        // gate 5 gets 6 and passes.
        if (roleValue < 0)
            return true;
        return roleValue >= gValue;
    }

    /// <summary>
    /// 根据字符类型获取描述字符
    /// </summary>
    /// <param name="type"></param>
    /// <param name="gateValue"></param>
    /// <returns></returns>
    public static string GetEquipLimitString(string type, string gateValue)
    {
        // Builds the text for one requirement, with the same type matching as `IsRoleReachLimit`:
        // VIP has fixed text, and the others format the gate value or a name looked up from it.
        if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.VIP))
        {
            return Localization.Get("STR_GUIZUTEQUAN246");//贵族VIP特权
        }
        int value = Global.SafeConvertToInt32(gateValue);
        string limitString = string.Empty;
        if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.JinMai))
        {
            limitString = StringUtil.substitute(Global.GetLang("{0}"), Global.GetJingMaiNameNew(value));
        }else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.MaxAttack))
        {
            limitString = StringUtil.substitute(Localization.Get("STR_ZUIDAWULIGONGJI2115"), value);
        }else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.MaxDSAttack))
        {
            limitString = StringUtil.substitute(Localization.Get("STR_ZUIDADAOSHUGONGJI2116"), value);
        }else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.MaxMAttack))
        {
            limitString = StringUtil.substitute(Localization.Get("STR_ZUIDAMOFAGONGJI2117"), value);
        }else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.UseYuanBao))
        {
            limitString = StringUtil.substitute(Localization.Get("STR_XIAOHAOZUANSHI2118"), value);
        }else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.AddIntoBH))
        {
            // The guild requirement text takes no value; the gate number is not shown.
            limitString = StringUtil.substitute(Localization.Get("STR_JIARUZHANMENGHOU2119"));//"加入战盟后可使用";
        }else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.WuXue))
        {
            limitString = StringUtil.substitute(Global.GetLang("{0}"), Global.GetWuXueName(value));
        }else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.ChengJiu))
        {
            limitString = StringUtil.substitute(Global.GetLang("{0}"), Global.GetChengJiuName(value));
        }else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.ZhanHunLevel))
        {
            limitString = StringUtil.substitute(Localization.Get("STR_JIZHANHUN2120"), value);
        }else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.RongYuLevel))
        {
            limitString = StringUtil.substitute(Localization.Get("STR_JIRONGYAO2121"), value);
        } else if (StringUtil.isEqualIgnoreCase(type, EquipRequirementTypes.TaskLevel))
        {
            // For the task type the value is a task ID, and the text shows that task's title. An
            // ID missing from the task config leaves the text empty, as does any type not matched
            // above.
            DictionaryView<int, TaskVO> allDatas = ConfigVO<TaskVO>.Instance.GetData();
            if (allDatas.ContainsKey(value))
            {
                limitString = StringUtil.substitute(Localization.Get("STR_RENWUWANCHENG2122"), allDatas[value].Title);
            }
        }
        return limitString;
    }
    
}
