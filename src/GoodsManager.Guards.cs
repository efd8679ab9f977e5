/*
 * Answers questions about goods by reading item config tables and the client's cached bag lists on
 * Global.Data. It also routes guard and soul-stone bag changes to whichever guard, guard-box or
 * divination-box window is open. GetGoodsDataListByBagID is the hub: it maps a bag id to a live
 * list, creating the list on first use, and most other methods read through it, so guard lookups
 * go to bag 1008 and soul-stone lookups to bags 1009–1013. Guard index 0–4 and bags 1009–1013
 * convert both ways through GetGuardTypeByGoodsId and GetGuardTypeByGoodsIndex. The worn guard is
 * kept on roleData both as a goods id and as a slot index, and the helpers here read one or the
 * other. GetPropList turns a raw stat array into sorted display rows and writes into the array it
 * is given.
 */
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.UIEngine;
using Server.Data;
using UnityEngine;

public partial class GoodsManager
{
    ///锻造精炼异处检查（精炼属性，物品没有表格ID会报错
    /// from 第二装备 to 所有要精炼装备
    public static bool IsJingLianYiChu(GoodsData from, GoodsData to)
    {
        // The refining row is reached through the source item's config, so the list of stats
        // checked always comes from the from item; the target only supplies the per-stat limits.
        GoodVO good_fromdata = ConfigVO<GoodVO>.Instance.GetData(from.GoodsID);
        JingLianShuXingVO jingLianShuXingVO = JingLianShuXingVO.GetJingLianShuXingVO(good_fromdata.JingLianID);
        // JinBiShuXing is a ';'-separated list whose entries start with a stat id before the first
        // ','; only that id is used here. For example "3,10;5,2" yields the ids 3 and 5.
        string[] prop = jingLianShuXingVO.JinBiShuXing.Split(';');

        // The dictionary serves only as a key set; the 0 values are never read.
        Dictionary<long, double> propIds = new Dictionary<long, double>();
        for (int i = 0; i < prop.Length; i++)
        {
            // Dictionary.Add throws on a repeated key, so each stat id may appear only once in the
            // list. An empty entry, such as one left by a trailing ';', makes long.Parse throw.
            propIds.Add(long.Parse(prop[i].Split(',')[0]), 0);
        }

        foreach (var item in propIds)
        {
            double fromval = 0;
            // Stats that the source item was never refined in are skipped, so they can never make
            // the result true.
            if (from.Refining_Props.TryGetValue(item.Key, out fromval))
            {
                // The limit is taken per stat for the target item, so the same stored value can
                // pass on one item and fail on another.
                float toVal = JingLianLogic.GetPropUpperLimit(to, item.Key);
                // The comparison is strict, so a value equal to the limit passes. Example: with a
                // limit of 100, a stored 120 returns true at once, while a stored 100 moves on to
                // the next stat.
                if (fromval > toVal)
                {
                    return true;
                }
            }
        }
        // Reached when every listed stat on the source fits the target's limits, including when
        // the list has no stat the source carries.
        return false;
    }
    /// <summary>
    /// Sums stack counts over every stack with this goods id; returns 0 when none exist.
    /// </summary>
    public static int GetGoodGCount(int goodsId)
    {
        List<GoodsData> list = GetGoodsDataListByID(goodsId);
        // A null list and an empty list both mean the player holds none of this goods id.
        if (list == null || list.Count <= 0)
        {
            return 0;
        }
        int totalCount = 0;
        // Every matching stack adds its GCount, so stacks of 10, 10 and 5 give 25.
        for (int i = 0; i < list.Count; i++)
        {
            totalCount += list[i].GCount;
        }
        return totalCount;
    }

    /// <summary>
    /// An equipment item counts as this weapon kind when JinJie &gt; 0, or otherwise when some
    /// AnglesWeaponVO row names its ID. Null or non-equipment gives false. The table scan is linear
    /// and runs only when JinJie is 0 or less.
    /// </summary>
    public static bool IsAnglesWeapon(GoodVO gvo)
    {
        bool isAX = false;
        if (gvo != null)
        {
            bool isEquip = IsEquip(gvo);
            if (isEquip)
            {
                bool isAX1 = gvo.JinJie > 0;
                bool isAX2 = false;
                if (!isAX1)
                {
                    // Only the Value of each table entry is compared, through its AnglesWeaponID
                    // against the item's own ID; the first match ends the scan.
                    var datas = ConfigVO<AnglesWeaponVO>.Instance.GetData();
                    var database = datas.GetEnumerator();
                    while (database.MoveNext())
                    {
                        if (database.Current.Value.AnglesWeaponID == gvo.ID)
                        {
                            isAX2 = true;
                            break;
                        }
                    }
                    // isAX takes the table result only on this branch; the else branch below
                    // covers the JinJie > 0 case without touching the table.
                    isAX = isAX2;
                }
                else
                {
                    isAX = isAX1;
                }
            }
        }
        return isAX;
    }

