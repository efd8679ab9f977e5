/*
 * Static helpers on GoodsManager that classify items by category, check and count gem slots on
 * equipment, keep a per-role set of seen ids persisted in PlayerPrefs, total gem point values over
 * worn gear, and parse delimited goods strings into GoodsData. Gem slot lists are '|'-separated
 * strings in which a value at or below GEM_SPECIAL is a slot type and a larger value is the
 * database id of an inserted gem, looked up in a UsingGemGoodsList. The fashion list builders read
 * Global.Data.roleData.GoodsDataList and keep only items whose Using is at most GENERAL, while the
 * point totals look only at items whose Using is above GENERAL. The id-set helpers share the
 * static expList, which is loaded from PlayerPrefs on demand when empty and rewritten in full
 * after each change. Point totals flow from the role-level methods through
 * GetRoleEquipBaoShiStoneTotalPoint down to GetBaoShiStonePoint.
 */
using UnityEngine;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;

public partial class GoodsManager
{
    /// <summary>
    /// Counts the '|' entries of gemList that match gemType, handling two kinds of entry. A
    /// slot-type value matches when it equals gemType. A gem database id matches when that gem is
    /// found in the player's UsingGemGoodsList and its BaoShiVO.GemToGroove equals gemType.
    /// Example: for "T|D|", where T equals gemType and D is the id of a worn gem whose GemToGroove
    /// is T, the result is 2, and the trailing empty entry is skipped.
    /// </summary>
    public static int GetGemCountByType(string gemList, int gemType)
    {
        int ret = 0;
        // Only slot types up to GEM_SPECIAL can ever match, so a larger gemType, or an empty list,
        // returns 0 without parsing.
        if (string.IsNullOrEmpty(gemList) || gemType > (int)E_Gemstone_Type.GEM_SPECIAL)
        {
            return ret;
        }

        string[] gemArr = gemList.Split('|');
        if (gemArr != null && gemArr.Length > 0)
        {
            for (int i = 0; i < gemArr.Length; ++i)
            {
                string gemId = gemArr[i];
                if (string.IsNullOrEmpty(gemId))
                {
                    continue;
                }

                // A value above GEM_SPECIAL is taken as the database id of an inserted gem rather
                // than a slot type.
                if (Global.SafeConvertToInt64(gemId) > (int)E_Gemstone_Type.GEM_SPECIAL)
                {
                    //实际宝石
                    Server.Data.GoodsData goodsData = null;
                    // Linear search of the player's worn gems by database Id. An id that is not
                    // found there adds nothing to the count.
                    for (int j = 0; j < Global.Data.roleData.UsingGemGoodsList.Count; ++j)
                    {
                        if (Global.Data.roleData.UsingGemGoodsList[j].Id ==
                            Global.SafeConvertToInt64(gemId))
                        {
                            goodsData = Global.Data.roleData.UsingGemGoodsList[j];
                            break;
                        }
                    }
                    if (null != goodsData)
                    {
                        BaoShiVO baoshiVO = ConfigVO<BaoShiVO>.Instance.GetData(goodsData.GoodsID);
                        // The gem counts only when its configured groove type is the requested
                        // type.
                        if (baoshiVO.GemToGroove == gemType)
                        {
                            ++ret;
                        }
                    }
                }
                else
                {
                    // A value in the slot-type range is compared directly with gemType.
                    if (Global.SafeConvertToInt64(gemId) == (int)gemType)
                    {
                        //这个就是固定颗宝石的配置
                        ++ret;
                    }
                }      
            }
        }
        return ret;
    }

    //获取有效的魂器装备命令符
    public static string GetRealHunQiCmd(string Cmdmsg)
    {
        // Expects "prefix:id,id,..." and drops each id whose goods record is not found or whose
        // Using is 1. Example: "X:11,22,33" with 22 not found becomes "X:11,33". Input that is
        // null, empty, or has other than exactly one ':' comes back unchanged.
        string retStr = Cmdmsg;
        if (!string.IsNullOrEmpty(Cmdmsg))
        {
            // Exactly two parts are required; no colon, or more than one, skips all filtering.
            string[] fullStr = Cmdmsg.Split(':');
            if (fullStr != null && fullStr.Length == 2)
            {
                // The ids to check are taken once, before any removal, so the loop walks the
                // original list while fullStr[1] shrinks.
                string[] gemArr = fullStr[1].Split(',');
                if (null != gemArr && gemArr.Length > 0)
                {
                    for (int i = 0; i < gemArr.Length; ++i)
                    {
                        if (string.IsNullOrEmpty(gemArr[i]))
                        {
                            continue;
                        }

                        // long.Parse throws a FormatException for a non-numeric entry, so the id
                        // part must hold only numbers and empty entries.
                        Server.Data.GoodsData goodsData = GetGoodsDataByDbID(long.Parse(gemArr[i]));
                        if (null == goodsData || goodsData.Using == 1)
                        {
                            //在任何地方没有找到这个魂器
                            string wrapped = ("," + fullStr[1] + ",").Replace("," + gemArr[i] + ",", ",");
                            // Strips the padding commas again. When the last id is removed, ",22,"
                            // becomes ",", which is shorter than 2, so the list becomes empty and
                            // the result is "X:".
                            fullStr[1] = wrapped.Length < 2 ? string.Empty : wrapped.Substring(1, wrapped.Length - 2);
                        }
                    }
                }
                retStr = fullStr[0] + ":" + fullStr[1];
            }
        }
        return retStr;
    }

