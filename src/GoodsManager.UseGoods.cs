/*
 * Resolves inlaid gems, builds maps of worn items for the local role, a viewed role and mounts,
 * and sends a use request either to equipping or to consuming an item. Equipping runs from
 * ToUseGoods1 through building an unload list and a bag-space check into ChuanChengHandle.
 * ChuanChengHandle either prompts for inheritance, with the type chosen by GetInheritType and the
 * wording by ChuanChengHintStr, or calls HandleEquip to unload the old pieces before loading the
 * new one. The worn-item maps on Super.GData are cleared and refilled in place, so the local and
 * other-role builders share RoleUsingGoodsDataList. The Update methods only patch entries that a
 * builder already added.
 */
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.UIEngine;
using Server.Data;
using Server.Tools;



public partial class GoodsManager
{
    // 通过宝石的数据库ID获取其详细信息
    public static GoodsData GetBaoShiDataByID(long id, bool isSelfData = true, string gem = "", int gemIndex = -1)
    {
        // usingList stays null when another role's data is absent and no gem is returned from the
        // gem string, so the method falls to the empty-list check below and returns null.
        List<GoodsData> usingList = null;
        if (!isSelfData)
        {
            if (Super.GData != null && Super.GData.OtherRoleData != null)
            {
                usingList = Super.GData.OtherRoleData.UsingGemGoodsList;
            }
            else
            {
                // Used only when no other-role data is loaded. gem is a '|'-separated list of item
                // config IDs, and only the entry at position gemIndex is used. For example, gem
                // "0|4021|0" with gemIndex 1 yields a new GoodsData carrying only GoodsID 4021,
                // and id is ignored.
                if (!string.IsNullOrEmpty(gem))
                {
                    string[] gems = gem.Split('|');

                    if (gems != null && gems.Length > 0)
                    {
                        for (int i = 0; i < gems.Length; i++)
                        {
                            // Every entry up to the match is parsed, so int.Parse throws on an
                            // empty or non-numeric entry even before gemIndex is reached.
                            int gemGoodsID = int.Parse(gems[i]);
                            // An ID of zero or less at gemIndex is not returned, so the loop runs
                            // out and the method ends with null.
                            if (gemGoodsID > 0 && i == gemIndex)
                            {
                                GoodsData gdata = new GoodsData();
                                gdata.GoodsID = gemGoodsID;
                                return gdata;
                            }
                        }
                    }
                }
            }

        }
        else
        {
            // The local role's gem list is matched below by database Id, not by config GoodsID.
            usingList = Global.Data.roleData.UsingGemGoodsList;
        }

        if (usingList == null || usingList.Count <= 0)
        {
            return null;
        }
        // This is a linear scan, and the first entry whose Id equals id wins if there are
        // duplicates.
        foreach (GoodsData goodsData in usingList)
        {
            if (goodsData.Id == id)
            {
                return goodsData;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取一件物品的宝石镶嵌情况
    /// </summary>
    public static Dictionary<int, long> GetBaoShiInfo(GoodsData data)
    {
        // Returns a map parsed from Jewellist, or null when the item is null or its list is empty.
        // Categories 9, 1000, 1001 and 1002 use "key,value" entries, so "2,7001|4,7002" gives
        // {2:7001, 4:7002}. Other categories, or a missing config row, use plain numbers keyed by
        // their order, so "7001|7002" gives {0:7001, 1:7002}.
        if (data == null)
        {
            return null;
        }
        string fullBaoShiInfo = data.Jewellist;
        if (string.IsNullOrEmpty(fullBaoShiInfo))
        {
            return null;
        }
        string[] strs = fullBaoShiInfo.Split('|');
        int count = 0;
        Dictionary<int, long> dict = new Dictionary<int, long>();

        if (strs != null && strs.Length > 0)
        {
            GoodVO goodData = ConfigVO<GoodVO>.Instance.GetData(data.GoodsID);
            if (goodData != null)
            {
                if (goodData.Categoriy == 9 || goodData.Categoriy == 1000 || goodData.Categoriy == 1001 || goodData.Categoriy == 1002)
                {
                    int temp;
                    for (int i = 0; i < strs.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(strs[i]))
                        {
                            // Entries that do not split into exactly two parts are skipped, and a
                            // repeated key keeps its first value. int.Parse and long.Parse still
                            // throw on non-numeric parts.
                            string[] temps = strs[i].Split(',');
                            if (temps != null && temps.Length == 2)
                            {
                                temp = int.Parse(temps[0]);
                                long val = long.Parse(temps[1]);
                                if (!dict.ContainsKey(temp))
                                {
                                    dict.Add(temp, val);
                                }
                            }
                        }
                    }
                    // The pair format returns here, so the positional loop below never runs for
                    // these categories.
                    return dict;
                }
            }

            // Every entry must parse as a long, so an empty entry, such as one left by a trailing
            // '|', makes long.Parse throw.
            for (int i = 0; i < strs.Length; i++)
            {
                long diamondInfo = long.Parse(strs[i]);
                dict.Add(count++, diamondInfo);
            }
        }
        return dict;
    }

    /// <summary>
    /// Rebuilds the viewed role's worn-item map into the same RoleUsingGoodsDataList that
    /// GetUsingGoodsDataList fills for the local role, so a dictionary returned by either is
    /// overwritten by the next call to the other. Unlike the local builder, it keeps mount
    /// equipment. A missing OtherRoleData yields a fresh empty dictionary and leaves the shared one
    /// untouched.
    /// </summary>
    public static Dictionary<long, GoodsData> GetOtherUsingGoodsDataList()
    {
        if (Super.GData.OtherRoleData == null)
        {
            return new Dictionary<long, GoodsData>();
        }

        if (Super.GData.RoleUsingGoodsDataList == null)
        {
            Super.GData.RoleUsingGoodsDataList = new Dictionary<long, GoodsData>();
        }

        Super.GData.RoleUsingGoodsDataList.Clear();
        for (int i = 0; i < Super.GData.OtherRoleData.GoodsDataList.Count; i++)
        {
            if (Super.GData.OtherRoleData.GoodsDataList[i].Using > 0)
            {
                // Assigning through the indexer lets a later entry with the same Id replace an
                // earlier one instead of throwing.
                Super.GData.RoleUsingGoodsDataList[Super.GData.OtherRoleData.GoodsDataList[i].Id] = Super.GData.OtherRoleData.GoodsDataList[i];
            }
        }
        return Super.GData.RoleUsingGoodsDataList;
    }

    /// <summary>
    /// Makes the same selection as GetOtherUsingGoodsDataList, but into a new dictionary on each
    /// call. It touches no shared state and also guards against a null or empty GoodsDataList.
    /// </summary>
    public static Dictionary<long, GoodsData> GetOtherEquipDataList()
    {
        Dictionary<long, GoodsData> result = new Dictionary<long, GoodsData>();
        if (Super.GData.OtherRoleData == null ||
            Super.GData.OtherRoleData.GoodsDataList == null ||
            Super.GData.OtherRoleData.GoodsDataList.Count <= 0)
        {
            return result;
        }
        for (int i = 0; i < Super.GData.OtherRoleData.GoodsDataList.Count; i++)
        {
            if (Super.GData.OtherRoleData.GoodsDataList[i].Using > 0)
            {
                result[Super.GData.OtherRoleData.GoodsDataList[i].Id] = Super.GData.OtherRoleData.GoodsDataList[i];
            }
        }

        return result;
    }

    /// <summary>
    /// Rebuilds Super.GData.MountUsingGoodsDataList from the local role's worn items that
    /// EquipManager.IsMountEquip accepts; GetUsingGoodsDataList takes the rest. The dictionary is
    /// cleared and reused, so earlier references see the new contents.
    /// </summary>
    public static Dictionary<long, GoodsData> GetMountUsingGoodsDataList()
    {
        if (Global.Data.roleData.GoodsDataList == null)
        {
            return new Dictionary<long, GoodsData>();
        }
        if (Super.GData.MountUsingGoodsDataList != null)
            Super.GData.MountUsingGoodsDataList.Clear();

        if (Super.GData.MountUsingGoodsDataList == null)
            Super.GData.MountUsingGoodsDataList = new Dictionary<long, GoodsData>();
        for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
        {
            if (Global.Data.roleData.GoodsDataList[i] != null && Global.Data.roleData.GoodsDataList[i].Using > 0)
            {
                if (!EquipManager.IsMountEquip(Global.Data.roleData.GoodsDataList[i]))
                {
                    continue;
                }
                long dbID = Global.Data.roleData.GoodsDataList[i].Id;

                // Duplicate database Ids collapse to the last matching item in GoodsDataList
                // order.
                if (Super.GData.MountUsingGoodsDataList.ContainsKey(dbID))
                {
                    Super.GData.MountUsingGoodsDataList[dbID] = Global.Data.roleData.GoodsDataList[i];
                }
                else
                {
                    Super.GData.MountUsingGoodsDataList.Add(dbID, Global.Data.roleData.GoodsDataList[i]);
                }
            }
        }
        return Super.GData.MountUsingGoodsDataList;
    }

    /// <summary>
    /// Replaces an entry only if the item's Id is already in the mount map and never adds new
    /// items. GetMountUsingGoodsDataList must therefore have run first, so that the map exists.
    /// </summary>
    public static void UpdateMountUsingGoodsDataList(GoodsData gd)
    {
        if (gd == null)
        {
            return;
        }
        if (Super.GData.MountUsingGoodsDataList.ContainsKey(gd.Id))
        {
            Super.GData.MountUsingGoodsDataList[gd.Id] = gd;
        }
    }


    /// <summary>
    /// Rebuilds the shared RoleUsingGoodsDataList from the local role's worn items, skipping null
    /// entries and mount equipment. If GoodsDataList is null, a fresh empty dictionary is returned
    /// and the shared map keeps its previous contents.
    /// </summary>
    public static Dictionary<long, GoodsData> GetUsingGoodsDataList()
    {
        if (Global.Data.roleData.GoodsDataList == null)
        {
            return new Dictionary<long, GoodsData>();
        }
        if (Super.GData.RoleUsingGoodsDataList != null)
            Super.GData.RoleUsingGoodsDataList.Clear();

        if (Super.GData.RoleUsingGoodsDataList == null)
            Super.GData.RoleUsingGoodsDataList = new Dictionary<long, GoodsData>();
        for (int i = 0; i < Global.Data.roleData.GoodsDataList.Count; i++)
        {
            if (Global.Data.roleData.GoodsDataList[i] != null && Global.Data.roleData.GoodsDataList[i].Using > 0)
            {
                if (EquipManager.IsMountEquip(Global.Data.roleData.GoodsDataList[i]))
                {
                    continue;
                }
                long dbID = Global.Data.roleData.GoodsDataList[i].Id;

                if (Super.GData.RoleUsingGoodsDataList.ContainsKey(dbID))
                {
                    Super.GData.RoleUsingGoodsDataList[dbID] = Global.Data.roleData.GoodsDataList[i];
                }
                else
                {
                    Super.GData.RoleUsingGoodsDataList.Add(dbID, Global.Data.roleData.GoodsDataList[i]);
                }
            }
        }
        return Super.GData.RoleUsingGoodsDataList;
    }


    /// <summary>
    /// Works on a list the caller supplies, using the same worn and non-mount filter, and also
    /// drops entries whose Id is 0 or below. The result is a new dictionary on each call.
    /// </summary>
    public static Dictionary<long, GoodsData> GetUsingGoodsDataList(List<GoodsData> goodsList)
    {
        Dictionary<long, GoodsData> dict = new Dictionary<long, GoodsData>();
        if (goodsList == null)
        {
            return dict;
        }

        for (int i = 0; i < goodsList.Count; i++)
        {
            if (goodsList[i].Using > 0)
            {
                if (EquipManager.IsMountEquip(goodsList[i]))
                {
                    continue;
                }
                long id = goodsList[i].Id;
                if (id > 0)
                {
                    if (dict.ContainsKey(id))
                    {
                        dict[id] = goodsList[i];
                    }
                    else
                    {
                        dict.Add(id, goodsList[i]);
                    }
                }
            }
        }
        return dict;
    }

    /// <summary>
    /// Patches an existing entry in RoleUsingGoodsDataList in place and ignores an Id that is not
    /// already present, so one of the builders must have filled the map first.
    /// </summary>
    public static void UpdateRoleUsingGoodsDataList(GoodsData gd)
    {
        if (gd == null)
        {
            return;
        }
        if (Super.GData.RoleUsingGoodsDataList.ContainsKey(gd.Id))
        {
            Super.GData.RoleUsingGoodsDataList[gd.Id] = gd;
        }
    }


    /// <summary>
    /// Finds the bag item by database Id, sets GEquipTips.CompareTipLeftAndRight from the config
    /// HandType, then hands the item to ToUseGoods. An unknown Id or a missing config row does
    /// nothing.
    /// </summary>
    public static void ToUseGoodsDBId(long goodsDBId, bool needCheck = true)
    {
        GoodsData goodsData = GoodsManager.GetGoodsDataByDbID(goodsDBId);
        if (goodsData != null)
        {
            GoodVO tempGd = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
            if (tempGd == null)
            {
                return;
            }

            // A HandType 2 item fits either slot. An empty right slot picks 1, otherwise an empty
            // left slot picks 0, otherwise the weaker slot by GetEquipZhanLi is picked. For
            // example, left 1200 and right 1500 picks 0, and a tie picks 1.
            if (tempGd.HandType == 2)
            {
                GoodsData usingWeaponL = AldaRix.GameFramework.Logic.Super.FindUsingEuip(tempGd.Categoriy, 0);
                GoodsData usingWeaponR = AldaRix.GameFramework.Logic.Super.FindUsingEuip(tempGd.Categoriy, 1);
                if (usingWeaponR == null)
                {
                    GEquipTips.CompareTipLeftAndRight = 1;
                }
                else if (usingWeaponL == null)
                {
                    GEquipTips.CompareTipLeftAndRight = 0;
                }
                else
                {
                    double zhanLiL = GoodsManager.GetEquipZhanLi(usingWeaponL);
                    double zhanLiR = GoodsManager.GetEquipZhanLi(usingWeaponR);
                    if (zhanLiL < zhanLiR)
                    {
                        GEquipTips.CompareTipLeftAndRight = 0;
                    }
                    else
                    {
                        GEquipTips.CompareTipLeftAndRight = 1;
                    }
                }
            }
            else if (tempGd.HandType == 0)
            {
                // HandType 0 and 1 pin the side to 0 and 1. Any other HandType leaves the value
                // set by the previous call.
                GEquipTips.CompareTipLeftAndRight = 0;
            }
            else if (tempGd.HandType == 1)
            {
                GEquipTips.CompareTipLeftAndRight = 1;
            }
            GoodsManager.ToUseGoods(goodsData, needCheck);
        }
    }

    /// <summary>
    /// Entry point for using an item. With needCheck it runs the gates below in order and stops at
    /// the first failure, some of which show a hint. Categories 0 to 32 then take the equip path,
    /// and everything else takes the consume path, which also requires Super.IsDisableUsingGoods to
    /// be false. action receives false when the batch window opens and true just before a single
    /// use request is sent.
    /// </summary>
    public static void ToUseGoods1(GoodsData goodsData, bool needCheck = true, bool isBatchUse = false, Action<bool> action = null)
    {
        if (goodsData == null) return;

        #region 使用时的条件判断检查
        if (needCheck)
        {
            if (!CanUseGoods(goodsData.GoodsID))
            {
                return;
            }
            if (!CanDirectUseGoods(goodsData.GoodsID))
            {
                return;
            }
            // This is the only gate that is given the batch flag and the callback.
            if (!CheckExpBuffer(goodsData, needCheck, isBatchUse, action))
            {
                return;
            }
            if (!CheckBuffer(goodsData))
            {
                return;
            }
            if (!Global.Data.GameScene.CurrentMapData.CanMapUseGoods(goodsData.GoodsID))
            {
                //是否当前场所可用此物品  false表示不可用。
                Super.HintMainText(Localization.Get("STR_DANGQIANCHANGJINGWUFA2136"));
                return;
            }
            if (!EquipManager.IsCanUseJueXing(goodsData))
            {
                Super.HintMainText(TMUITool.GetStringByLocalization("STR_EQUIPTIPS_SHENGELIMIT"));
                return;
            }

            // Config IDs 1300 and 1301 are refused when the role's COUNTRY property equals 7.
            if (goodsData.GoodsID == 1300 || goodsData.GoodsID == 1301)
            {
                //泪水和凡人泪水
                if (Global.GetCurrentRoleProp((int)RolePropType.Prop, (int)PropIndex.COUNTRY) == 7)
                {
                    Super.HintMainText(Localization.Get("STR_NINDEWUQIXINGYUN2137"));
                    return;
                }
            }
        }
        #endregion

        GoodVO tempGoodData = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);

        if (tempGoodData == null)
        {
            return;
        }
        int categoriy = tempGoodData.Categoriy;
        // Categories 11 to 25 are looked up by FindWuQi with action type and hand type, and the
        // rest by FindEquip with category alone. The returned list is read below without a null
        // check.
        if (categoriy >= 0 && categoriy < 33) //装装备
        {
            int actionType = tempGoodData.ActionType;
            int handType = tempGoodData.HandType;
            List<GoodsData> usingGoodsList = null;
            //装备的时候找特定的装备，因为actiontype可能不同
            if (categoriy >= 11 && categoriy <= 25)
            {
                //武器
                usingGoodsList = AldaRix.GameFramework.Logic.Super.FindWuQi(categoriy, actionType, handType);
            }
            else
            {
                usingGoodsList = AldaRix.GameFramework.Logic.Super.FindEquip(categoriy, false);
            }
            // Categories 9 and 10 skip this check. For the rest, free bag slots must be at least
            // the number of pieces currently worn, so 2 worn pieces and 1 free slot stop the equip
            // with a hint.
            if (categoriy != 10 && categoriy != 9)
            {
                //装备时，必须保证背包里有多余的位置
                int unloadCount = GetBaoGuoSpaceCount();
                if (unloadCount < usingGoodsList.Count)
                {
                    Super.HintMainText(StringUtil.substitute(Localization.Get("STR_BEIBAOYIMANQINGXIAN78")));// 卸载后背包已满，请清理背包
                    return;
                }
            }
            // curUnloadDataList is a static list reused across calls. It is cleared here and the
            // same reference is passed to ChuanChengHandle, so a later equip empties a list that
            // an earlier caller may still hold.
            if (curUnloadDataList != null)
            {
                curUnloadDataList.Clear();
            }

            if (curUnloadDataList == null)
                curUnloadDataList = new List<GoodsData>();
            for (int i = 0; i < usingGoodsList.Count; i++)
            {
                if (usingGoodsList[i] != null)
                {
                    // Only pieces with Using == 1 are queued for unload. Except in category 6 or
                    // for a HandType 2 piece, each queued piece is given the new item's BagIndex,
                    // the same index HandleEquip later passes to UnloadEquip.
                    int tempIndex = goodsData.BagIndex;
                    if (usingGoodsList[i].Using == 1)
                    {
                        GoodVO data = ConfigVO<GoodVO>.Instance.GetData(usingGoodsList[i].GoodsID);
                        int curHandType = data.HandType;
                        if (categoriy != 6 && curHandType != 2)
                        {
                            usingGoodsList[i].BagIndex = tempIndex;
                        }
                        //卸载
                        curUnloadDataList.Add(usingGoodsList[i]);
                    }
                }
            }
            // Only an item that is not already worn is equipped. An item with any other Using
            // value stops here once the unload list is built.
            if (goodsData.Using == 0)
            {
                //穿装备
                double zhanliMax = 0;
                // The inheritance source is the queued piece whose BagIndex equals
                // FindEquipBagIndex for this category and hand type. It falls back to the first
                // queued piece, or stays null when nothing is worn.
                GoodsData zhanliMaxGoodsData = null;
                if (curUnloadDataList != null && curUnloadDataList.Count > 0)
                {
                    for (int i = 0; i < curUnloadDataList.Count; i++)
                    {
                        double zhanli = GoodsManager.GetEquipZhanLi(curUnloadDataList[i]);
                        if (zhanli > zhanliMax)
                        {
                            zhanliMax = zhanli;
                        }

                        if (curUnloadDataList[i].BagIndex == AldaRix.GameFramework.Logic.Super.FindEquipBagIndex(categoriy, handType))
                        {
                            zhanliMaxGoodsData = curUnloadDataList[i];
                        }
                    }
                }
                if (zhanliMaxGoodsData == null && curUnloadDataList != null && curUnloadDataList.Count > 0)
                {
                    zhanliMaxGoodsData = curUnloadDataList[0];
                }
                // With a null source, ChuanChengHandle equips directly without any prompt.
                ChuanChengHandle(zhanliMaxGoodsData, goodsData, curUnloadDataList);
            }

        }
        else if (!Super.IsDisableUsingGoods())
        {
            #region  物品使用
            GoodsData gd = goodsData;
            if (gd != null)
            {
                // A using mode above 0 selects the use branch. A mode of 0 or less falls through
                // to the acquisition branch at the end.
                bool canUse = GetGoodsUsingModeByGoodsID(gd.GoodsID) > 0;
                if (canUse)
                {
                    // A cooling-down item only posts an error message naming the item, and action
                    // is not called.
                    if (!GoodsCoolDown(gd.GoodsID))
                    {
                        //是否在冷却中
                        if (categoriy == 122) // 宝箱
                        {
                            // Category 122 items can only be opened when the map's scene UI class
                            // is Normal. A stack of more than one with isBatchUse opens the batch
                            // window. Otherwise the server is asked for the treasure info of this
                            // database Id.
                            if (Global.GetMapSceneUIClass() == SceneUIClasses.Normal)
                            {
                                if (isBatchUse && gd.GCount > 1)
                                {
                                    if (action != null)
                                    {
                                        action(false);
                                    }
                                    TMTools.ShowPiliangUseWindow(gd.Id, TipUserBtnType.ShiYong, 0, gd);
                                }
                                else
                                {
                                    if (action != null)
                                    {
                                        action(true);
                                    }
                                    GameInstance.Game.CMD_SPR_GET_TREASUREINFO_Request(gd.Id);
                                }
                            }
                            else
                            {
                                Super.HintMainText(Localization.Get("STR_BENDITUWUFASHI2139"));
                            }
                        }
                        else
                        {
                            // A positive GlUI opens that window for the item instead of sending a
                            // use request, whether or not batch use was asked for, and action is
                            // not called.
                            if (tempGoodData.GlUI > 0)
                            {
                                UseGoodsOpenUI((E_UIWindows_Type)tempGoodData.GlUI, tempGoodData);
                            }
                            else
                            {
                                if (isBatchUse && gd.GCount > 1)
                                {
                                    if (action != null)
                                    {
                                        action(false);
                                    }
                                    TMTools.ShowPiliangUseWindow(gd.Id, TipUserBtnType.ShiYong, 0, gd);
                                }
                                else
                                {
                                    if (action != null)
                                    {
                                        action(true);
                                    }


                                    // A single use always sends a count of 1 together with both
                                    // the database Id and the config ID.
                                    GameInstance.Game.SpriteUseGoods(gd.Id, gd.GoodsID, 1);
                                }
                            }
                        }
                    }
                    else
                    {
                        string goodName = GoodVOLogic.GetGoodsNameByID(gd.GoodsID, false);
                        GGameInfocs.AddGameInfoMessage(GameInfoTypeIndexes.Error, ShowGameInfoTypes.ErrAndBox, StringUtil.substitute(Localization.Get("STR_ZAILENGQUEZHONGWUFA2140"), goodName));
                    }
                }
                else //不可使用，但是可以去获得
                {
                    // When the using-mode check fails, a configured GlUI screen opens through
                    // PlayZoneRoot. With GlUI 0 nothing happens.
                    int glUI = tempGoodData.GlUI;
                    if (glUI > 0)
                    {
                        Super.GData.PlayZoneRoot.ToShowUI(glUI, gd.GoodsID);
                    }
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// Decides whether swapping curData for loadData needs an inheritance prompt. A prompt appears
    /// only when the inheritance feature is open, a worn piece exists and at least one carry-over
    /// applies. The carry-overs are a higher forge level, a higher append level, refining on a
    /// piece of the same category and action type, inlaid gems, or a higher awakening level.
    /// Otherwise the item is equipped directly through HandleEquip.
    /// </summary>
    private static void ChuanChengHandle(GoodsData curData, GoodsData loadData, List<GoodsData> unloadList)
    {
        GoodVO loadNewGd = ConfigVO<GoodVO>.Instance.GetData(loadData.GoodsID);
        if (loadNewGd == null)
        {
            return;
        }
        if (GongnengYugaoMgr.IsGongNengOpened(GongNengIDs.ChuanChen))
        {
            //第一步先判断，装备中强化等级，追加等级，精炼属性，宝石、觉醒这几种情况是否存在，只有存在的情况下才需要显示传承提示
            if (curData != null)
            {
                List<GoodsData> gems = HasGem(curData);
                bool level = curData.Forge_level > loadData.Forge_level;
                bool zhuiJiaLv = curData.AppendPropLev > loadData.AppendPropLev;
                bool baoshi = gems != null && gems.Count > 0;
                bool jingLian = false;
                GoodVO tempData = ConfigVO<GoodVO>.Instance.GetData(curData.GoodsID);
                if (tempData != null)
                {
                    jingLian = HasJingLianProperty(curData) && tempData.Categoriy == loadNewGd.Categoriy && tempData.ActionType == loadNewGd.ActionType;
                }
                bool awaken = curData.EquipAwakeLevel > loadData.EquipAwakeLevel;
                int maxSuitID = 0;
                int awakenSetID = 0;
                #region 觉醒等级判断
                // EquipJueXingLimit is read as comma-separated fields. Field 0 becomes awakenSetID
                // when there are at least two fields, and field 1 becomes maxSuitID when there are
                // at least three. Fields that fail to parse leave 0.
                string strParam = ConfigSystemParam.GetSystemParamByName("EquipJueXingLimit");
                if (!string.IsNullOrEmpty(strParam) && strParam.Contains(","))
                {
                    string[] day = strParam.Split(',');
                    if (day != null)
                    {
                        if (day.Length > 2)
                        {
                            int.TryParse(day[1], out maxSuitID);
                        }
                        if (day.Length > 1)
                        {
                            int.TryParse(day[0], out awakenSetID);
                        }
                    }
                }
                GoodVO loadGd = ConfigVO<GoodVO>.Instance.GetData(loadData.GoodsID);
                if (loadGd != null)
                {
                    // Awakening does not carry over to a target whose SuitID is below awakenSetID.
                    // For example, "5,10,1" gives awakenSetID 5, so a target with SuitID 3 drops
                    // the awaken flag while one with SuitID 5 keeps it.
                    if (loadGd.SuitID < awakenSetID)
                    {
                        awaken = false;
                    }
                }

                #endregion
                // The hint text is built before the type is known and is used only when a prompt
                // is shown.
                string hint = ChuanChengHintStr(level, zhuiJiaLv, jingLian, baoshi, awaken);

                Inherit_Type ct = GetInheritType(level, zhuiJiaLv, jingLian, baoshi, awaken);
                if (ct == Inherit_Type.None)
                {
                    //都不存在的时候不需要弹出框
                    HandleEquip(loadData, unloadList);
                }
                else
                {
                    // The prompt receives both items, the unload list, the hint and the
                    // inheritance type, with false as the final argument.
                    SetChuanCheng(loadData, curData, unloadList, hint, ct, false);
                }
            }
            else
            {
                HandleEquip(loadData, unloadList);
            }
        }
        else
        {
            HandleEquip(loadData, unloadList);
        }
    }


    /// <summary>
    /// Performs the actual swap. The item is looked up again by database Id, and nothing happens if
    /// it is no longer found or has no config row. Each old piece is unloaded with the new item's
    /// BagIndex and category, and only then does LoadEquip put on the new one.
    /// </summary>
    private static void HandleEquip(GoodsData loadData, List<GoodsData> unloadDataList)
    {
        GoodsData handleGD = GoodsManager.GetGoodsDataByDbID(loadData.Id);
        if (handleGD != null)
        {
            GoodVO gd = ConfigVO<GoodVO>.Instance.GetData(loadData.GoodsID);
            if (gd == null)
            {
                return;
            }

            int categoriy = gd.Categoriy;
            int handType = gd.HandType;
            if (unloadDataList != null && unloadDataList.Count > 0)
            {
                for (int j = 0; j < unloadDataList.Count; j++)
                {
                    //1.卸载旧装备
                    UnloadEquip(unloadDataList[j], loadData.BagIndex, categoriy);
                }
            }

            LoadEquip(loadData, categoriy, handType);
        }
    }
    /// <summary>
    /// Joins the localized carry-over names in a fixed order (forge, append, refining, awakening,
    /// gems) into the {0} slot of the confirmation format. Each kind after the first uses its
    /// alternate key, chosen because temp is above 0. For example, forge plus gems gives
    /// STR_QIANGHUADENGJI130 followed by STR_YIJIBAOSHI135 rather than STR_XIANGQIANBAOSHI136.
    /// </summary>
    private static string ChuanChengHintStr(bool level, bool zhuiJiaLv, bool jingLian, bool baoShi, bool awaken)
    {
        StringBuilder sb = new StringBuilder();
        int temp = 0;
        if (level)
        {
            sb.Append(Localization.Get("STR_QIANGHUADENGJI130"));
            temp++;
        }
        if (zhuiJiaLv)
        {
            sb.Append(temp > 0 ? Localization.Get("STR_ZHUIJIADENGJI131") : Localization.Get("STR_ZHUIJIADENGJI132"));
            temp++;
        }
        if (jingLian)
        {
            sb.Append(temp > 0 ? Localization.Get("STR_JINGLIANSHUXING133") : Localization.Get("STR_JINGLIANSHUXING134"));
            temp++;
        }
        if (awaken)
        {
            sb.Append(temp > 0 ? Localization.Get("STR_JUEXINGDENGJI245") : Localization.Get("STR_JUEXINGDENGJI246"));
            temp++;
        }
        if (baoShi)
        {
            sb.Append(temp > 0 ? Localization.Get("STR_YIJIBAOSHI135") : Localization.Get("STR_XIANGQIANBAOSHI136"));
            temp++;
        }
        string format = Localization.Get("STR_SHIFOUJIANGJIUZHUANGBEI137");
        return string.Format(format, sb.ToString());
    }

    //获取继承的类型
    public static Inherit_Type GetInheritType(bool level, bool zhuiJiaLv, bool jingLian, bool baoShi, bool awaken)
    {
        // Maps the flags to an Inherit_Type by branching on level, then append, then refining,
        // then awakening, giving one value per combination of these four. Gems count only when all
        // four are false, which yields Gem, and all five false yields None. For example, level and
        // awaken alone give Strength_Awake, and level plus gems gives Strength, because gems are
        // dropped once another flag is set.
        if (level)
        {
            if (zhuiJiaLv)
            {
                if (jingLian)
                {
                    if (awaken)
                    {
                        return Inherit_Type.Strength_ZhuiJia_Refining_Awake;
                    }
                    else
                    {
                        return Inherit_Type.Strength_ZhuiJia_Refining;
                    }
                }
                else
                {
                    if (awaken)
                    {
                        return Inherit_Type.Strength_ZhuiJia_Awake;
                    }
                    else
                    {
                        return Inherit_Type.Strenth_ZhuiJia;
                    }
                }
            }
            else
            {
                if (jingLian)
                {
                    if (awaken)
                    {
                        return Inherit_Type.Strength_Refining_Awake;
                    }
                    else
                    {
                        return Inherit_Type.Strength_Refining;
                    }
                }
                else
                {
                    if (awaken)
                    {
                        return Inherit_Type.Strength_Awake;
                    }
                    else
                    {
                        return Inherit_Type.Strength;
                    }
                }
            }
        }
        else
        {
            if (zhuiJiaLv)
            {
                if (jingLian)
                {
                    if (awaken)
                    {
                        return Inherit_Type.ZhuiJia_Refining_Awake;
                    }
                    else
                    {
                        return Inherit_Type.ZhuiJia_Refining;
                    }
                }
                else
                {
                    if (awaken)
                    {
                        return Inherit_Type.ZhuiJia_Awake;
                    }
                    else
                    {
                        return Inherit_Type.ZhuiJia;
                    }
                }
            }
            else
            {
                if (jingLian)
                {
                    if (awaken)
                    {
                        return Inherit_Type.Refining_Awake;
                    }
                    else
                    {
                        return Inherit_Type.Refining;
                    }
                }
                else
                {
                    if (awaken)
                    {
                        return Inherit_Type.AwakeLevel;
                    }
                    else if (baoShi)
                    {
                        return Inherit_Type.Gem;
                    }
                    // None is the only result that lets ChuanChengHandle equip without a prompt.
                    return Inherit_Type.None;
                }
            }
        }
    }
}