    /// <summary>
    /// 获取装备属性描述
    /// </summary>
    public static ListView<BaseAttributeData> GetPropList(double[] ExtProps)
    {
        // The caller's ExtProps array is changed in place by the bonus folding below. Calling this
        // twice on the same array adds the bonuses twice. The array must hold at least 47 entries,
        // because slots 45 and 46 are read without a length check.
        ListView<BaseAttributeData> attList = new ListView<BaseAttributeData>();

        // A positive value in slot 45 is added to each of slots 7–10, and one in slot 46 to each
        // of slots 3–6, before any row is built, so the paired rows show folded totals. Example:
        // 7=10, 8=20, 45=5 gives the row "15 - 25".
        if (ExtProps[45] > 0)
        {
            ExtProps[7] += ExtProps[45];
            ExtProps[8] += ExtProps[45];
            ExtProps[9] += ExtProps[45];
            ExtProps[10] += ExtProps[45];
        }
        if (ExtProps[46] > 0)
        {
            ExtProps[3] += ExtProps[46];
            ExtProps[4] += ExtProps[46];
            ExtProps[5] += ExtProps[46];
            ExtProps[6] += ExtProps[46];
        }

        // Paired stats are shown as one "min - max" row, and only when both ends are positive.
        // Example: 7=12.9, 8=20 gives "12 - 20", because the casts truncate.
        double minV = 0;
        double maxV = 0;
        //--物攻
        if (ExtProps[7] > 0)
        {
            minV = ExtProps[7];
        }
        if (ExtProps[8] > 0)
        {
            maxV = ExtProps[8];
        }
        if (minV > 0 && maxV > 0)
        {
            // Each paired row takes the id of the pair's first slot (7, 9, 3 or 5). The later sort
            // orders rows by this id.
            BaseAttributeData attData = new BaseAttributeData();
            attData.id = 7;
            attData.name = TMUITool.GetStringByLocalization("STR_WULIATTACK");
            attData.oldAttr = (int)minV + " - " + (int)maxV;
            attData.isYs = false;
            attList.Add(attData);
        }

        // The reset is needed so that a pair with one missing end cannot borrow a value left over
        // from the previous pair and produce a wrong row.
        minV = 0;
        maxV = 0;
        //--魔攻
        if (ExtProps[9] > 0)
        {
            minV = ExtProps[9];
        }
        if (ExtProps[10] > 0)
        {
            maxV = ExtProps[10];
        }
        if (minV > 0 && maxV > 0)
        {
            BaseAttributeData attData = new BaseAttributeData();
            attData.id = 9;
            attData.name = TMUITool.GetStringByLocalization("STR_MOFAATTACK");
            attData.oldAttr = (int)minV + " - " + (int)maxV;
            attData.isYs = false;
            attList.Add(attData);
        }

        // This pair and the next follow the same pattern, read from slots 3/4 and 5/6.
        minV = 0;
        maxV = 0;
        //--物防
        if (ExtProps[3] > 0)
        {
            minV = ExtProps[3];
        }
        if (ExtProps[4] > 0)
        {
            maxV = ExtProps[4];
        }
        if (minV > 0 && maxV > 0)
        {
            BaseAttributeData attData = new BaseAttributeData();
            attData.id = 3;
            attData.name = TMUITool.GetStringByLocalization("STR_WULIFANGYU");
            attData.oldAttr = (int)minV + " - " + (int)maxV;
            attData.isYs = false;
            attList.Add(attData);
        }
        minV = 0;
        maxV = 0;
        //--魔防
        if (ExtProps[5] > 0)
        {
            minV = ExtProps[5];
        }
        if (ExtProps[6] > 0)
        {
            maxV = ExtProps[6];
        }
        if (minV > 0 && maxV > 0)
        {
            BaseAttributeData attData = new BaseAttributeData();
            attData.id = 5;
            attData.name = TMUITool.GetStringByLocalization("STR_MOFAFANGYU");
            attData.oldAttr = (int)minV + " - " + (int)maxV;
            attData.isYs = false;
            attList.Add(attData);
        }

        // Every other positive slot becomes one row, provided RoleTipVO has a row whose id equals
        // the array index. Zero and negative values produce nothing.
        for (int i = 0; i < ExtProps.Length; i++)
        {
            if (ExtProps[i] <= 0)
            {
                continue;
            }
            // Paired slots and the two bonus slots are already handled above, so they are skipped
            // here to avoid duplicate rows.
            if (i == 7 || i == 8 || i == 3 || i == 4 || i == 5 || i == 6 || i == 9 || i == 10 || i == 45 || i == 46)
                continue;
            
            // The array position is used directly as the RoleTipVO key, so stat slots must line up
            // with table ids. Indexes with no table row are skipped without a row.
            RoleTipVO tipsvo = ConfigVO<RoleTipVO>.Instance.GetData(i);
            if (tipsvo == null)
            {
                continue;
            }
            string tempun;
            // tempun is used only when IsShowElementIcon returns true; it is then stored in
            // nextAttr. Otherwise nextAttr is an empty string.
            bool isys = RoleTipVO.IsShowElementIcon(tipsvo.ID, out tempun);
            // Type 1 stats show as whole numbers; the others are fractions shown as percentages
            // with two decimals. Example: 0.125 gives "12.5%" or "12.50%", depending on
            // CalcuateDouble.
            if (tipsvo.Type == 1)
            {
                BaseAttributeData attData = new BaseAttributeData();
                attData.id = tipsvo.ID;
                attData.name = tipsvo.Name;
                // The cast truncates toward zero, so 15.9 is shown as "15".
                attData.oldAttr = ((int)ExtProps[i]).ToString();
                attData.isYs = isys;
                attData.nextAttr = isys ? tempun : string.Empty;
                attList.Add(attData);
            }
            else
            {
                BaseAttributeData attData = new BaseAttributeData();
                attData.id = tipsvo.ID;
                attData.name = tipsvo.Name;
                attData.isYs = isys;
                attData.nextAttr = isys ? tempun : string.Empty;
                attData.oldAttr = string.Format("{0}%", AldaRix.GameEngine.Logic.Global.CalcuateDouble(ExtProps[i] * 100d, 2, true));
                attList.Add(attData);
            }
        }
        // attList is never null at this point; the check only skips sorting when there are zero or
        // one rows.
        if (attList != null && attList.Count > 1)
        {
            // Element rows (isYs) go first, then rows sorted by ascending id.
            attList.Sort((BaseAttributeData e, BaseAttributeData ev) =>
            {
                // Paired rows always have isYs false, so they sort among the ordinary rows by
                // their ids 3, 5, 7 and 9. Rows with equal isYs and equal id compare as 0, and
                // List.Sort does not keep their insertion order.
                return e.isYs == ev.isYs ? (e.id < ev.id ? -1 : (e.id > ev.id ? 1 : 0)) : (e.isYs == true && ev.isYs == false ? -1 : 1);
            });
        }
        return attList;
    }

