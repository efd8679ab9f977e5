/*
 * Decides how one character stands toward another (friend, neutral, hostile or safe) so targeting
 * and damage checks can ask a single question. Camp and TempCamp, and PKModeID and TempPKModeID,
 * each mark a dirty flag when they change. MyCreditType and MyPKMode then re-resolve lazily, and a
 * temporary value wins when one is set. A relation query first climbs ParentChar on both sides,
 * then returns Friend for self. Otherwise it takes the hate level from enmity lists, the PK mode
 * or credit types, and finally forces Safe between players on PK-safe maps or below the PK level.
 */
using System;
using System.Linq;
using Server.Data;
using ProtoBuf;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;

namespace GameServer.Logic
{
    public class Character
    {
        // 父级对象，只有装备节点有用
        private Character _parentChar;
        /// <summary>
        /// Used as the key into the enmity lists and by the PK modes when they look up role data.
        /// </summary>
        public int RoleID;
        public int Level;

        /// <summary>
        /// Both camps start at NullID and the dirty flag starts true, so the first MyCreditType
        /// read always performs a lookup.
        /// </summary>
        private int _Camp = CreditType.NullID;
        private int _TempCamp = CreditType.NullID;
        private bool _CampModifyed = true;
        private CreditType _MyCreditType;

        /// <summary>
        /// Protected so that subclasses can force MyPKMode to resolve again.
        /// </summary>
        protected bool _PKModeModifyed = true;
        private PKModeID _PKModeID;
        /// <summary>
        /// None means there is no temporary override, and MyPKMode then uses PKModeID.
        /// </summary>
        private PKModeID _TempPKModeID = PKModeID.None;
        private PKMode _PKMode;
        public virtual Character ParentChar
        {
            get { return _parentChar; }
            set { _parentChar = value; }
        }

        public virtual int Camp
        {
            get
            {
                return _Camp;
            }
            set
            {
                // Only a real change sets the dirty flag, so assigning the same value again does
                // not cause another lookup.
                if (_Camp != value)
                {
                    _Camp = value;
                    _CampModifyed = true;
                }
            }
        }
        public virtual int TempCamp
        {
            get
            {
                return _TempCamp;
            }
            set
            {
                if (_TempCamp != value)
                {
                    _TempCamp = value;
                    _CampModifyed = true; 
                }
            }
        }


        /// <summary>
        /// The flag is cleared before the lookup, so a null result from CreditManager stays cached
        /// until a camp changes. Example: Camp=3 and TempCamp=NullID resolve type 3. Setting
        /// TempCamp=7 resolves type 7 on the next read, and setting TempCamp back to NullID returns
        /// to type 3.
        /// </summary>
        public virtual CreditType MyCreditType
        {
            get
            {
                if (_CampModifyed)
                {
                    _CampModifyed = false;
                    if (_TempCamp != CreditType.NullID)
                    {
                        _MyCreditType = CreditManager.GetCreditType(_TempCamp);
                    }
                    else
                    {
                        _MyCreditType = CreditManager.GetCreditType(_Camp);
                    }
                }
                return _MyCreditType;
            }
        }

        /// <summary>
        /// 当前PK模式id
        /// </summary>
        public virtual PKModeID PKModeID
        {
            get
            {
                return _PKModeID;
            }
            set
            {
                // Unlike the other setters, this marks the mode dirty even when the value is
                // unchanged.
                _PKModeID = value;
                _PKModeModifyed = true;
            }
        }

        public virtual PKModeID TempPKModeID
        {
            set
            {
                if (_TempPKModeID != value)
                {
                    _TempPKModeID = value;
                    _PKModeModifyed = true;
                }
            }
        }
        public PKMode MyPKMode
        {
            get
            {
                // Resolves the same way as MyCreditType. An id with no registered mode yields
                // null, which is cached, and callers then fall back to credit relations.
                if (_PKModeModifyed)
                {
                    if (_TempPKModeID != PKModeID.None)
                    {
                        _PKMode = PKModeManager.GetPKMode(_TempPKModeID);
                    }
                    else
                    {
                        _PKMode = PKModeManager.GetPKMode(PKModeID);
                    }
                    _PKModeModifyed = false;
                }
                return _PKMode;
            }
        }

        public bool IsInPKMap
        {
            get
            {
                // These read the global current scene map, not anything stored on this character.
                // A PKMode value of 1 means a PK map, 2 means a PK-safe map, and no map data means
                // neither.
                if (AldaRix.GameEngine.Logic.Global.Data.GameScene.CurrentMapData == null)
                    return false;
                return AldaRix.GameEngine.Logic.Global.Data.GameScene.CurrentMapData.PKMode == 1;
            }
        }

        public bool IsInPKSafeMap
        {
            get
            {
                if (AldaRix.GameEngine.Logic.Global.Data.GameScene.CurrentMapData == null)
                    return false;
                return AldaRix.GameEngine.Logic.Global.Data.GameScene.CurrentMapData.PKMode == 2;
            }
        }

        public virtual bool IsTeammate(Character target)
        {
            // With this base answer, a condition that includes ToTeammate never matches a friend.
            return false;
        }