    //如果物品属性有包含加血的属性 
    public static bool GetGoodIsAddLife(int goodId)
    {
        // True only when goodId appears in the comma-separated system parameter
        // AllAddLifeVGoodsIDs. A missing parameter logs an error and returns false.
        string AllAddLifeVGoodsIDs = Global.StringTrim(ConfigSystemParam.GetSystemParamByName("AllAddLifeVGoodsIDs", true));
        if (AllAddLifeVGoodsIDs == null)
        {
            Debug.LogError("ConfigSystemParam   没有找到参数 AllAddLifeVGoodsIDs的字段 ");
            return false;
        }

        string [] goodsIds = AllAddLifeVGoodsIDs.Split(',');
        if (goodsIds ==null || goodsIds.Length <=0)
        {
            Debug.LogError("ConfigSystemParam-> AllAddLifeVGoodsIDs的字段格式不对或没有内容");
            return false;
        }
        // int.Parse throws on any empty or non-numeric entry, so a trailing comma or stray space
        // in the parameter causes an exception rather than a false result.
        for (int i = 0; i < goodsIds.Length; i++)
        {
            if (int.Parse(goodsIds[i]) == goodId)
            {
                return true;
            }
        }

        return false;
    }
    //如果物品属性有包含加蓝的属性 
    public static bool GetGoodIsAddMagic(int goodId)
    {
        // Same lookup as GetGoodIsAddLife, but against the AllAddMagicVGoodsIDs parameter, with
        // the same parsing rules and the same exception on malformed entries.
        string AllAddMagicVGoodsIDs = Global.StringTrim(ConfigSystemParam.GetSystemParamByName("AllAddMagicVGoodsIDs", true));
        if (AllAddMagicVGoodsIDs == null)
        {
            Debug.LogError("ConfigSystemParam   没有找到参数 AllAddMagicVGoodsIDs的字段 ");
            return false;
        }

        string [] goodsIds = AllAddMagicVGoodsIDs.Split(',');
        if (goodsIds ==null || goodsIds.Length <=0)
        {
            Debug.LogError("ConfigSystemParam-> AllAddMagicVGoodsIDs的字段格式不对或没有内容");
            return false;
        }
        for (int i = 0; i < goodsIds.Length; i++)
        {
            if (int.Parse(goodsIds[i]) == goodId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否是闪瘦的物品
    /// </summary>
    public static bool IsShuanShou(int categoriy, int ActionType)
    {
        // Classifies by item category. WEAPON_RIGHT_E, INSIGNIA and COMPOSITE give true, and
        // FASHION_AC gives true unless ActionType is E_Show. Every other category, including ones
        // not listed, gives false.
        switch ((ItemCategories)categoriy)
        {
            case ItemCategories.HEADEQUIP:
            case ItemCategories.RINGEQUIP:
            case ItemCategories.BACK_EQUIP:
            case ItemCategories.SHOES_EQUIP:
            case ItemCategories.FASTEQUIP:
            case ItemCategories.PANTS_EQUIP:
            case ItemCategories.SHOULD_EQUIP:
            case ItemCategories.WEAPON_LEFT_E:
                return false;
            case ItemCategories.WEAPON_RIGHT_E:
            case ItemCategories.INSIGNIA:
            case ItemCategories.COMPOSITE:
                return true; //闪瘦
            case ItemCategories.RIDE_EQUIP:
                return false;
            // FASHION_AC is the only case that depends on ActionType. For example, E_Show returns
            // false and any other action value returns true.
            case ItemCategories.FASHION_AC:
                if (ActionType == (int)E_FashionActionType.E_Show)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            default:
                return false;
        }
    }
    /// <summary>
    /// 判断宝石能否传承到要穿上的装备
    /// </summary>
    /// <param name="unloadData">拆卸宝石道具，装备道具都不会为空</param>
    /// <param name="loadData"></param>
    /// <returns></returns>
    public static bool CanGemChuanCheng(Server.Data.GoodsData unloadData, Server.Data.GoodsData loadData, int addGrid=0)
    {
        // True when unloadData carries no gems, or when every gem can be placed in its own empty
        // slot on loadData whose type equals the gem's GemToGroove and the gem's InsertLv does not
        // exceed loadData's SuitID. In that case the final answer comes from CanAddGoodsList on
        // the same gem list, with addGrid passed through. A null item or missing GoodVO for
        // loadData gives false.
        if (null == unloadData || null == loadData)
        {
            return false;
        }

        GoodVO loadVo = ConfigVO<GoodVO>.Instance.GetData(loadData.GoodsID);
        if (null == loadVo)
        {
            return false;
        }
        int loadEquipTier = loadVo.SuitID;//装备阶数
        List<Server.Data.GoodsData> unloadGemeList = HasGem(unloadData);
        // Slot types of the empty slots on the target, taken from its first six Jewellist entries.
        List<int> loadEquipGemePosList = GetEmptyGemCaoWei(loadData);//所有孔都是空的才在这 有空且镶嵌的才不在这
        if (null == unloadGemeList || unloadGemeList.Count <= 0)
        {
            return true;
        }
        else if (null == loadEquipGemePosList || loadEquipGemePosList.Count <= 0 || loadEquipGemePosList.Count < unloadGemeList.Count)
        {
            return false;
        }
        else
        {
            //当前要镶嵌装备的所有空格的位置--该镶嵌数量的宝石
            for (int i = 0; i < unloadGemeList.Count; i++)
            {
                GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(unloadGemeList[i].GoodsID);
                if (null == goodVo)
                {
                    // Gems without a GoodVO or BaoShiVO are skipped. They need no slot and face no
                    // level check, although they stay in the list passed to CanAddGoodsList.
                    continue;
                }
                BaoShiVO baoShiVo = ConfigVO<BaoShiVO>.Instance.GetData(unloadGemeList[i].GoodsID);
                if (null == baoShiVo)
                {
                    continue;
                }
                // Compares the gem's InsertLv with the target's SuitID. A gem requiring a higher
                // value than the equipment has makes the whole transfer fail.
                if (baoShiVo.InsertLv > loadEquipTier)
                {
                    return false; //宝石镶嵌等级高于装备阶数
                }
                // Each matched slot is removed so that two gems of one type need two slots of that
                // type. Example: empty slots [1,1,2] accept gems of types 1 and 2, leaving [1],
                // but gems of types 2 and 2 fail on the second gem.
                int gemePos = loadEquipGemePosList.FindIndex(x =>x==baoShiVo.GemToGroove);
                if (gemePos >= 0)
                {
                    loadEquipGemePosList.RemoveAt(gemePos);
                }
                else
                {
                    return false; //条件类型要一致,剩下的宝石格都不一样的情况下，已经要替换的宝石的条件类型不符
                }
            }

        }
        // Reached only after every gem found a slot; the final answer is whatever CanAddGoodsList
        // returns for the gem list.
        return CanAddGoodsList(unloadGemeList,false,addGrid);
    }
    /// <summary>
    /// 获取装备上空宝石格的类型列表
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private static List<int> GetEmptyGemCaoWei(Server.Data.GoodsData data)
    {
        // Returns the slot-type values among the first six '|' entries of data.Jewellist, so slots
        // holding a gem id above GEM_SPECIAL are left out. Example: "1|D|2", with D a gem id,
        // gives [1,2]. A null item or empty Jewellist gives an empty list, not null.
        List<int> gemekongList = new List<int>();
        if (null == data || string.IsNullOrEmpty(data.Jewellist))
        {
            return gemekongList;
        }
        string[] arry = data.Jewellist.Split('|');
        // At most six entries are read, and entries beyond the sixth are ignored. The Length check
        // stops shorter lists from being indexed past their end.
        for (int j = 1; j <= 6; ++j)
        {
            if (arry.Length >= j)
            {
                long gemId = Global.SafeConvertToInt64(arry[j - 1]);
                if (gemId <= (int)E_Gemstone_Type.GEM_SPECIAL)
                {
                    gemekongList.Add((int)gemId);
                }
            }
        }
        return gemekongList;
    }

    /// <summary>
    /// Returns the first '|' entry of the BaoZhuChengHao system parameter as an int, or 0 when the
    /// parameter is missing or empty.
    /// </summary>
    public static int GetBaoZhuChengHaoItemId()
    {
        string param = ConfigSystemParam.GetSystemParamByName("BaoZhuChengHao", true);
        if (!string.IsNullOrEmpty(param))
        {
            string[] items = param.Split('|');
            if (null != items && items.Length > 0)
            {
                return Global.SafeConvertToInt32(items[0]);
            }
        }
        return 0;
    }

    /// <summary>
    /// 物品是否是限时商品
    /// </summary>
    /// <param name="goodId"></param>
    /// <returns></returns>
    public static bool GetGoodIsLimitedTimeGood(int goodId)
    {
        // The BaoZhuChengHao item counts as limited-time even when it is absent from the
        // XianShiGood list.
        if (GoodsManager.GetBaoZhuChengHaoItemId() == goodId)
        {
            return true;
        }
        // Otherwise goodId must appear among the '|'-separated entries of XianShiGood. Entries are
        // read with SafeConvertToInt32 rather than int.Parse.
        string param = ConfigSystemParam.GetSystemParamByName("XianShiGood", true);
        if (!string.IsNullOrEmpty(param))
        {
            string[] items = param.Split('|');
            if (null != items && items.Length > 0)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    int tmp = Global.SafeConvertToInt32(items[i]);
                    if (goodId == tmp)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Adds each id stored for the current role to expList, skipping ids already present. The
    /// stored value is '|'-joined, as written by SaveExpList, and long.Parse throws on an entry
    /// that is not a number.
    /// </summary>
    public static void LoadExpRed()
    {
        // The key includes RoleID, so each role on the device keeps its own set. SaveExpList
        // builds the same key, and both must stay in step.
        string path = Global.Data.roleData.RoleID + "EXP";
        string value = PlayerPrefs.GetString(path);
        if (string.IsNullOrEmpty(value))
        {
            return;
        }
        string[] segs = value.Split('|');
        if (null != segs && segs.Length > 0)
        {
            for (int i = 0; i < segs.Length; i++)
            {
                long expId = long.Parse(segs[i]);
                if (!expList.Contains(expId))
                {
                    expList.Add(expId);
                }
            }
        }
    }


    /// <summary>
    /// Removes expId and writes the remaining set back, but only if the id was present.
    /// </summary>
    public static void RemoveExp(long expId)
    {
        // An empty in-memory list is taken as not yet loaded, so stored ids are read first.
        // Without this, a removal before any load would find nothing to remove.
        if (expList.Count <= 0)
        {
            LoadExpRed();
        }
        if (expList.Contains(expId))
        {
            expList.Remove(expId);
            SaveExpList();
        }
    }


    /// <summary>
    /// Returns true only when expId was new, and then persists the whole list. Unlike RemoveExp and
    /// IsShowRedPoint it does not load first, so if expList is still empty the save writes just the
    /// new id over the role's stored value. Callers should let one of the loading methods run
    /// first.
    /// </summary>
    public static bool AddExp(long expId)
    {

        if (!expList.Contains(expId))
        {
            expList.Add(expId);
            SaveExpList();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears only the in-memory list and leaves the stored value untouched. The next
    /// IsShowRedPoint or RemoveExp reloads it, for example under a different RoleID.
    /// </summary>
    public static void ClearExp()
    {
        expList.Clear();
    }

    /// <summary>
    /// True while id is not yet in the set. Example: with stored "5|9", id 7 gives true and id 9
    /// gives false.
    /// </summary>
    public static bool IsShowRedPoint(long id)
    {
        if (expList.Count <= 0)
        {
            LoadExpRed();
        }

        return !expList.Contains(id);
    }


    /// <summary>
    /// Serialises expList as '|'-joined ids under the role key. For example, [5,9] is written as
    /// "5|9" and an empty list as an empty string, which LoadExpRed treats as nothing stored.
    /// </summary>
    private static void SaveExpList()
    {
        if (null != expList)
        {

            string path = Global.Data.roleData.RoleID + "EXP";
            string value = string.Empty;
            for (int i = 0; i < expList.Count; i++)
            {

                value = value + expList[i];
                if (i != expList.Count - 1)
                {
                    value = value + "|";
                }
            }
            PlayerPrefs.SetString(path, value);
        }
    }


    /// <summary>
    /// 是否是为自己职业的时装武器
    /// </summary>
    /// <param name="goodVO"></param>
    /// <returns></returns>
    public static bool IsFashionWeapon4Me(GoodVO goodVO)
    {
        // Casts the config category and applies the occupation rule below. A null goodVO throws a
        // NullReferenceException.
        return IsFashionWeapon4Me((ItemCategories)goodVO.Categoriy);
    }

    /// <summary>
    /// 这个物品是否是时装武器装备
    /// </summary>
    /// <param name="Categories"></param>
    /// <returns></returns>
    public static bool IsFashionWeapon(ItemCategories categories)
    {
        // Uses two contiguous ranges of the ItemCategories enum, FASHION_ZHUSHOU to
        // FASHION_SHUANGSHOU_LIEREN and FASHION_ZHUSHOU_ZHANFASHI to FASHION_SHUANGSHOU_MOJIANSHI.
        // Reordering or inserting enum members changes the result.
        return ((int)categories >= (int)ItemCategories.FASHION_ZHUSHOU &&
            (int)categories <= (int)ItemCategories.FASHION_SHUANGSHOU_LIEREN) ||
            ((int)categories >= (int)ItemCategories.FASHION_ZHUSHOU_ZHANFASHI &&
            (int)categories <= (int)ItemCategories.FASHION_SHUANGSHOU_MOJIANSHI);
    }

    public static bool IsFashionWeaponZhuShou(int category)
    {
        // Exact match against the five ZHUSHOU fashion categories, one per occupation set, so it
        // does not rely on enum ordering.
        return category == (int)ItemCategories.FASHION_ZHUSHOU ||
            category == (int)ItemCategories.FASHION_ZHUSHOU_LIEREN ||
            category == (int)ItemCategories.FASHION_ZHUSHOU_YUSHI ||
            category == (int)ItemCategories.FASHION_ZHUSHOU_ZHANFASHI ||
            category == (int)ItemCategories.FASHION_ZHUSHOU_MOJIANSHI;
    }

    public static bool IsFashionWeaponFuShou(int category)
    {
        // Exact match against the five FUSHOU fashion categories.
        return category == (int)ItemCategories.FASHION_FUSHOU ||
           category == (int)ItemCategories.FASHION_FUSHOU_LIEREN ||
           category == (int)ItemCategories.FASHION_FUSHOU_YUSHI ||
           category == (int)ItemCategories.FASHION_FUSHOU_ZHANFASHI ||
           category == (int)ItemCategories.FASHION_FUSHOU_MOJIANSHI;
    }

    public static bool IsFashionWeaponShuangShou(int category)
    {
        // Exact match against the five SHUANGSHOU fashion categories.
        return category == (int)ItemCategories.FASHION_SHUANGSHOU ||
          category == (int)ItemCategories.FASHION_SHUANGSHOU_LIEREN ||
          category == (int)ItemCategories.FASHION_SHUANGSHOU_YUSHI ||
          category == (int)ItemCategories.FASHION_SHUANGSHOU_ZHANFASHI ||
          category == (int)ItemCategories.FASHION_SHUANGSHOU_MOJIANSHI;
    }

    /// <summary>
    /// 是否是为自己职业的时装武器
    /// </summary>
    /// <param name="Categories"></param>
    /// <returns></returns>
    public static bool IsFashionWeapon4Me(ItemCategories categories)
    {
        // Picks the range for the current role's occupation, from that occupation's ZHUSHOU value
        // to its SHUANGSHOU value. Any occupation not listed here gives false. Each range assumes
        // the occupation's ZHUSHOU, FUSHOU and SHUANGSHOU members sit together in the enum.
        Occupation occupation = (Occupation)Global.Data.roleData.Occupation;
        if (occupation == Occupation.Warrior)
        {
            return (int)categories >= (int)ItemCategories.FASHION_ZHUSHOU &&
                  (int)categories <= (int)ItemCategories.FASHION_SHUANGSHOU;
        }
        else if (occupation == Occupation.Magician)
        {
            return (int)categories >= (int)ItemCategories.FASHION_ZHUSHOU_YUSHI &&
                  (int)categories <= (int)ItemCategories.FASHION_SHUANGSHOU_YUSHI;
        }
        else if (occupation == Occupation.Archer)
        {
            return (int)categories >= (int)ItemCategories.FASHION_ZHUSHOU_LIEREN &&
                (int)categories <= (int)ItemCategories.FASHION_SHUANGSHOU_LIEREN;
        }
        else if (occupation == Occupation.Wizzard)
        {
            return (int)categories >= (int)ItemCategories.FASHION_ZHUSHOU_ZHANFASHI &&
              (int)categories <= (int)ItemCategories.FASHION_SHUANGSHOU_ZHANFASHI;
        }
        else if (occupation == Occupation.SpellSword)  //魔剑士
        {
            return (int)categories >= (int)ItemCategories.FASHION_ZHUSHOU_MOJIANSHI &&
               (int)categories <= (int)ItemCategories.FASHION_SHUANGSHOU_MOJIANSHI;
        }
        return false;
    }


    /// <summary>
    /// 这个物品是否是时装衣服装备
    /// </summary>
    /// <param name="Categories"></param>
    /// <returns></returns>
    public static bool IsFashionCloth(ItemCategories categories)
    {
        // Range check from FASHION_SHANGYI to FASHION_CLOASK, inclusive on both ends, by enum
        // value.
        return (int)categories >= (int)ItemCategories.FASHION_SHANGYI &&
            (int)categories <= (int)ItemCategories.FASHION_CLOASK;
    }
    /// <summary>
    /// 这个物品是否是时装衣服装备
    /// </summary>
    /// <param name="Categories"></param>
    /// <returns></returns>
    public static bool IsFashionCloth(GoodVO goodVO)
    {
        // Same range as the ItemCategories overload. A null goodVO throws a
        // NullReferenceException.
        ItemCategories categories = (ItemCategories)goodVO.Categoriy;
        return (int)categories >= (int)ItemCategories.FASHION_SHANGYI &&
            (int)categories <= (int)ItemCategories.FASHION_CLOASK;
    }

    /// <summary>
    /// 这个物品是否是时装武器装备
    /// </summary>
    /// <param name="Categories"></param>
    /// <returns></returns>
    public static bool IsFashionWeapon(GoodVO goodVO)
    {
        // Delegates to the two-range test in IsFashionWeapon(ItemCategories). goodVO must not be
        // null.
        ItemCategories categories = (ItemCategories)goodVO.Categoriy;
        return IsFashionWeapon(categories);
    }

    public static bool IsFashionHunQi(GoodVO goodVO)
    {
        ItemCategories categories = (ItemCategories)goodVO.Categoriy;

        // Exact category match, unlike the range-based fashion checks.
        return categories == ItemCategories.Fashion_HunQi;
    }

    public static bool IsFashionWing(GoodVO goodVO)
    {
        ItemCategories categories = (ItemCategories)goodVO.Categoriy;
        return categories == ItemCategories.Fashion_Wing;
    }

    /// <summary>
    /// 是否是时装装备
    /// </summary>
    /// <param name="gd"></param>
    /// <returns></returns>
    public static bool IsFashion(Server.Data.GoodsData gd)
    {
        // Resolves the item's config through IsFashion(int). A null gd throws a
        // NullReferenceException, while a missing config gives false.
        return IsFashion(gd.GoodsID);
    }

    public static bool IsFashionZuoQi(Server.Data.GoodsData gd)
    {
        if (null != gd)
        {
            GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (null != goodVO)
            {
                // Null-safe: a null item or missing config returns false.
                return goodVO.Categoriy == (int)ItemCategories.FASHION_ZUOQI;
            }
        }
        return false;
    }
    public static bool IsFashionZuoQi(GoodVO goodVO)
    {
        if (null != goodVO)
        {
            return goodVO.Categoriy == (int)ItemCategories.FASHION_ZUOQI;
        }
        return false;
    }
    /// <summary>
    /// A goodID with no GoodVO config returns false instead of throwing.
    /// </summary>
    public static bool IsFashion(int goodID)
    {
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodID);
        if (null == goodVO)
        {
            return false;
        }
        return IsFashion(goodVO);
    }

    /// <summary>
    /// 是否是时装装备
    /// </summary>
    /// <param name="goodVO"></param>
    /// <returns></returns>
    public static bool IsFashion(GoodVO goodVO)
    {
        ItemCategories categories = (ItemCategories)goodVO.Categoriy;
        return IsFashion(categories);
    }

    public static bool IsFashion(ItemCategories categories)
    {
        // FASHION_SHANGYI to Fashion_HunQi covers the cloth categories and everything up to
        // Fashion_HunQi by enum value. The second range adds the later fashion weapon categories,
        // so the result depends on the enum's member order.
        return ((int)categories >= (int)ItemCategories.FASHION_SHANGYI &&
            (int)categories <= (int)ItemCategories.Fashion_HunQi) ||
            ((int)categories >= (int)ItemCategories.FASHION_ZHUSHOU_ZHANFASHI &&
            (int)categories <= (int)ItemCategories.FASHION_SHUANGSHOU_MOJIANSHI);
    }


    /// <summary>
    /// 获取时装衣服列表
    /// </summary>
    /// <returns></returns>
    public static List<Server.Data.GoodsData> GetFashionClothList(FashionClothType clothType = FashionClothType.None, bool isForMe=false)
    {
        // Returns unworn fashion cloth from the player's bag. isForMe keeps only items for the
        // role's occupation or for all occupations, and clothType further filters by outfit type.
        // A null goods list gives an empty list.
        List<Server.Data.GoodsData> list = new List<Server.Data.GoodsData>();
        if (null == Global.Data.roleData.GoodsDataList)
        {
            return list;
        }
        for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
        {
            Server.Data.GoodsData gd = Global.Data.roleData.GoodsDataList[i];
            // Items with Using above GENERAL are in use, so only items not in use are offered.
            if (gd.Using > (int)E_GoodsUseType.GENERAL)
            {
                continue;
            }

            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (isForMe)
            {
                // Keeps items whose _ToOccupation is the role's occupation or Occupation.All.
                if (vo._ToOccupation != Global.Data.roleData.Occupation 
                    &&vo._ToOccupation != (int)Occupation.All)
                {
                    continue;
                }
            }
            if (IsFashionCloth(vo))
            {
                if (clothType != FashionClothType.None)
                {
                    OutFitVO outFitVO = OutFitVO.GetOutFitVOByGoodID(gd.GoodsID);
                    // An item with no OutFitVO record is kept even when a clothType filter is set.
                    // Only a record with a different Type excludes the item.
                    if (null != outFitVO && outFitVO.Type != clothType)
                    {
                        continue;
                    }
                }
                list.Add(gd);
            }
        }
        return list;
    }

    /// <summary>
    /// True when some in-use fashion item maps, through its OutFitVO, to fashionID. The scan stops
    /// at the first match.
    /// </summary>
    public static bool IsFashionUse(int fashionID)
    {
        if (null != Global.Data.roleData.GoodsDataList)
        {
            for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
            {
                Server.Data.GoodsData gd = Global.Data.roleData.GoodsDataList[i];
                if (gd.Using > (int)E_GoodsUseType.GENERAL &&
                    IsFashion(gd))
                {
                    OutFitVO outFitVO = OutFitVO.GetOutFitVOByGoodID(gd.GoodsID);
                    // A worn item with no outfit record does not match, as in the cloth list.
                    if (null != outFitVO && outFitVO.FashionID == fashionID)
                    {
                        return true;
                    }

                }
            }
        }
        return false;
    }


    /// <summary>
    /// 获取为自己职业的时装武器列表
    /// </summary>
    /// <returns></returns>
    public static List<Server.Data.GoodsData> GetFashionWeaponList4Me(FashionClothType clothType = FashionClothType.None)
    {
        // Same filtering as GetFashionClothList, using the role's occupation weapon range instead
        // of the cloth range and with no isForMe option.
        List<Server.Data.GoodsData> list = new List<Server.Data.GoodsData>();
        if (null == Global.Data.roleData.GoodsDataList)
        {
            return list;
        }
        for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
        {
            Server.Data.GoodsData gd = Global.Data.roleData.GoodsDataList[i];
            if (gd.Using > (int)E_GoodsUseType.GENERAL)
            {
                continue;
            }

            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (IsFashionWeapon4Me(vo))
            {
                if (clothType != FashionClothType.None)
                {
                    OutFitVO outFitVO = OutFitVO.GetOutFitVOByGoodID(gd.GoodsID);
                    // Here too an item with no outfit record is kept even when a type filter is set.
                    if (null != outFitVO && outFitVO.Type != clothType)
                    {
                        continue;
                    }
                }
                list.Add(gd);
            }
        }
        return list;
    }


    /// <summary>
    /// 获取时装翅膀列表
    /// </summary>
    /// <returns></returns>
    public static List<Server.Data.GoodsData> GetFashionWing()
    {
        // Unworn items whose category is exactly Fashion_Wing. A null goods list gives an empty
        // list.
        List<Server.Data.GoodsData> list = new List<Server.Data.GoodsData>();
        if (null == Global.Data.roleData.GoodsDataList)
        {
            return list;
        }
        for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
        {
            Server.Data.GoodsData gd = Global.Data.roleData.GoodsDataList[i];
            if (gd.Using > (int)E_GoodsUseType.GENERAL)
            {
                continue;
            }

            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (vo.Categoriy == (int)ItemCategories.Fashion_Wing)
            {
                list.Add(gd);
            }
        }
        return list;
    }

    /// <summary>
    /// 获取时装魂器列表
    /// </summary>
    /// <returns></returns>
    public static List<Server.Data.GoodsData> GetFashionHunQi()
    {
        // Unworn items whose category is exactly Fashion_HunQi, filtered the same way as
        // GetFashionWing.
        List<Server.Data.GoodsData> list = new List<Server.Data.GoodsData>();
        if (null == Global.Data.roleData.GoodsDataList)
        {
            return list;
        }
        for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
        {
            Server.Data.GoodsData gd = Global.Data.roleData.GoodsDataList[i];
            if (gd.Using > (int)E_GoodsUseType.GENERAL)
            {
                continue;
            }

            GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (vo.Categoriy == (int)ItemCategories.Fashion_HunQi)
            {
                list.Add(gd);
            }
        }
        return list;
    }

    /// <summary>
    /// 是否是限时礼包
    /// </summary>
    /// <param name="gd"></param>
    /// <returns></returns>
    public static bool IsTimeLimitGiftPackage(Server.Data.GoodsData gd)
    {
        // Passes the item's GoodsID to the config-based check. A null gd throws a
        // NullReferenceException.
        return IsTimeLimitGiftPackage(gd.GoodsID);
    }

    /// <summary>
    /// 是否是限时礼包
    /// </summary>
    /// <param name="goodID"></param>
    /// <returns></returns>
    public static bool IsTimeLimitGiftPackage(int goodID)
    {
        // A missing config gives false, so an unknown id never counts as a gift package.
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodID);
        if (null == goodVO)
        {
            return false;
        }
        return IsTimeLimitGiftPackage(goodVO);
    }

    /// <summary>
    /// 是否是限时礼包
    /// </summary>
    /// <param name="goodVO"></param>
    /// <returns></returns>
    public static bool IsTimeLimitGiftPackage(GoodVO goodVO)
    {
        // Exact match on TimeLimitGiftPackage. goodVO must not be null.
        ItemCategories categories = (ItemCategories)goodVO.Categoriy;
        return categories == ItemCategories.TimeLimitGiftPackage;
    }


    /// <summary>
    /// 判断物品是否是鲜花
    /// </summary>
    /// <param name="goodId"></param>
    /// <returns></returns>
    public static bool IsFlower(int goodId)
    {
        // An item counts as a flower exactly when XianHuaVO has a record for its id.
        XianHuaVO data = XianHuaVO.GetXianHuaData(goodId);
        if (null == data)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获取宝石的精魄值
    /// </summary>
    /// <param name="goodId"></param>
    /// <returns></returns>
    public static int GetBaoShiStonePoint(int goodId)
    {
        // Gives 0 for an id without config or outside the BAOSHI_EQUIP category. Only gem items
        // reach the GemStonePointVO lookup.
        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(goodId);
        if (null == goodVO)
        {
            return 0;
        }
        if (goodVO.Categoriy != (int)ItemCategories.BAOSHI_EQUIP)
        {
            return 0;
        }
        return GemStonePointVO.GetPointByGoodId(goodId);
    }

    /// <summary>
    /// 获取装备上镶嵌的宝石总精魄值
    /// </summary>
    /// <returns></returns>
    public static int GetRoleEquipBaoShiStoneTotalPoint(Server.Data.GoodsData usingEquipData, bool isSelfData)
    {
        // Sums the gem points of gems inserted in one piece of equipment. Example: Jewellist
        // "1|D1|D2", where D1 and D2 are found with points 10 and 20, gives 30.
        if (null == usingEquipData || string.IsNullOrEmpty(usingEquipData.Jewellist))
        {
            return 0;
        }
        List<Server.Data.GoodsData> goodsDataList = null;
        if (isSelfData)
        {
            // isSelfData picks the player's worn gems. Otherwise the other role's list is used,
            // and when no other-role data is loaded the result is 0.
            goodsDataList = Global.Data.roleData.UsingGemGoodsList;
        }
        else if (null != AldaRix.GameFramework.Logic.Super.GData && null != AldaRix.GameFramework.Logic.Super.GData.OtherRoleData)
        {
            goodsDataList = AldaRix.GameFramework.Logic.Super.GData.OtherRoleData.UsingGemGoodsList;
        }
        if (null == goodsDataList || goodsDataList.Count <= 0)
        {
            return 0;
        }

        List<Server.Data.GoodsData> gemGoodsDataList = null;
        string[] arry = usingEquipData.Jewellist.Split('|');
        // Only the first six slots are read, as in GetEmptyGemCaoWei. Slot-type values are skipped
        // because they hold no gem.
        for (int j = 1; j <= 6; ++j)
        {
            if (arry.Length >= j)
            {
                long baoshiId = Global.SafeConvertToInt64(arry[j - 1]);
                if (baoshiId > (int)E_Gemstone_Type.GEM_SPECIAL)
                {
                    // Matches by database Id. An inserted id missing from the chosen gem list adds
                    // nothing.
                    Server.Data.GoodsData gem = goodsDataList.Find(x => x.Id == baoshiId);
                    if (null != gem)
                    {
                        if (null == gemGoodsDataList)
                        {
                            gemGoodsDataList = new List<Server.Data.GoodsData>();
                        }
                        gemGoodsDataList.Add(gem);
                    }
                }
            }
        }

        if (null == gemGoodsDataList || gemGoodsDataList.Count == 0)
        {
            return 0;
        }
        int count = 0;
        for (int i = 0; i < gemGoodsDataList.Count; i++)
        {
            // Each gem's points come from GetBaoShiStonePoint, which gives 0 for non-gem or
            // unconfigured ids.
            count += GetBaoShiStonePoint(gemGoodsDataList[i].GoodsID);
        }
        return count;
    }

    /// <summary>
    /// 获取角色身上装备的宝石总精魄值
    /// </summary>
    /// <returns></returns>
    public static int GetRoleBaoShiStonePoint(bool isSelfData)
    {
        // Totals gem points over all in-use equipment of the player or the viewed role. An item is
        // skipped when the role's base attributes fall below its requirements, when its awake
        // level needs a higher GodHeadLevel, or when it is mount equipment and the mount is not in
        // use.
        List<Server.Data.GoodsData> goodsDataList = null;
        Server.Data.RoleData roleData = null;
        if (!isSelfData)
        {
            if (null != AldaRix.GameFramework.Logic.Super.GData && null != AldaRix.GameFramework.Logic.Super.GData.OtherRoleData)
            {
                roleData = AldaRix.GameFramework.Logic.Super.GData.OtherRoleData;
                goodsDataList = AldaRix.GameFramework.Logic.Super.GData.OtherRoleData.GoodsDataList;
            }
        }
        else
        {
            roleData = Global.Data.roleData;
            goodsDataList = Global.Data.roleData.GoodsDataList;
        }

        // roleData is assigned together with goodsDataList in both branches, so it is non-null
        // beyond this check.
        if (null == goodsDataList || goodsDataList.Count <= 0)
        {
            return 0;
        }
        int count = 0;
        for (int i = 0; i < goodsDataList.Count; ++i)
        {

            if (null != goodsDataList[i] && goodsDataList[i].Using > (int)E_GoodsUseType.GENERAL) //这个等级和使用的属性要考虑的；如果不满足的话要跳过，这种属性要考虑的。
            {
                GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(goodsDataList[i].GoodsID);
                if (null == goodVo)
                {
                    continue;
                }

                //检查装备的属性是否满足-----
                if (goodVo.Categoriy >= (int)ItemCategories.HEADEQUIP && goodVo.Categoriy < (int)ItemCategories.TREASURE)
                {
                    if (isSelfData)
                    {
                        // For the player, base values come from GetCurrentRoleProp.
                        if ((int)Global.GetCurrentRoleProp((int)tagRolePropEnum.ROLE_PROP_RP_BASE_ENUM, (int)AttrCategory.Strength)
                           < goodVo.Strength ||
                            (int)Global.GetCurrentRoleProp((int)tagRolePropEnum.ROLE_PROP_RP_BASE_ENUM, (int)AttrCategory.Intelligence)
                            < goodVo.Intelligence ||
                            (int)Global.GetCurrentRoleProp((int)tagRolePropEnum.ROLE_PROP_RP_BASE_ENUM, (int)AttrCategory.Dexterity)
                            < goodVo.Dexterity ||
                            (int)Global.GetCurrentRoleProp((int)tagRolePropEnum.ROLE_PROP_RP_BASE_ENUM, (int)AttrCategory.Constitution)
                            < goodVo.Constitution)
                        {
                            //有属性不满足，就跳过
                            continue;
                        }
                    }
                    else
                    {
                        // For another role, the same four checks use GetOtherRoleProp.
                        if ((int)Global.GetOtherRoleProp((int)tagRolePropEnum.ROLE_PROP_RP_BASE_ENUM, (int)AttrCategory.Strength)
                             < goodVo.Strength ||
                              (int)Global.GetOtherRoleProp((int)tagRolePropEnum.ROLE_PROP_RP_BASE_ENUM, (int)AttrCategory.Intelligence)
                              < goodVo.Intelligence ||
                              (int)Global.GetOtherRoleProp((int)tagRolePropEnum.ROLE_PROP_RP_BASE_ENUM, (int)AttrCategory.Dexterity)
                              < goodVo.Dexterity ||
                              (int)Global.GetOtherRoleProp((int)tagRolePropEnum.ROLE_PROP_RP_BASE_ENUM, (int)AttrCategory.Constitution)
                              < goodVo.Constitution)
                        {
                            //有属性不满足，就跳过
                            continue;
                        }
                    }
                }

                //神格属性要看
                if (goodsDataList[i].EquipAwakeLevel > 0)
                {
                    // An awake level without an EquipJueXingVO record does not skip the item. Only
                    // a known ShenGeLimit above the role's GodHeadLevel does.
                    EquipJueXingVO xingVO = EquipJueXingVO.GetDataByID(goodsDataList[i].EquipAwakeLevel);
                    if (null != xingVO)
                    {
                        if (roleData.GodHeadLevel < xingVO.ShenGeLimit)
                        {
                            continue;
                        }
                    }
                }

                bool isPushed = false;
                //坐骑装备
                if (EquipManager.IsMountEquip(goodsDataList[i]))
                {
                    // Mount equipment counts only while mountsDataV2 exists and IsUse is set.
                    if (null != roleData
                        && null != roleData.mountsDataV2
                        && roleData.mountsDataV2.IsUse)
                    {
                        isPushed = true; //坐骑必须出战时
                    }
                }
                else //普通装备
                {
                    isPushed = true;
                }
                if (isPushed)
                {
                    int point = GetRoleEquipBaoShiStoneTotalPoint(goodsDataList[i], isSelfData);
                    count += point;
                }
            }
        }
        return count;
    }
    /// <summary>
    /// 角色坐骑装备上的宝石的精魄总和
    /// </summary>
    /// <param name="isSelfData"></param>
    /// <returns></returns>
    public static int GetRoleMountEquipBaoShiStoneTotalPoint(bool isSelfData)
    {
        // Sums gem points of in-use mount equipment only, without the attribute, awake-level or
        // mount-in-use checks that GetRoleBaoShiStonePoint applies.
        List<Server.Data.GoodsData> goodsDataList = null;
        if (!isSelfData)
        {
            if (null != AldaRix.GameFramework.Logic.Super.GData && null != AldaRix.GameFramework.Logic.Super.GData.OtherRoleData)
            {
                goodsDataList = AldaRix.GameFramework.Logic.Super.GData.OtherRoleData.GoodsDataList;
            }
        }
        else
        {
            goodsDataList = Global.Data.roleData.GoodsDataList;
        }

        if (null == goodsDataList || goodsDataList.Count <= 0)
        {
            return 0;
        }
        int count = 0;
        for (int i = 0; i < goodsDataList.Count; ++i)
        {

            if (null != goodsDataList[i] && goodsDataList[i].Using > (int)E_GoodsUseType.GENERAL)
            {
                // Items without a GoodVO config are skipped before the mount check.
                GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(goodsDataList[i].GoodsID);
                if (null == goodVo)
                {
                    continue;
                }

                //坐骑装备
                if (EquipManager.IsMountEquip(goodsDataList[i]))
                {
                    int point = GetRoleEquipBaoShiStoneTotalPoint(goodsDataList[i], isSelfData);
                    count += point;
                }
            }
        }
        return count;
    }


    /// <summary>
    /// 解析物品数据
    /// </summary>
    /// <param name="goodStr"></param>
    /// <param name="isNeed">是否需求物品，如果是需求物品需要从身上的带的物品减去本身的数量的</param>
    /// <returns></returns>
    public static Server.Data.GoodsData Parse(string goodStr, bool isNeed = false)
    {
        // Parses one goods string split on numberSplitFlag. A string that includes the
        // GD_ExcellencePorpList field goes whole to GetDummyGoodsData, and a shorter one is read
        // field by field at GoodDataIndex positions, where a missing or unparsable field stays 0.
        // With isNeed, the string's count becomes NeedCount and GCount becomes the amount the
        // player holds. For example, a count of 5 with 3 held gives NeedCount 5 and GCount 3.
        Server.Data.GoodsData goodsData = null;
        if (string.IsNullOrEmpty(goodStr))
        {
            return null;
        }
        string[] infos = goodStr.Split(StringUtils.numberSplitFlag);
        // Length greater than the index means the excellence field is present, which selects the
        // full parser.
        if (infos.Length > (int)GoodDataIndex.GD_ExcellencePorpList)
        {
            //如果包含晶炼属性
            goodsData = GetDummyGoodsData(goodStr);
            if (null != goodsData)
            {
                if (isNeed)
                {
                    // Swaps the counts only after a successful parse: the parsed count moves to
                    // NeedCount and GCount is replaced by the held total.
                    goodsData.NeedCount = goodsData.GCount;
                    goodsData.GCount = GetTotalGoodsCountByID(goodsData.GoodsID);
                }
            }
        }
        else
        {
            goodsData = new Server.Data.GoodsData();
            if (infos.Length > (int)GoodDataIndex.GD_GoodsID)
            {
                // int.TryParse writes 0 into the field on failure, so a malformed id yields
                // GoodsID 0 without an exception.
                int.TryParse(infos[(int)GoodDataIndex.GD_GoodsID], out goodsData.GoodsID);
            }
            if (infos.Length > (int)GoodDataIndex.GD_GCount)
            {
                if (isNeed)
                {
                    // Reads the held total by GoodsID, so the id field must already be parsed
                    // above. The order of these blocks matters.
                    goodsData.GCount = GetTotalGoodsCountByID(goodsData.GoodsID);
                    int.TryParse(infos[(int)GoodDataIndex.GD_GCount], out goodsData.NeedCount);

                }
                else
                {
                    int.TryParse(infos[(int)GoodDataIndex.GD_GCount], out goodsData.GCount);
                }

            }
            if (infos.Length > (int)GoodDataIndex.GD_Binding)
            {
                int.TryParse(infos[(int)GoodDataIndex.GD_Binding], out goodsData.Binding);
            }
            if (infos.Length > (int)GoodDataIndex.GD_StrengLevel)
            {
                int.TryParse(infos[(int)GoodDataIndex.GD_StrengLevel], out goodsData.Forge_level);
            }
            if (infos.Length > (int)GoodDataIndex.GD_AppendPropLev)
            {
                int.TryParse(infos[(int)GoodDataIndex.GD_AppendPropLev], out goodsData.AppendPropLev);
            }
            if (infos.Length > (int)GoodDataIndex.GD_Lucky)
            {
                int.TryParse(infos[(int)GoodDataIndex.GD_Lucky], out goodsData.Lucky);
            }
            if (infos.Length > (int)GoodDataIndex.GD_ExcellencePorpList)
            {
                int.TryParse(infos[(int)GoodDataIndex.GD_ExcellencePorpList], out goodsData.ExcellenceInfo);
            }

            if (null != goodsData)
            {
                // Runs after every field is set, so SetExcellenceDic sees the final
                // ExcellenceInfo.
                SetExcellenceDic(goodsData);
            }
        }
        return goodsData;
    }
    /// <summary>
    /// Splits on strSplitFlag, parses each non-empty entry with Parse, and keys the results by
    /// GoodsID. For a repeated GoodsID the first entry wins. Empty input returns null instead of an
    /// empty dictionary.
    /// </summary>
    public static DictionaryView<int, Server.Data.GoodsData> ParseArray(string goodArrayStr, bool isNeed = false)
    {
        if (string.IsNullOrEmpty(goodArrayStr))
        {
            return null;
        }
        string[] goodStrArr = goodArrayStr.Split(StringUtils.strSplitFlag);

        DictionaryView<int, Server.Data.GoodsData> infos = null;
        if (null != goodStrArr)
        {
            infos = new DictionaryView<int, Server.Data.GoodsData>(goodStrArr.Length);
            for (int i = 0; i < goodStrArr.Length; ++i)
            {
                if (null != goodStrArr[i] && !string.IsNullOrEmpty(goodStrArr[i]))
                {
                    Server.Data.GoodsData data = Parse(goodStrArr[i], isNeed);
                    if (null != data && !infos.ContainsKey(data.GoodsID))
                    {
                        infos.Add(data.GoodsID, data);
                    }
                }
            }
        }
        return infos;
    }

    /// <summary>
    /// Reads fixed positions, ignoring field 0: 1 is GoodsID, 2 is the count, 3 Binding, 4
    /// Forge_level, 5 AppendPropLev, 6 Lucky and 7 ExcellenceInfo. With the fields of the example
    /// below, 4,792,2,0,10,18,3, the result is GoodsID 792, count 2, Binding 0, Forge_level 10,
    /// AppendPropLev 18, Lucky 3 and ExcellenceInfo 0. Empty input returns null.
    /// </summary>
    public static DictionaryView<int, Server.Data.GoodsData> ParseArray2(string GoodsListString, bool isNeed = false)
    {
        if (string.IsNullOrEmpty(GoodsListString))
        {
            return null;
        }
        DictionaryView<int, Server.Data.GoodsData> goodsById = new DictionaryView<int, Server.Data.GoodsData>();
        string[] goodsArray = GoodsListString.Split(StringUtils.strSplitFlag); //物品合起来是用|对物品进行的分割

        foreach (string s in goodsArray)
        {
            // Empty entries are not skipped here, unlike ParseArray. An empty entry splits into a
            // single field and produces a GoodsData with GoodsID 0.
            string[] goodinfo = s.Split(StringUtils.numberSplitFlag); //4,792,2,0,10,18,3 物品的信息(1=GeneralID,2=GoodsID,3=Num,4=Bind,5=Field1,6=Field2,7=Field3,8=Field4)
            Server.Data.GoodsData data = new Server.Data.GoodsData();
            if (goodinfo.Length > 1)
            {
                int.TryParse(goodinfo[1], out data.GoodsID);
            }

            if (goodinfo.Length > 2)
            {
                if (isNeed)
                {
                    // With isNeed, GCount becomes the held total for the already parsed GoodsID,
                    // and the string's count goes to NeedCount.
                    data.GCount = GetTotalGoodsCountByID(data.GoodsID);
                    int.TryParse(goodinfo[2], out data.NeedCount);
                    // Negative or unparsable counts are clamped to 0, and the same clamp applies
                    // to every later field.
                    if (data.NeedCount <= 0)
                    {
                        data.NeedCount = 0;
                    }
                }
                else
                {
                    int.TryParse(goodinfo[2], out data.GCount);
                    if (data.GCount <= 0)
                    {
                        data.GCount = 0;
                    }
                }
            }

            if (goodinfo.Length > 3)
            {
                int.TryParse(goodinfo[3], out data.Binding);
                if (data.Binding <= 0)
                {
                    data.Binding = 0;
                }
            }
            if (goodinfo.Length > 4)
            {
                int.TryParse(goodinfo[4], out data.Forge_level);
                if (data.Forge_level <= 0)
                {
                    data.Forge_level = 0;
                }
            }
            if (goodinfo.Length > 5)
            {
                int.TryParse(goodinfo[5], out data.AppendPropLev);
                if (data.AppendPropLev <= 0)
                {
                    data.AppendPropLev = 0;
                }
            }
            if (goodinfo.Length > 6)
            {
                int.TryParse(goodinfo[6], out data.Lucky);
                if (data.Lucky <= 0)
                {
                    data.Lucky = 0;
                }
            }

            //物品是否包含卓越
            if (goodinfo.Length > 7)
            {
                int.TryParse(goodinfo[7], out data.ExcellenceInfo);
                if (data.ExcellenceInfo <= 0)
                {
                    data.ExcellenceInfo = 0;
                }
            }

            if (null != data)
            {
                //缓存卓越列表
                SetExcellenceDic(data);
            }


            // No ContainsKey check precedes this Add, unlike in ParseArray, so each entry's
            // GoodsID is added as it comes.
            goodsById.Add(data.GoodsID, data);


        }
        return goodsById;
    }


    /// <summary>
    /// 是否含有晶炼属性
    /// </summary>
    /// <param name="goodData"></param>
    /// <returns></returns>
    public static bool HasJingLianProperty(Server.Data.GoodsData goodData)
    {
        // True only when Refining_Props exists and holds at least one entry. A null item or an
        // empty list gives false.
        if (null != goodData)
        {
            return null != goodData.Refining_Props && goodData.Refining_Props.Count > 0;
        }
        return false;
    }
}