    //通过数据获取守护属性
    public static Dictionary<int, float> GetYSGuardBaseAttribute(GoodsData gd)
    {
        // Builds a map from stat id to value out of the stone's config row. InitialProperty gives
        // the base values and PropertyLevelUp adds one step per forge level above 1.
        Dictionary<int, float> allPropertyInfo = new Dictionary<int, float>();

        // There is no null check here, so the goods id must have a GuardAndSoulStoneVO row before
        // this is called.
        GuardAndSoulStoneVO ysinfodata = ConfigVO<GuardAndSoulStoneVO>.Instance.GetData(gd.GoodsID);
        // Both property strings use entries like "id,value" separated by '|'. An entry that lacks
        // a ',' or has a non-numeric part makes the parse throw.
        string[] arr = ysinfodata.InitialProperty.Split('|');

        for (int i = 0; i < arr.Length; i++)
        {
            string[] temp = arr[i].Split(',');
            int elpisTypeId = int.Parse(temp[0]);
            // If InitialProperty repeats a stat id, the first value is kept and later ones are
            // ignored.
            if (!allPropertyInfo.ContainsKey(elpisTypeId))
            {
                float number = float.Parse(temp[1]);
                // Integer-type stats are rounded here and again after the level steps are added,
                // so the stored value stays whole.
                if (RoleTipVO.IsInt(elpisTypeId))
                {
                    number = Mathf.RoundToInt(number);
                }
                allPropertyInfo.Add(elpisTypeId, number);
            }

        }

        // At forge level 1 or below, the base values are returned unchanged.
        if (gd.Forge_level > 1)
        {
            string[] arr2 = ysinfodata.PropertyLevelUp.Split('|');
            for (int j = 0; j < arr2.Length; j++)
            {
                string[] temp = arr2[j].Split(',');
                int elpisTypeId = int.Parse(temp[0]);
                // Level-up entries for ids that are not in the base list are dropped. An id
                // repeated in PropertyLevelUp adds its step once per occurrence.
                if (allPropertyInfo.ContainsKey(elpisTypeId))
                {
                    float number = float.Parse(temp[1]);
                    float allNumber = allPropertyInfo[elpisTypeId];
                    // Level 1 adds nothing. Example: base 100, step 15, level 4 gives 100 + 15*3 =
                    // 145.
                    allNumber += number * (gd.Forge_level - 1);
                    if (RoleTipVO.IsInt(elpisTypeId))//是直接的整数，没有百分号之后的非零小数
                    {
                        allNumber = Mathf.RoundToInt(allNumber);
                    }
                    allPropertyInfo[elpisTypeId] = allNumber;
                }
            }
        }

        return allPropertyInfo;
    }

