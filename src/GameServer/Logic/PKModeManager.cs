/*
 * Keeps one shared PKMode instance per PKModeID, registered in the static constructor, and each
 * instance answers how an actor relates to a target under its rules. The base mode returns Hostile
 * for a red-name target or on a PK map, and Neutral otherwise. The subclasses replace this with
 * fixed answers, team membership, faction or guild checks, or the local player's enemy list.
 * Character.GetHateCreditLevel2Target calls GetPKRelation on the actor's resolved mode.
 */
using System.Collections.Generic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;
using Server.Data;

namespace GameServer.Logic
{
    /// <summary>
    /// PK 管理器类
    /// </summary>
    public class PKModeManager
    {
        static Dictionary<int, PKMode>
            Modes = new Dictionary<int, PKMode>();
        /// <summary>
        /// The instances are shared by all characters, so they keep no per-character state.
        /// Dictionary.Add would throw if two of these ids shared a value.
        /// </summary>
        static PKModeManager()
        {
            Modes.Add((int)PKModeID.Heping, new PKMode_Normal());
            Modes.Add((int)PKModeID.QuanTi, new PKMode_Whole());
            Modes.Add((int)PKModeID.ZuDui, new PKMode_Team());
            Modes.Add((int)PKModeID.ZhenYing, new PKMode_Faction());
            Modes.Add((int)PKModeID.ZhongZu, new PKMode_Kind());
            Modes.Add((int)PKModeID.ChouHen, new PKMode_ChouRen());
        }

        public static PKMode GetPKMode(PKModeID nPKModeId)
        {
            PKMode pkMode = null;
            // An id with no registered mode leaves the result null.
            Modes.TryGetValue((int)nPKModeId, out pkMode);
            return pkMode;
        }

        public static bool IsEnemy(int RoleId)
        {
            // This delegates to the enemy-list check of the ChouHen mode and is false if that mode
            // is missing or of another class.
            PKMode pkMode = PKModeManager.GetPKMode(PKModeID.ChouHen);

            if (null != pkMode && pkMode is PKMode_ChouRen)
            {
                return ((PKMode_ChouRen)pkMode).IsEnemy(RoleId);
            }
            return false;
        }
    }


    public class PKMode
    {
        /// <summary>
        /// Character uses this level: if either player is below 75, a non-friendly pair becomes
        /// Safe.
        /// </summary>
        public const int PKNeedLevel = 75;

        public virtual CreditLevelID GetPKRelation(Character pActor, Character pTarget)
        {
            // IsRedName returns false, so in practice the result comes from the PK map check.
            if (IsRedName(pTarget))
            {
                return CreditLevelID.Hostile;
            }

            if (pActor.IsInPKMap)
            {
                return CreditLevelID.Hostile;
            }
            return CreditLevelID.Neutral;
        }
        //判断一个角色是否为红名。没有特殊的表示方法直接返回假。
        protected bool IsRedName(Character pActor)
        {
            return false;
        }
    }