        /// <summary>
        /// Any one satisfied flag is enough. Example: ToFriend|ToTeammate against a Friend relation
        /// matches only if IsTeammate returns true, while ToFriend alone matches any Friend. A Safe
        /// relation matches neither ToEnemy nor ToNeutral.
        /// </summary>
        public bool MatchTargetCondition(Character target, TargetCondition condition)
        {
            if (target == null)
            {
                return false;
            }

            CreditLevelID relation = GetRelation2Target(target);
            if ((condition & TargetCondition.ToEnemy) != 0 && CreditLevel.IsEnemy(relation))
            {
                return true;
            }
            if ((condition & TargetCondition.ToNeutral) != 0 && CreditLevel.IsNeutral(relation))
            {
                return true;
            }
            if ((condition & TargetCondition.ToFriend) != 0 && CreditLevel.IsFriend(relation) && ((condition & TargetCondition.ToTeammate) == 0 || IsTeammate(target)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 目标是否为友方
        /// </summary>
        public bool TargetIsFriend(Character target)
        {
            if (target == null)
            {
                return false;
            }
            CreditLevelID relation = GetRelation2Target(target);
            return CreditLevel.IsFriend(relation);
        }
        /// <summary>
        /// 目标是否为对方(可PK目标)
        /// </summary>
        public bool TargetIsEnemy(Character target)
        {
            if (target == null)
            {
                return false;
            }
            CreditLevelID relation = GetRelation2Target(target);
            return CreditLevel.IsEnemy(relation);
        }

        /// <summary>
        /// 主动攻击目标是否有效，这是地图允许的操作。
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public virtual bool TargetCanBeDamage(Character target)
        {
            if (target == null)
            {
                return false;
            }

            CreditLevelID relation = GetRelation2Target(target);
            // Safe counts as neither enemy nor neutral, so players forced to Safe cannot damage
            // each other.
            return CreditLevel.IsEnemy(relation) || CreditLevel.IsNeutral(relation);
        }

        /// <summary>
        /// Parents are resolved all the way up on both sides, so relations are always judged
        /// between root characters. The target must be non-null here because target.ParentChar is
        /// read before any null check.
        /// </summary>
        public CreditLevelID GetRelation2Target(Character target)
        {
            if (ParentChar != null)
            {
                return ParentChar.GetRelation2Target(target);
            }
            if (target.ParentChar != null)
            {
                return GetRelation2Target(target.ParentChar);
            }

            return GetRelationLevel2Target(target);
        }
        /// <summary>
        /// 获取判定对某个目标的远交近攻关系。
        /// </summary>
        public CreditLevelID GetRelationLevel2Target(Character target)
        {

            // Self is Friend before any enmity list or PK rule is consulted.
            if (this == target)
            {
                return CreditLevelID.Friend;
            }
            if (target == null)
            {
                return CreditLevelID.Neutral;
            }

            //判断是否仇恨，如果主攻击目标是自己视为仇恨。怪物可以打怪物，玩家可以PK玩家和怪物。
            CreditLevelID result = GetHateCreditLevel2Target(target);

            bool isFriend = CreditLevel.IsFriend(result);

            // The override applies only to player-versus-player pairs that are not already
            // friends, and it beats even enmity-list hostility. Example: levels 80 and 70 with
            // PKNeedLevel 75 give Safe.
            if (MyCreditType != null && MyCreditType.IsPlayerType && target.MyCreditType != null && target.MyCreditType.IsPlayerType && !isFriend)
            {
                if (IsInPKSafeMap)
                {//强制和平模式下，玩家不能互相攻击。
                    return CreditLevelID.Safe;
                }
                if (Level < PKMode.PKNeedLevel || target.Level < PKMode.PKNeedLevel)//低于75级的二者地上中都是和平区
                {
                    return CreditLevelID.Safe;
                }
            }

            return result;
        }

        private bool IsInAttackList(int roleID)
        {
            // When this is the local player, its own enmity list is checked. Any other role is
            // looked up in OtherRoles, and a role missing from it is never treated as hated.
            if (RoleID == AldaRix.GameEngine.Logic.Global.Data.roleData.RoleID)
            {
                return (AldaRix.GameEngine.Logic.Global.Data.roleData.EnmityList != null &&
                    AldaRix.GameEngine.Logic.Global.Data.roleData.EnmityList.Contains(roleID));
            }

            return (AldaRix.GameEngine.Logic.Global.Data.OtherRoles.ContainsKey(RoleID) &&
                AldaRix.GameEngine.Logic.Global.Data.OtherRoles[RoleID].EnmityList != null &&
                AldaRix.GameEngine.Logic.Global.Data.OtherRoles[RoleID].EnmityList.Contains(roleID));
        }

        public CreditLevelID GetHateCreditLevel2Target(Character target)
        {
            // An enmity-list entry makes the target Hostile before the PK mode or credit types are
            // considered.
            if (IsInAttackList(target.RoleID))
            {
                return CreditLevelID.Hostile;
            }

            //玩法策划说，在PK类型的地图上，PK模式要取代信誉体系带来的敌对状态。
            if (MyCreditType != null && MyCreditType.IsPKType && target.MyCreditType != null && target.MyCreditType.IsPKType)
            {
                CreditLevelID myRelation = CreditLevelID.Neutral;

                if (MyPKMode != null)
                {
                    myRelation = MyPKMode.GetPKRelation(this, target);
                }
                else
                {
                    myRelation = GetCreditRelation2Target(target);
                }

                return myRelation;
            }
            else
            {
                return GetCreditRelation2Target(target);
            }
        }

        public virtual CreditLevelID GetCreditRelation2Target(Character target)
        {
            // A missing credit type on either side gives Neutral.
            if (MyCreditType == null || target.MyCreditType == null)
            {
                return CreditLevelID.Neutral;
            }
            else if (this.MyCreditType == target.MyCreditType)
            {
                return CreditLevelID.Friend;
            }
            else if (this.MyCreditType.IsPlayerType)
            {
                // For a player facing an NPC, the NPC's table is used, indexed by the player's
                // type id.
                return target.MyCreditType.GetRelationLevel(this.MyCreditType);//玩家和NPC，以NPC为主攻按NPC的关系方式进行判定。
            }
            else
            {
                return MyCreditType.GetRelationLevel(target.MyCreditType);//NPC对玩家，以自己为主攻则按自己的关系判定。
            }
        }
    }
}