    /// <summary>
    /// Maps a bag id to its list on Global.Data, creating an empty list on first use so callers get
    /// non-null for known ids. Ids 1001-1003 share one storehouse list. Unknown ids, or a missing
    /// Global.Data, give null.
    /// </summary>
    public static List<GoodsData> GetGoodsDataListByBagID(int beiBaoID)
    {
        // The returned reference is the live list owned by Global.Data. Adding to it or removing
        // from it changes the cached bag itself.
        List<GoodsData> goodsList = null;
        if (Global.Data == null)
        {
            return goodsList;
        }
        // Every known id creates its list on first use, so later callers share the same instance.
        switch (beiBaoID)
        {
            case 1001:
            case 1002:
            case 1003:
                {
                    if (Global.Data.NewCangKuGoodsDataList == null)
                    {
                        Global.Data.NewCangKuGoodsDataList = new List<GoodsData>();
                    }
                    goodsList = Global.Data.NewCangKuGoodsDataList;
                    break;
                }
            case 1008:
                {
                    if (Global.Data.ElementGuardStoneBag == null)
                    {
                        Global.Data.ElementGuardStoneBag = new List<GoodsData>();
                    }
                    goodsList = Global.Data.ElementGuardStoneBag;
                    break;
                }
            case 1009:
                {
                    if (Global.Data.ElementGuardSoulStone0 == null)
                    {
                        Global.Data.ElementGuardSoulStone0 = new List<GoodsData>();
                    }
                    goodsList = Global.Data.ElementGuardSoulStone0;
                    break;
                }
            case 1010:
                {
                    if (Global.Data.ElementGuardSoulStone1 == null)
                    {
                        Global.Data.ElementGuardSoulStone1 = new List<GoodsData>();
                    }
                    goodsList = Global.Data.ElementGuardSoulStone1;
                    break;
                }
            case 1011:
                {
                    if (Global.Data.ElementGuardSoulStone2 == null)
                    {
                        Global.Data.ElementGuardSoulStone2 = new List<GoodsData>();
                    }
                    goodsList = Global.Data.ElementGuardSoulStone2;
                    break;
                }
            case 1012:
                {
                    if (Global.Data.ElementGuardSoulStone3 == null)
                    {
                        Global.Data.ElementGuardSoulStone3 = new List<GoodsData>();
                    }
                    goodsList = Global.Data.ElementGuardSoulStone3;
                    break;
                }
            case 1013:
                {
                    if (Global.Data.ElementGuardSoulStone4 == null)
                    {
                        Global.Data.ElementGuardSoulStone4 = new List<GoodsData>();
                    }
                    goodsList = Global.Data.ElementGuardSoulStone4;
                    break;
                }
            case 1014:
                {
                    if (Global.Data.divinBag == null)
                    {
                        Global.Data.divinBag = new List<GoodsData>();
                    }
                    goodsList = Global.Data.divinBag;
                    break;
                }
            case 1015:
                {
                    if (Global.Data.occupationChangeBag == null)
                    {
                        Global.Data.occupationChangeBag = new List<GoodsData>();
                    }
                    goodsList = Global.Data.occupationChangeBag;
                    break;
                }
            case 2001:
                {
                    if (Global.Data.ZhongShenGoodsDataList == null)
                    {
                        Global.Data.ZhongShenGoodsDataList = new List<GoodsData>();
                    }
                    goodsList = Global.Data.ZhongShenGoodsDataList;
                    break;
                }
            // Bag 0 is the role's main goods list. Only Global.Data is checked above, so roleData
            // must already be set for this case.
            case 0:
                {
                    if (Global.Data.roleData.GoodsDataList == null)
                    {
                        Global.Data.roleData.GoodsDataList = new List<GoodsData>();
                    }
                    goodsList = Global.Data.roleData.GoodsDataList;
                    break;
                }
        }
        return goodsList;
    }