    public class PKMode_ChouRen : PKMode
    {
        /// <summary>
        /// 判断某个玩家是否在仇人列表中。
        /// </summary>
        public bool IsEnemy(int RoleId)
        {
            // Only the local player's friend list is scanned, for a FRIEND_CHOUREN entry with this
            // id. Missing global data or an empty list gives false.
            long targetRolId = RoleId;
            if (Global.Data != null && Global.Data.roleData != null && Global.Data.FriendDataList != null)
            {
                if (Global.Data.FriendDataList.Count > 0)
                {
                    List<FriendData> friendDataList = Global.Data.FriendDataList;

                    foreach (FriendData friendData in friendDataList)
                    {
                        if (friendData.FriendType == (int)EFriendType.FRIEND_CHOUREN && friendData.OtherRoleID == targetRolId)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断对方是否为仇人，返回pActor与pTarget的PK关系。
        /// </summary>
        /// <returns></returns>
        public override CreditLevelID GetPKRelation(Character pActor, Character pTarget)
        {
            // The side that is not the local player is checked. Example: local 100 against 200
            // checks 200, and 200 against local 100 checks 200 as well. When neither side is
            // local, the actor's id is checked.
            long targetRolId = pActor.RoleID;
            if (Global.Data != null && Global.Data.roleData != null && targetRolId == Global.Data.roleData.RoleID)
            {
                targetRolId = pTarget.RoleID;
            }
            if (Global.Data != null && Global.Data.roleData != null && Global.Data.FriendDataList != null)
            {
                if (Global.Data.FriendDataList.Count > 0)
                {
                    List<FriendData> friendDataList = Global.Data.FriendDataList;
                    foreach (FriendData friendData in friendDataList)
                    {
                        if (friendData.FriendType == (int)EFriendType.FRIEND_CHOUREN && friendData.OtherRoleID == targetRolId)
                        {
                            return CreditLevelID.Hostile;
                        }
                    }               
                }
            }

            // Roles that are not listed enemies fall back to the base rules.
            return base.GetPKRelation(pActor, pTarget);

        }
    }

    public class PKMode_Faction : PKMode
    {
        public override CreditLevelID GetPKRelation(Character pActor, Character pTarget)
        {
            //在洛兰城战和失落之城地图上，同阵营的玩家都是友方。
            AldaRix.GameFramework.Logic.SceneUIClasses eSceneUIClasses = Global.GetMapSceneUIClass(-1);
            if (eSceneUIClasses == AldaRix.GameFramework.Logic.SceneUIClasses.LuoLanChengZhan ||
                LostCityInfoUILogic.InLostCity(eSceneUIClasses))
            {
                RoleData data = GetRoleData(pActor.RoleID);
                RoleData targetData = GetRoleData(pTarget.RoleID);
                // On these maps, members of the same faction are friends, but only when role data
                // exists for both sides.
                if ((data != null) && (targetData != null))
                {
                    if (data.Faction == targetData.Faction)
                    {
                        return CreditLevelID.Friend;
                    }
                }
            }

            // Guild hostility is checked only when the local player is one of the two sides. It
            // uses the other side's faction and zone.
            if ((AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID == pActor.RoleID) ||
                (AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID == pTarget.RoleID))
            {
                if (Global.Data.CanShowBaoHuiEmemyFlag())
                {
                    RoleData pOtherData = (AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID != pActor.RoleID) ? GetRoleData(pActor.RoleID) : GetRoleData(pTarget.RoleID);

                    if (pOtherData != null)
                    {
                        BangHuiRelationShip eRelation = AldaRix.GameEngine.Logic.Global.Data.GetBangHuiRelationShip(pOtherData.Faction, pOtherData.ZoneID);
                        if (eRelation == BangHuiRelationShip.FIND_ENEMY_GUILD)
                        {
                            return CreditLevelID.Hostile;
                        }
                    }
                }
            }

            // This mode never calls the base rules, so being on a PK map alone does not make a
            // target Hostile here.
            return CreditLevelID.Neutral;
        }

        /// <summary>
        /// The local player's id maps to the global roleData, other ids come from OtherRoles, and
        /// an unknown id gives null.
        /// </summary>
        private RoleData GetRoleData(int roleID)
        {
            if (roleID == AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID)
                return AldaRix.GameEngine.Logic.Global.Data.roleData;

            RoleData otherRole = null;
            AldaRix.GameEngine.Logic.Global.Data.OtherRoles.TryGetValue(roleID, out otherRole);
            return otherRole;
        }

    }

    public class PKMode_Kind : PKMode
    {
        public override CreditLevelID GetPKRelation(Character pActor, Character pTarget)
        {
            // Since IsRedName returns false, this mode always returns Friend.
            if (!IsRedName(pTarget))
                return CreditLevelID.Friend;

            return base.GetPKRelation(pActor, pTarget);
        }
    }

    public class PKMode_Normal : PKMode
    {
        public override CreditLevelID GetPKRelation(Character pActor, Character pTarget)
        {
            return CreditLevelID.Friend;
        }
    }

    public class PKMode_Team : PKMode
    {
        public override CreditLevelID GetPKRelation(Character pActor, Character pTarget)
        {
            // 副本组队粗略方案
            if (TeamUIManager.IsPlayerInCopyTeam((int)pActor.RoleID) && TeamUIManager.IsPlayerInCopyTeam((int)pTarget.RoleID) &&
                (pActor.RoleID != pTarget.RoleID))
            {
                return CreditLevelID.Friend;
            }

            return base.GetPKRelation(pActor, pTarget);
        }
    }

    public class PKMode_Whole : PKMode
    {
        public override CreditLevelID GetPKRelation(Character pActor, Character pTarget)
        {
            // Even under this mode, Character's player rules still force Safe on PK-safe maps and
            // below the PK level.
            return CreditLevelID.Hostile;
        }
    }
}
