/*
 * Static helpers that derive display and equipment facts from a RoleData snapshot, plus a few
 * lookups against the global current role and copy team. GetWeaponState resolves the weapon
 * animation state through a fixed priority chain: shown fashion weapons first, then awakening
 * weapons, then real equipped weapons (filtered through CanCoexist), then a per-occupation default
 * weapon from GetDefaultWeaponData. Default weapons are built once per occupation and kept in a
 * static dictionary shared by every call. The remaining methods are independent single-purpose
 * reads of names, guild, team, title, city ownership and role parameters.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;
using Server.Data;
using UnityEngine;

namespace AldaRix.GameEngine.GameCore
{
    /// <summary>
    /// 角色相关数据助手
    /// </summary>
    public static class RoleDataHelper
    {
        /// <summary>
        /// Filled lazily by GetDefaultWeaponData and never cleared here, so each caller for an
        /// occupation receives the same GoodsData instance, and a change made by one caller is seen
        /// by all later ones.
        /// </summary>
        private static Dictionary<int, GoodsData> DefaultWeapons = new Dictionary<int, GoodsData>();

        /// <summary>
        /// 获取神器五件套的模型测试
        /// </summary>
        public static List<int> GetShenQiData(RoleData roleData)
        {
            // Null means "no data"; callers must handle a null list.
            if (roleData.RoleCommonUseIntPamams == null)
            {
                return null;
            }

            // A missing key leaves level at 0, so the lookup then matches the Level 0 row.
            int level = 0;
            if (roleData.RoleCommonUseIntPamams.ContainsKey((int)RoleCommonUseIntParamsIndexs.MounQiangHuaLevel1))
            {
                level = roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.MounQiangHuaLevel1];
            }
            XmlNodeData data = null;
            XmlNodeData xml = XmlDataManager.GetXmlData("Config/ShenQi/DaTianShiLevelUp.xml");
            if (xml == null)
            {
                return null;
            }
            if (xml.NodeList == null)
            {
                return null;
            }
            // The loop never breaks, so if several rows match occupation and level, the last
            // matching row wins.
            for (int i = 0; i < xml.NodeList.Count; i++)
            {
                int occ = xml.NodeList[i].GetInt("Occupation");
                int lv = xml.NodeList[i].GetInt("Level");
                if (roleData.Occupation == occ && lv == level)
                {
                    data = xml.NodeList[i];
                }
            }

            if (data == null)
            {
                return null;
            }

            int Gone = data.GetInt("GoodsOne");
            int GTwo = data.GetInt("GoodsTwo");
            List<int> listTemp = new List<int>();
            // Equal IDs collapse to one entry: GoodsOne=5, GoodsTwo=5 gives [5]; 5 and 7 gives [5,
            // 7].
            if (Gone == GTwo)
            {
                listTemp.Add(Gone);
            }
            else
            {
                listTemp.Add(Gone);
                listTemp.Add(GTwo);
            }

            return listTemp;
        }

        /// <summary>
        /// 装备有武器
        /// </summary>
        public static bool HasWeaponEquiped(RoleData roleData)
        {
            if (roleData.GoodsDataList == null)
            {
                return false;
            }

            var goodsDataList = roleData.GoodsDataList;
            // Returns true for the first goods item that is in use, has config, falls in the
            // weapon category range, has a known hand type and a positive action type.
            for (int i = 0; i < goodsDataList.Count; i++)
            {
                if (goodsDataList[i].Using <= 0)
                {
                    continue;
                }

                var goodVO = ConfigVO<GoodVO>.Instance.GetData(goodsDataList[i].GoodsID);
                if (goodVO == null)
                {
                    continue;
                }

                // Together with the next check this keeps only categories in [WeaponSword,
                // WeaponEnd), relying on weapon categories being numbered consecutively in the
                // enum.
                if ((int)goodVO.Categoriy < (int)GoodsCategoriy.WeaponSword)
                {
                    continue;
                }

                if ((int)goodVO.Categoriy >= (int)GoodsCategoriy.WeaponEnd)
                {
                    continue;
                }

                if (goodVO.HandType <= (int)HandTypes.Unknown)
                {
                    continue;
                }

                if (goodVO.ActionType <= 0)
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取武器状态
        /// ISSUE #713 时装修改
        /// </summary>
        /// <returns></returns>
        public static WeaponStates GetWeaponState(RoleData roleData)
        {
            // K means "nothing resolved yet"; the equipped and default stages run only while the
            // state is still K.
            WeaponStates weaponState = WeaponStates.K;

            // Holds the fashion weapons shown through active surface entries; it drives the first
            // stage and is later passed to CanCoexist to filter real weapons.
            List<GoodsData> exceptGoodsList = new List<GoodsData>();

            #region 客户端武器展示控制时装武器

            if (roleData.surfaceList != null && roleData.GoodsDataList != null)
            {
                // A fashion weapon counts only if an active surface entry (state and goods_dbid
                // both positive) points at an in-use goods item by its Id.
                for (int index = 0; index < roleData.surfaceList.Count; index++)
                {
                    if (roleData.surfaceList[index].state <= 0 || roleData.surfaceList[index].goods_dbid <= 0)
                    {
                        continue;
                    }

                    for (int i = 0; i < roleData.GoodsDataList.Count; i++)
                    {
                        if (roleData.GoodsDataList[i] == null || roleData.GoodsDataList[i].Using <= 0)
                        {
                            continue;
                        }

                        GoodVO good = ConfigVO<GoodVO>.Instance.GetData(roleData.GoodsDataList[i].GoodsID);
                        if (good == null)
                        {
                            continue;
                        }

                        if (!GoodsManager.IsFashionWeapon(good))
                        {
                            continue;
                        }

                        if (roleData.surfaceList[index].goods_dbid == roleData.GoodsDataList[i].Id &&
                            roleData.surfaceList[index].state > 0)
                        {
                            exceptGoodsList.Add(roleData.GoodsDataList[i]);
                        }
                    }
                }

                for (int i = 0; i < exceptGoodsList.Count; i++)
                {
                    var good = ConfigVO<GoodVO>.Instance.GetData(exceptGoodsList[i].GoodsID);
                    int categoriy = good.Categoriy;
                    // Outfit config, when present, overrides the goods category for the skip test
                    // below.
                    OutFitVO outFitVO = OutFitVO.GetOutFitVOByGoodID(good.ID);
                    if (outFitVO != null)
                    {
                        categoriy = (int)outFitVO.Categoriy;
                    }

                    // These categories never set the state; continue here advances the for loop,
                    // not just the switch.
                    switch (categoriy)
                    {
                        case (int)GoodsCategoriy.WeaponGun:
                        case (int)GoodsCategoriy.WeaponGunShoot:
                        case (int)GoodsCategoriy.WeaponBowShoot:
                        case (int)GoodsCategoriy.WeaponShield:
                        {
                            continue;
                        }
                        default:
                        {

                        }
                        break;
                    }
                    WeaponStates actionState = (WeaponStates)good.ActionType;
                    // Two D weapons combine into SD. Trace [D, D]: i=0 sets D and keeps scanning,
                    // i=1 sees D and D and returns SD. Any non-D state stops the scan at once.
                    if (i > 0 && actionState == WeaponStates.D && weaponState == WeaponStates.D)
                    {
                        weaponState = WeaponStates.SD;
                        break;
                    }
                    weaponState = actionState;
                    if (weaponState != WeaponStates.D)
                    {
                        break;
                    }
                }
            }

            #endregion

            #region 客户端武器展示控制神格绝醒武器

            // Stage type and level default to None and 0 when their keys are missing.
            GHAStageType ghaStageType = GHAStageType.None;
            if(roleData.RoleCommonUseIntPamams.ContainsKey((int)RoleCommonUseIntParamsIndexs.GHA_StageType))
            {
                ghaStageType = (GHAStageType)roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.GHA_StageType];
            }
            int ghaLevel = 0;
            if(roleData.RoleCommonUseIntPamams.ContainsKey((int)RoleCommonUseIntParamsIndexs.GHA_Level))
            {
                ghaLevel = roleData.RoleCommonUseIntPamams[(int)RoleCommonUseIntParamsIndexs.GHA_Level];
            }

            List<GoodsData> ghaGoodsDataList = ShenGeJueXingManager.GetJueXingWeaponGoodsDataList(ghaLevel, ghaStageType, (Occupation)roleData.Occupation);
            // Awakening weapons run regardless of the fashion result, and a non-D awakening weapon
            // overwrites it.
            if(ghaGoodsDataList.Count > 0)
            {
                for (int i = 0; i < ghaGoodsDataList.Count; i++)
                {
                    var good = ConfigVO<GoodVO>.Instance.GetData(ghaGoodsDataList[i].GoodsID);
                    if (good != null)
                    {
                        switch (good.Categoriy)
                        {
                            case (int)GoodsCategoriy.WeaponGun:
                            case (int)GoodsCategoriy.WeaponGunShoot:
                            case (int)GoodsCategoriy.WeaponBowShoot:
                            case (int)GoodsCategoriy.WeaponShield:
                                {
                                    continue;
                                }
                            default:
                                {

                                }
                                break;
                        }
                        WeaponStates actionState = (WeaponStates)good.ActionType;
                        // Unlike the fashion stage there is no i>0 guard, so a D from the fashion
                        // stage plus a D awakening weapon also yields SD.
                        if (actionState == WeaponStates.None)
                        {
                            continue;
                        }
                        if (actionState == WeaponStates.D && weaponState == WeaponStates.D)
                        {
                            weaponState = WeaponStates.SD;
                            break;
                        }
                        weaponState = actionState;
                        if (weaponState != WeaponStates.D)
                        {
                            break;
                        }
                    }
                }
            }

            #endregion

            // Reached with a non-empty exceptGoodsList only when every fashion weapon was of a
            // skipped category, such as a shield.
            if (weaponState == WeaponStates.K
                && roleData.GoodsDataList != null)
            {
                for (int i = 0; i < roleData.GoodsDataList.Count; i++)
                {
                    if (roleData.GoodsDataList[i] == null ||
                        roleData.GoodsDataList[i].Using <= 0)
                    {
                        continue;
                    }

                    GoodVO good = ConfigVO<GoodVO>.Instance.GetData(roleData.GoodsDataList[i].GoodsID);
                    if (good == null)
                    {
                        continue;
                    }
                    int categoriy = good.Categoriy;
                    // Only categories from WeaponSword to WeaponBow count, minus guns, shields,
                    // bow-shoot and gun-shoot.
                    if (categoriy < (int)GoodsCategoriy.WeaponSword
                        || categoriy > (int)GoodsCategoriy.WeaponBow
                        || categoriy == (int)GoodsCategoriy.WeaponGun
                        || categoriy == (int)GoodsCategoriy.WeaponShield
                        || categoriy == (int)GoodsCategoriy.WeaponBowShoot
                        || categoriy == (int)GoodsCategoriy.WeaponGunShoot)
                    {
                        continue;
                    }
                    if (!CanCoexist(good.ActionType, good.HandType, exceptGoodsList, roleData.GoodsDataList[i].BagIndex, roleData.Occupation))
                    {
                        continue;
                    }

                    // An ActionType of -1 marks a weapon with no usable action.
                    if (good.ActionType == -1)
                    {
                        continue;
                    }

                    WeaponStates actionState = (WeaponStates)good.ActionType;
                    // The first non-D weapon is returned immediately, which also skips the default
                    // fallback and the final SpellSword adjustment.
                    if (actionState == WeaponStates.D)
                    {
                        if (weaponState == WeaponStates.D)
                        {
                            // The early return bypasses the adjustment below, so the SpellSword
                            // case is handled here: two D weapons give D for SpellSword, SD for
                            // others.
                            if (Global.CalcOriginalOccupationID(roleData.Occupation) == Occupation.SpellSword)
                            {
                                return WeaponStates.D;
                            }
                            else
                            {
                                return WeaponStates.SD;
                            }
                        }
                        else
                        {
                            weaponState = actionState;
                        }
                    }
                    else
                    {
                        return actionState;
                    }
                }
            }

            // Fallback only when no stage found anything; a missing config or an excluded category
            // leaves K.
            if (weaponState == WeaponStates.K)
            {
                GoodsData goodsData = GetDefaultWeaponData(roleData.Occupation);
                if (goodsData != null)
                {
                    GoodVO good = ConfigVO<GoodVO>.Instance.GetData(goodsData.GoodsID);
                    if (good == null)
                    {
                        return weaponState;
                    }
                    int categoriy = good.Categoriy;
                    // Narrower than the equipped filter: only guns are excluded inside the
                    // sword-to-bow range.
                    if (categoriy < (int)GoodsCategoriy.WeaponSword
                        || categoriy > (int)GoodsCategoriy.WeaponBow
                        || categoriy == (int)GoodsCategoriy.WeaponGun)
                    {
                        return weaponState;
                    }

                    if (good.ActionType == -1)
                    {
                        return weaponState;
                    }

                    weaponState = (WeaponStates)good.ActionType;
                }
            }

            //修正圣剑士武器动作类型为单手由于服务器上发的是原职业，需要对武器动作修正
            if (Global.CalcOriginalOccupationID(roleData.Occupation) == Occupation.SpellSword
                && weaponState == WeaponStates.SD)
            {
                weaponState = WeaponStates.D;
            }
            return weaponState;
        }

        /// <summary>
        /// 默认的角色的武器
        /// </summary>
        /// <param name="occupation"></param>
        public static GoodsData GetDefaultWeaponData(int occupation)
        {
            GoodsData goodsData;
            // A cache hit returns the shared instance without rereading config.
            if (DefaultWeapons.TryGetValue(occupation, out goodsData))
            {
                return goodsData;
            }

            // Marked in use in slot 1, the same BagIndex that CanCoexist treats as a two-handed
            // slot.
            goodsData = new GoodsData();
            goodsData.Using = 1;
            goodsData.BagIndex = 1;
            // The comma-separated MoRenWuQi parameter is indexed by occupation; if it is missing
            // or too short, GoodsID stays unset and that entry is still cached, so the lookup is
            // not retried.
            int[] idArr = ConfigSystemParam.GetSystemParamIntArrayByName("MoRenWuQi", ',');
            if (idArr != null && idArr.Length > occupation)
            {
                goodsData.GoodsID = idArr[occupation];
            }

            DefaultWeapons.Add(occupation, goodsData);
            return goodsData;
        }

        /// <summary>
        /// 判定当前武器与时装武器能否共存
        /// </summary>
        public static bool CanCoexist(int actionType, int handType, List<GoodsData> fashionList, int bagIndex, int occupation)
        {
            // A null or empty fashion list lets any weapon coexist.
            if (fashionList != null && fashionList.Count > 0)
            {
                for (int i = 0; i < fashionList.Count; i++)
                {
                    // Super.CanCoexist is evaluated for each fashion item before the slot checks.
                    bool canCoexist = Super.CanCoexist(actionType, handType, fashionList[i], occupation);
                    //双手武器特殊处理
                    if (bagIndex == 1 && fashionList[i].BagIndex == 1)
                    {
                        return false;
                    }
                    //单手武器特殊处理
                    if (bagIndex == 0 && fashionList[i].BagIndex == 0)
                    {
                        return false;
                    }

                    if (!canCoexist)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 取显示的用户名
        /// </summary>
        public static string GetRoleDisplayName(RoleData roleData)
        {
            // ZoneID 0 returns the raw name; any other zone passes it through TMTools.GetString.
            if (roleData.ZoneID == 0)
            {
                return roleData.RoleName;
            }
            return TMTools.GetString(roleData.RoleName);
        }

        /// <summary>
        /// 取显示的帮会名称
        /// </summary>
        public static string GetBangHuiName(RoleData roleData)
        {
            // Positions 1 to 3 append the separator and position title, e.g. BHZhiWu 2 gives name,
            // separator, Global.GetBHZhiWu(2); 0, negatives and 4 or more give the plain name.
            string strBangHuiName = roleData.BHZhiWu > 0 && roleData.BHZhiWu < 4
                                        ? TMTools.GetString(roleData.BHName, Global.GetLang("•"), Global.GetBHZhiWu(roleData.BHZhiWu))
                                        : roleData.BHName;
            return strBangHuiName;
        }

        /// <summary>
        /// 取队伍的身份标志(目前标志为不显示的和队员，考虑以后按照队长，副手队长，队员，特殊队员来计算)
        /// </summary>
        public static FlagsTypes GetTeamFlag(RoleData roleData)
        {
            //没入队则显示空
            if (roleData.TeamID <= 0)
            {
                return FlagsTypes.TeamNone;
            }
            //入队则判断是不是队长
            if (roleData.TeamLeaderRoleID == roleData.RoleID)
            {
                return FlagsTypes.TeamLeader;
            }

            // Any role in a team that isn't the leader counts as a member.
            return FlagsTypes.TeamMember;
        }

        /// <summary>
        /// 获取称号
        /// </summary>
        public static int GetAchievementID(RoleData roleData)
        {
            if (roleData.TitleDatas == null || roleData.TitleDatas.Count <= 0)
            {
                return -1;
            }

            // The first title with IsUse non-zero wins if several are flagged; -1 means none in
            // use.
            for (int index = 0; index < roleData.TitleDatas.Count; ++index)
            {
                TitleData data = roleData.TitleDatas[index];
                if (data.IsUse != 0)
                {
                    return data.ID;
                }
            }
            return -1;
        }

        /// <summary>
        /// 是否是城主
        /// </summary>
        public static bool IsCityLord(RoleData roleData)
        {
            if (roleData.BangHuiLingDiItemsDict == null)
            {
                return false;
            }

            BangHuiLingDiItemData itemData;
            // Only the presence of a non-null Tax item is checked; its contents are not read.
            if (!roleData.BangHuiLingDiItemsDict.TryGetValue((int)BangHuiLingDiItemTypes.Tax, out itemData))
            {
                return false;
            }

            if (itemData == null)
            {
                return false;
            }
            // A tax entry alone is not enough: the role also needs a positive Faction and the
            // ShouLing position.
            return roleData.Faction > 0 && roleData.BHZhiWu == (int)FightTeamManagerLogic.ZhanMengZhiWus.ShouLing;
        }

        /// <summary>
        /// 检查人物身上的附加参数
        /// </summary>
        public static int GetRoleCommonUseIntParams(RoleCommonUseIntParamsIndexs index)
        {
            int rid = (int)index;
            int value = 0;
            // Reads the current player's role from Global.Data, not any passed role; a missing key
            // returns 0 because TryGetValue sets value to its default.
            if (Global.Data.roleData.RoleCommonUseIntPamams.TryGetValue(rid, out value))
            {
                return value;
            }

            return value;
        }

        /// <summary>
        /// 是否是多人副本队员
        /// </summary>
        public static bool IsTeamate(int roleID)
        {
            if (Global.Data.CurrentCopyTeamData == null)
            {
                return false;
            }

            List<CopyTeamMemberData> roleList = Global.Data.CurrentCopyTeamData.TeamRoles;
            if (roleList == null)
            {
                return false;
            }

            // Linear search of the current copy team; false when there is no team data or roles
            // list.
            for (int i = 0; i < roleList.Count; i++)
            {
                if (roleList[i].RoleID == roleID)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