    //获取战力
    public static int GetYSGuardAndSoulStoneZhanLi(GoodsData goodsData)
    {
        // Power is the config's base power plus its element bonus power, plus one level step for
        // each forge level above 1, plus the item's BornIndex. Example: 100 + 20 + 30*(3-1) + 5 =
        // 185.
        int zhanli = 0;

        if (goodsData == null)
        {
            return zhanli;
        }
        GuardAndSoulStoneVO ysGuardAndSoulStoneVO = ConfigVO<GuardAndSoulStoneVO>.Instance.GetData(goodsData.GoodsID);
        if (ysGuardAndSoulStoneVO != null)
        {
            zhanli = ysGuardAndSoulStoneVO.InitialPropertyPower;
            zhanli += ysGuardAndSoulStoneVO.ElementDamageBonusPower;
            if (goodsData.Forge_level > 1)
            {
                zhanli += ysGuardAndSoulStoneVO.PropertyLevelUpPower * (goodsData.Forge_level - 1);
            }
        }
        // BornIndex is added even when the config row is missing, so such a stone scores its
        // BornIndex alone.
        zhanli += goodsData.BornIndex;
        return zhanli;
    }  
    //根据类型获取个数
    public static int GetListNumberByCategoriy(int type, int categoriy)
    {
        // Counts the items in bag type whose config Categoriy equals categoriy. Null entries,
        // items without a config row and unknown bags add nothing.
        int zj = 0;
        List<GoodsData> goodsDataList = GetGoodsDataListByBagID(type);
        if (goodsDataList != null)
        {
            for (int i = 0; i < goodsDataList.Count; i++)
            {
                GoodsData gd = goodsDataList[i];
                if (gd != null)
                {
                    GoodVO gvo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
                    if (gvo != null)
                    {
                        if (gvo.Categoriy == categoriy)
                        {
                            zj++;
                        }
                    }
                }
            }
        }

        return zj;
    }
    //把守护石添加到相应的背包
    public static void AddSoulStoneByBagID(int m_dest_type, GoodsData gd, bool isRefresh = false)
    {
        // Runs after gd has entered bag m_dest_type. It sets gd's Using state according to the
        // destination, hands gd to the open window that shows that bag, and refreshes the tip
        // flags. The static tip setters run even when no window is open.
        if (m_dest_type >= 1009 && m_dest_type <= 1013)
        {
            if (gd != null)
            {
                // Stones that enter the equipped bags 1009–1013 are marked in use, while guards
                // that enter bag 1008 are marked unused.
                gd.Using = (int)GuardState.GuardState_Use;
            }
            YSGuardUILogic ysguardUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARD) as YSGuardUILogic;
            if (ysguardUILogic != null && ysguardUILogic.isOpen())
            {
                ysguardUILogic.AddStone(gd);
            }
            YSGuardUILogic.SetEquipStoneTips();
            YSGuardUILogic.SetStoneLevelTips();
        }
        else if (m_dest_type == 1008)
        {
            if (gd != null)
            {
                gd.Using = (int)GuardState.GuardState_Unused;
            }
            YSGuardUILogic ysguardUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARD) as YSGuardUILogic;
            if (ysguardUILogic != null && ysguardUILogic.isOpen())
            {
                ysguardUILogic.AddGuard(gd);
            }
            YSGuardUILogic.SetEquipGuardTips();
            YSGuardUILogic.SetGuardLevelTips();
        }
        else if (m_dest_type == 0)
        {
            // gd is read here before the null check below, so a null gd fails on this branch.
            GoodVO itemvo = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (itemvo != null)
            {
                // Only categories 1000–1003 take this path; other items placed in the main bag
                // cause no window update.
                if (itemvo.Categoriy >= 1000 && itemvo.Categoriy <= 1003) //1000-1003 精灵守护石
                {
                    if (gd != null)
                    {
                        gd.Using = (int)GuardState.GuardState_Unused;
                    }
                    // The divination box takes priority; the guard box gets the item only when the
                    // divination box is closed.
                    YSDivinationBoxUILogic divinationBoxUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSDIVINATIONBOX) as YSDivinationBoxUILogic;
                    if (divinationBoxUILogic != null && divinationBoxUILogic.isOpen())
                    {
                        divinationBoxUILogic.AddGood(gd);
                    }
                    else
                    {
                        YSGuardBoxUILogic ysGuardUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARDBOX) as YSGuardBoxUILogic;
                        if (ysGuardUILogic != null && ysGuardUILogic.isOpen())
                        {
                            ysGuardUILogic.AddGood(gd);
                        }
                    }
                    // Category 1003 updates the open box but refreshes neither set of tips.
                    if (itemvo.Categoriy == 1000 || itemvo.Categoriy == 1001)
                    {
                        YSGuardUILogic.SetEquipStoneTips();
                        YSGuardUILogic.SetStoneLevelTips();
                    }
                    else if (itemvo.Categoriy == 1002)
                    {
                        YSGuardUILogic.SetEquipGuardTips();
                        YSGuardUILogic.SetGuardLevelTips();
                    }
                }
            }
        }
        else if (m_dest_type == 1014)
        {
            // isRefresh reaches only the divination box on this branch; every other branch ignores
            // it.
            YSDivinationBoxUILogic divinationBoxUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSDIVINATIONBOX) as YSDivinationBoxUILogic;
            if (divinationBoxUILogic != null && divinationBoxUILogic.isOpen())
            {
                divinationBoxUILogic.AddCangKuGood(gd, isRefresh);
            }
        }
    }

    /// <summary>
    /// Copies level and binding onto the cached copy with the same database Id. Only the first
    /// match from the end is changed.
    /// </summary>
    public static void UpdateSoulStoneLevel(int beiBaoID, GoodsData gd)
    {
        // An unknown bag id gives a null list, so the call does nothing.
        List<GoodsData> goodsDataList = GetGoodsDataListByBagID(beiBaoID);
        if (goodsDataList != null)
        {
            // The scan runs from the end of the list and stops at the first entry whose database
            // Id matches; GoodsID is not compared.
            for (int i = goodsDataList.Count - 1; i >= 0; --i)
            {
                GoodsData gdInList = goodsDataList[i];
                // Every entry is dereferenced, so the list must not contain nulls; gd must also be
                // non-null.
                if (gdInList.Id == gd.Id)
                {
                    gdInList.Forge_level = gd.Forge_level;
                    gdInList.Binding = gd.Binding;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Redraws the open window for bag m_src_type after an item in that bag has changed. gd is read
    /// only on the main-bag branch, to check its category. The equipped-stone and guard branches
    /// also refresh their tip flags; the main-bag and 1014 branches do not.
    /// </summary>
    public static void UpdateSoulStoneByBagID(int m_src_type, GoodsData gd)
    {
        if (m_src_type >= 1009 && m_src_type <= 1013)
        {
            YSGuardUILogic ysguardUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARD) as YSGuardUILogic;
            if (ysguardUILogic != null && ysguardUILogic.isOpen())
            {
                ysguardUILogic.RefrshStone();
            }
            YSGuardUILogic.SetEquipStoneTips();
            YSGuardUILogic.SetStoneLevelTips();
        }
        else if (m_src_type == 1008)
        {
            YSGuardUILogic ysguardUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARD) as YSGuardUILogic;
            if (ysguardUILogic != null && ysguardUILogic.isOpen())
            {
                ysguardUILogic.RefreshGuardGrid();
            }
            YSGuardUILogic.SetEquipGuardTips();
            YSGuardUILogic.SetGuardLevelTips();
        }
        else if (m_src_type == 0)
        {
            GoodVO gvo2 = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (gvo2 != null)
            {
                if (gvo2.Categoriy >= 1000 && gvo2.Categoriy <= 1003) //1000-1003 精灵守护石层
                {
                    YSDivinationBoxUILogic divinationBoxUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSDIVINATIONBOX) as YSDivinationBoxUILogic;
                    if (divinationBoxUILogic != null && divinationBoxUILogic.isOpen())
                    {
                        divinationBoxUILogic.RefreshCangKu(true);
                    }
                    else
                    {
                        YSGuardBoxUILogic ysguardUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARDBOX) as YSGuardBoxUILogic;
                        if (ysguardUILogic != null && ysguardUILogic.isOpen())
                        {
                            ysguardUILogic.RefreshBagGrid();
                        }
                    }
                }
            }
        }
        else if (m_src_type == 1014)
        {
            YSDivinationBoxUILogic divinationBoxUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSDIVINATIONBOX) as YSDivinationBoxUILogic;
            if (divinationBoxUILogic != null && divinationBoxUILogic.isOpen())
            {
                divinationBoxUILogic.RefreshCangKu(true);
            }
        }
    }

    /// <summary>
    /// Picks a bag slot for a new stone in soul-stone bag type, or -1 if none fits. Attack stones
    /// use even slots, the others odd ones, so slot parity encodes the stone kind. The bag's m_size
    /// is the cap; a missing bag gives a cap of 0 and therefore always -1.
    /// </summary>
    public static int GetIndexByADStone(int type, bool isAttack)
    {
        int index = -1;

        int cankuMaxnum = 0;
        // Global.Data.roleData is read without a check and must be set. A bag with no record
        // leaves the cap at 0.
        var cankudata = Global.Data.roleData.GetCangKuByID(type);
        if (cankudata != null)
        {
            cankuMaxnum = cankudata.m_size;
        }

        // The bag type is mapped to a guard index and back so the list comes from the same
        // 1009-1013 bag; types outside that range map to index 0, which reads bag 1009.
        int guardtype = GetGuardTypeByGoodsIndex(type);
        List<GoodsData> allstones = GetCurSoulStone(guardtype);
        if (allstones != null)
        {
            // Highest occupied slot; stays -1 when the bag is empty or holds only nulls.
            int oldmax = -1;
            for (int i = 0; i < allstones.Count; i++)
            {
                if (allstones[i] != null && oldmax < allstones[i].BagIndex)
                {
                    oldmax = allstones[i].BagIndex;
                }
            }
            //查找已装备位置是否有空缺
            for (int i = 0; i < oldmax; i++)
            {
                // GetCurStone reads bag type directly, while allstones came through the guard
                // index. For types 1009–1013 both name the same list.
                var tempgd = GetCurStone(type, i);

                if ((i % 2 == 0 && isAttack == true))
                {
                    if (tempgd == null)
                    {
                        index = i;
                        break;
                    }
                }
                else if (i % 2 == 1 && isAttack == false && tempgd == null)
                {
                    index = i;
                    break;
                }
            }
            //判断是否需要增加位置
            if (index < 0)
            {
                // No gap was found, so the next slot of the right parity above oldmax is taken.
                // Example: oldmax 3, attack, gives 4; oldmax 4, attack, gives 6; empty bag gives 0
                // for attack and 1 otherwise.
                int tempisnum = oldmax;
                if (isAttack)
                {
                    if (tempisnum < 0)
                    {
                        tempisnum = 0;
                    }
                    else if (tempisnum % 2 == 1)
                    {
                        // Wrong-parity step of one; if that would pass m_size it stays at oldmax,
                        // which is occupied, and the final bound check is what rejects it only
                        // when oldmax >= m_size.
                        tempisnum = tempisnum + 1 <= cankuMaxnum ? tempisnum + 1 : tempisnum;
                    }
                    else
                    {
                        // Same parity as oldmax, so the next free slot of this kind is two above
                        // it.
                        tempisnum = tempisnum + 2;
                    }
                }
                else
                {
                    if (tempisnum < 0)
                    {
                        tempisnum = 1;
                    }
                    else if (tempisnum % 2 == 0)
                    {
                        tempisnum = tempisnum + 1 <= cankuMaxnum ? tempisnum + 1 : tempisnum;
                    }
                    else
                    {
                        tempisnum = tempisnum + 2;
                    }
                }
                index = tempisnum;
            }
        }
        else
        {
            // Without a list, the first slot of the matching parity is offered; the cap check
            // below still applies.
            int tempisnum;
            if (isAttack)
            {
                tempisnum = 0;
            }
            else
            {
                tempisnum = 1;
            }
            index = tempisnum;
        }

        // Slots are zero-based, so any index equal to or above m_size is out of range.
        if (index >= cankuMaxnum)//不能超过上线
        {
            index = -1;
        }
        return index;
    }

    //把守护石或者灵石从相应的背包中去除
    public static void RemoveSoulStoneByBagID(int m_src_type, GoodsData gd, long m_goodsDbId, bool isRefresh = false)
    {
        // gd is required on every branch, even the stone branch, which removes by m_goodsDbId
        // rather than by gd.
        if (gd == null)
        {
            return;
        }
        // The branches mirror AddSoulStoneByBagID: equipped stones, guard bag, main bag and
        // divination storage each notify their own window and tips.
        if (m_src_type >= 1009 && m_src_type <= 1013)
        {
            YSGuardUILogic ysguardUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARD) as YSGuardUILogic;
            if (ysguardUILogic != null && ysguardUILogic.isOpen())
            {
                ysguardUILogic.RemoveStone(m_goodsDbId);
            }

            YSGuardUILogic.SetEquipStoneTips();
            YSGuardUILogic.SetStoneLevelTips();
        }
        else if (m_src_type == 1008)
        {
            YSGuardUILogic ysguardUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARD) as YSGuardUILogic;
            if (ysguardUILogic != null && ysguardUILogic.isOpen())
            {
                ysguardUILogic.RemoveGuard(gd);
            }

            YSGuardUILogic.SetEquipGuardTips();
            YSGuardUILogic.SetGuardLevelTips();
            // Removing the worn guard clears the worn id and slot, then re-shows the leader's
            // guard so the model matches the cleared state.
            if (gd != null && gd.GoodsID == Global.Data.roleData.ElementGuardGoodsId)
            {
                // Both the id and the slot are reset to 0. The leader sprite then reads the
                // cleared id before HideGuard and ShowGuard run in that order.
                Global.Data.roleData.ElementGuardGoodsId = 0;
                Global.Data.roleData.ElementGuardSlotIndex = 0;
                RoleSpriteBase leader = PlayZone.GetInstance().scene.Leader;
                if (leader != null)
                {
                    (leader as RoleSpriteBase).ElementGuard = Global.Data.roleData.ElementGuardGoodsId;
                    (leader as RoleSpriteBase).HideGuard();
                    (leader as RoleSpriteBase).ShowGuard();
                }
            }
        }
        else if (m_src_type == 0)
        {
            // Only items of categories 1000–1003 from the main bag notify a window; the divination
            // box is tried first and the guard box only when it is closed.
            GoodVO gvo2 = ConfigVO<GoodVO>.Instance.GetData(gd.GoodsID);
            if (gvo2 != null)
            {
                if (gvo2.Categoriy >= 1000 && gvo2.Categoriy <= 1003) //1000-1003 精灵守护石层
                {
                    YSDivinationBoxUILogic divinationBoxUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSDIVINATIONBOX) as YSDivinationBoxUILogic;
                    if (divinationBoxUILogic != null && divinationBoxUILogic.isOpen())
                    {
                        divinationBoxUILogic.RemoveGood(gd);
                    }
                    else
                    {
                        YSGuardBoxUILogic ysguardUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSGUARDBOX) as YSGuardBoxUILogic;
                        if (ysguardUILogic != null && ysguardUILogic.isOpen())
                        {
                            ysguardUILogic.RemoveGood(gd);
                        }
                    }
                }
            }
        }
        else if (m_src_type == 1014)
        {
            YSDivinationBoxUILogic divinationBoxUILogic = GameUIFrameLogic.GetInstance().GetUIInstanceByType(E_UIWindows_Type.E_UIWindows_YSDIVINATIONBOX) as YSDivinationBoxUILogic;
            if (divinationBoxUILogic != null && divinationBoxUILogic.isOpen())
            {
                // isRefresh is forwarded only to the divination storage removal.
                divinationBoxUILogic.RemoveCangKuGood(gd, isRefresh);
            }
        }
    }

    //守护石索引转换成类型
    public static int GetGuardTypeByGoodsId(int index)
    {
        // Guard index 0–4 maps to bags 1009–1013. Any other index returns 0, which
        // GetGoodsDataListByBagID treats as the main bag.
        int beiBaoId = 0;
        switch (index)
        {
            case 0:
                beiBaoId = 1009;
                break;
            case 1:
                beiBaoId = 1010;
                break;
            case 2:
                beiBaoId = 1011;
                break;
            case 3:
                beiBaoId = 1012;
                break;
            case 4:
                beiBaoId = 1013;
                break;
        }
        return beiBaoId;
    }

    /// <summary>
    /// Inverse of GetGuardTypeByGoodsId; anything outside 1009-1013 gives 0, which is the same as
    /// bag 1009.
    /// </summary>
    public static int GetGuardTypeByGoodsIndex(int type)
    {
        int beiBaoId = 0;
        switch (type)
        {
            case 1009:
                beiBaoId = 0;
                break;
            case 1010:
                beiBaoId = 1;
                break;
            case 1011:
                beiBaoId = 2;
                break;
            case 1012:
                beiBaoId = 3;
                break;
            case 1013:
                beiBaoId = 4;
                break;
        }
        return beiBaoId;
    }

    //当前穿戴守护ID
    public static int FindCurGuard()
    {
        // Returns the worn guard's goods id as stored on roleData; 0 means none, and it is also
        // returned when data is not loaded.
        if (Global.Data == null || Global.Data.roleData == null)
        {
            return 0;
        }
        return Global.Data.roleData.ElementGuardGoodsId;
    }

    //当前穿戴守护所在的格子索引
    public static int FindCurGuardIndex()
    {
        // Looks up the worn guard's slot by matching its goods id in bag 1008. With no worn guard,
        // or no match, it returns 0, the same value as a guard in slot 0. If two guards share a
        // goods id, the first in list order wins.
        int index = 0;
        if (Global.Data == null || Global.Data.roleData == null)
        {
            return 0;
        }
        int id = FindCurGuard();
        if (id > 0)
        {
            // This list is dereferenced without a null check; Global.Data was verified above, so
            // bag 1008 always yields a list here.
            List<GoodsData> goodsDataList = GetGoodsDataListByBagID(1008);
            for (int i = 0; i < goodsDataList.Count; i++)
            {
                GoodsData gd = goodsDataList[i];
                if (gd != null)
                {
                    if (gd.GoodsID == id)
                    {
                        index = gd.BagIndex;
                        break;
                    }
                }
            }
        }
        return index;
    }

    /// <summary>
    /// 当前装备的守护的守护石
    /// </summary>
    public static List<GoodsData> GetCurSoulStone()
    {
        // The worn guard's slot picks its stone bag, so a guard in slot 2 reads bag 1011.
        int index = FindCurGuardIndex();
        return GetCurSoulStone(index);
    }

    //获取当前穿戴守护
    public static GoodsData GetCurGuard()
    {
        GoodsData gd = null;
        // Matches by goods id, while GetCurGuardID matches by slot index. The two agree only while
        // roleData's id and slot are kept in step, which SetCurGuardID does from the id.
        List<GoodsData> goodsDataList = GetGoodsDataListByBagID(1008);
        for (int i = 0; i < goodsDataList.Count; i++)
        {
            GoodsData goodsData = goodsDataList[i];
            if (goodsData != null)
            {
                if(goodsData.GoodsID == Global.Data.roleData.ElementGuardGoodsId)
                {
                    gd = goodsData;
                    break;
                }
            }
        }
        return gd;
    }

    //获取当前穿戴守护ID
    public static int GetCurGuardID()
    {
        int gid = 0;
        List<GoodsData> goodsDataList = GetGoodsDataListByBagID(1008);
        // The first guard in list order whose BagIndex equals the stored slot supplies the id; an
        // empty slot gives 0.
        for (int i = 0; i < goodsDataList.Count; i++)
        {
            GoodsData goodsData = goodsDataList[i];
            if (goodsData != null)
            {
                if (goodsData.BagIndex == Global.Data.roleData.ElementGuardSlotIndex)
                {
                    gid = goodsData.GoodsID;
                    break;
                }
            }
        }
        return gid;
    }

    //设置穿戴守护ID
    public static void SetCurGuardID(RoleData roleData, int id)
    {
        // Only ElementGuardSlotIndex on the given roleData is written; ElementGuardGoodsId is left
        // to the caller. The list still comes from Global.Data. When no guard has the id, the slot
        // stays unchanged.
        List<GoodsData> goodsDataList = GetGoodsDataListByBagID(1008);
        for (int i = 0; i < goodsDataList.Count; i++)
        {
            GoodsData goodsData = goodsDataList[i];
            if (goodsData != null)
            {
                if (goodsData.GoodsID == id)
                {
                    roleData.ElementGuardSlotIndex = goodsData.BagIndex;
                    break;
                }
            }
        }
    }

    //通过物品数据ID获取守护
    public static GoodsData GetCurGuard(long id)
    {
        // Matches the per-item database Id rather than the goods id. Because of the overloads, a
        // long argument selects this method and an int argument selects the slot-index version
        // below.
        GoodsData gd = null;
        List<GoodsData> goodsDataList = GetGoodsDataListByBagID(1008);
        for (int i = 0; i < goodsDataList.Count; i++)
        {
            GoodsData goodsData = goodsDataList[i];
            // Unlike the other lookups, there is no null check here, so a null entry in the guard
            // bag throws.
            if (goodsData.Id == id)
            {
                gd = goodsData;
                break;
            }
        }
        return gd;
    }

    /// <summary>
    /// 通过守护索引得到整个守护数据
    /// </summary>
    public static GoodsData GetCurGuard(int index)
    {
        // Returns the guard in slot index of bag 1008, or null if that slot is empty.
        GoodsData gd = null;
        List<GoodsData> goodsDataList = GetGoodsDataListByBagID(1008);
        for (int i = 0; i < goodsDataList.Count; i++)
        {
            GoodsData goodsData = goodsDataList[i];
            if (goodsData != null && goodsData.BagIndex == index)
            {
                gd = goodsData;
                break;
            }
        }
        return gd;
    }

    /// <summary>
    /// 获取当前穿戴守护的守护石
    /// </summary>
    public static GoodsData GetCurStone(int type, int index)
    {
        // Returns the item in slot index of bag type, or null when the slot is empty.
        // GetIndexByADStone relies on that null to detect gaps. An unknown bag id gives a null
        // list, and reading its Count throws.
        GoodsData gd = null;
        List<GoodsData> goodsDataList = GetGoodsDataListByBagID(type);
        for (int i = 0; i < goodsDataList.Count; i++)
        {
            GoodsData goodsData = goodsDataList[i];
            if (goodsData != null)
            {
                if (goodsData.BagIndex == index)
                {
                    gd = goodsData;
                    break;
                }
            }
        }
        return gd;
    }

    /// <summary>
    /// 通过型号，得到装备着的守护石
    /// </summary>
    public static List<GoodsData> GetCurSoulStone(int index)
    {
        // GetGuardTypeByGoodsId never returns a negative value, so this always reads a bag;
        // unknown indices read the main bag, id 0.
        int beiBaoId = GetGuardTypeByGoodsId(index);
        if (beiBaoId >= 0)
        {
            return GetGoodsDataListByBagID(beiBaoId);
        }
        return new List<GoodsData>();
    }

    //判断背包是否可用
    public static bool IsBagFull(int type = 0, int usePosNum = 1)
    {
        // Returns true when usePosNum more slots do not fit. The main bag compares the request
        // with GetBackEmptyCount, bags 2001 and 2000 delegate to their own checks, and other bags
        // compare item count plus request with m_size.
        bool isFull = false;
        if (type == 0)
        {
            int count = GetBackEmptyCount();
            if (usePosNum > count)
            {
                isFull = true;
            }
        }
        else
        {
            if (type == 2001)
            {
                return !IsZhongShenCangKuAvailable(usePosNum);
            }

            if (type == 2000)
            {
                return !IsJingLingCangKuAvailable(usePosNum);
            }

            List<GoodsData> tempList = GetGoodsDataListByBagID(type);
            BagGridData tempBGVO = Global.Data.roleData.GetCangKuByID(type);
            if (tempList != null && tempBGVO != null)
            {
                // Example: 18 items in a bag of size 20 with a request of 2 gives not full, while
                // a request of 3 gives full. An unknown bag, or one with no record, reports not
                // full.
                isFull = (tempList.Count + usePosNum <= tempBGVO.m_size) ? false : true;
            }
        }
        return isFull;
    }
}
