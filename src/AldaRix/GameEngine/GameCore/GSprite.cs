/*
 * Holds the shared base for the game's characters and objects: cached name, guild, camp and icon
 * values for the overhead display, per-hit effect and sound handling, overhead marker decorations,
 * and a static pool of physics root objects. Most virtual members only log an error through
 * LogNotImplementedError and return a default, so a subclass that doesn't override one gets that
 * log entry and value. Display setters skip equal values and otherwise raise RoleInfoUpdated or
 * RoleInfoBasicUpdated for whatever reads those flags. Roots come from GetRoleRoot, and Destroy
 * hands a held root back to the pool through ReleaseRoot.
 */
using System;
using System.Collections.Generic;
using GameServer.Logic;
using AldaRix.Drawing;
using AldaRix.Common;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Scene;
using UnityEngine;

namespace AldaRix.GameEngine.GameCore
{
    /*
     * 基本的角色与游戏对象
     * */
    public class GSprite : IObject
    {
        public enum EShowBoardFlags
        {
            SBF_Government = 0x1,
        }

        #region 动态属性

        //角色显示的大名，占据对象的大名位置，优先于角色名字
        private string mShowName;
        //角色显示的大名颜色
        private Color mShowNameColor = Color.white;

        //游戏对象的阵营名
        private string mZhenYingName;
        //角色显示的阵营名颜色
        private Color mZhenYingColor = Color.white;

        //游戏对象的公会名
        private string mGangName = null;
        //角色显示的公会名颜色
        private Color mGangNameColor = NGUIText.ParseColor("7ae47a");

        //角色显示的服务器名颜色
        private Color mServerNameColor = NGUIText.ParseColor("ffffff");

        //游戏对象的队伍图标
        private FlagsTypes mTeamIcon = FlagsTypes.TeamNone;
        //游戏对象的成就图标
        private int mAchievmentID = 0;
        //游戏对象的PK之王图标
        private bool mHasPKKingIcon = false;
        //游戏对象的采集图标
        protected bool mHasCaiJiWuZiIcon = false;
        //游戏对象的领主图标
        private bool mHasCityLordIcon = false;
        //血条复杂样式
        private BloodColorStyle mBloodColor = BloodColorStyle.None;
        /// <summary>
        /// Starts at -1, so the first LuoLanCampFlag assignment of any other value counts as a
        /// change and raises RoleInfoUpdated.
        /// </summary>
        private int mLuoLanCamp = -1;

        //动态文字宿主对象特定属性，无特殊意义
        public List<float> HitTime;
        #endregion

        /// <summary>
        /// Starts true, so a first check reports pending changes. ShowName, camp, guild, server
        /// colour, achievement and icon setters set it. Nothing in this class clears it.
        /// </summary>
        public bool RoleInfoUpdated = true;

        /// <summary>
        /// Starts true like RoleInfoUpdated, but only NameColor and TeamIcon set it. Nothing in
        /// this class clears it.
        /// </summary>
        public bool RoleInfoBasicUpdated = true;

        #region IObject成员

        /// <summary>
        /// Root taken from the static pool. Destroy hands it back through ReleaseRoot when it is
        /// not null.
        /// </summary>
        protected RoleRoot mRoleRoot = null;

        public CoordinateEventHandler CoordinateChanged;

        public SpriteChangeActionEventHandler SpriteChangeAction;

        public EventHandler SpriteDead;

        /// <summary>
        /// Like most virtual members below, the base getter and setter only call
        /// LogNotImplementedError. A subclass that doesn't override gets a logged error and null
        /// here.
        /// </summary>
        public virtual string Name
        {
            get 
            {
                LogNotImplementedError();
                return null;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual int RoleID
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        /// <summary>
        /// Logs directly with the runtime type name instead of calling LogNotImplementedError. That
        /// method reads SpriteType itself, so routing through it would recurse without end.
        /// </summary>
        public virtual GSpriteTypes SpriteType
        {
            get
            {
                MUDebug.LogError(GetType().Name + " not implemented SpriteType");
                return GSpriteTypes.Leader;
            }
            set
            {
                MUDebug.LogError(GetType().Name + " not implemented SpriteType");
            }
        }

        public virtual int LockedSpriteID
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual int OldGridX
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual int OldGridY
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual bool IsDeath
        {
            get
            {
                LogNotImplementedError();
                return false;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        /// <summary>
        /// Unlike most defaults, this fallback reports true, so an un-overridden sprite is treated
        /// as visible.
        /// </summary>
        public virtual bool Visible
        {
            get
            {
                LogNotImplementedError();
                return true;
            }
        }

        public virtual string VSName
        {
            get
            {
                LogNotImplementedError();
                return null;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual Animation Animation
        {
            get
            {
                LogNotImplementedError();
                return null;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual Animator animator
        {
            get
            {
                LogNotImplementedError();
                return null;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual Animator HorseAnimation
        {
            get
            {
                LogNotImplementedError();
                return null;
            }
        }

        public virtual int CurrentMagic
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual Character TargetCharacter
        {
            get
            {
                LogNotImplementedError();
                return null;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual double VLifeMax
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
        }

        public virtual double VLife
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
        }

        /// <summary>
        /// The shield values return 0 without logging. A sprite with no shield needs no override,
        /// and ShowHolyShieldBar and HideHolyShieldBar are likewise empty.
        /// </summary>
        public virtual double VShieldMax
        {
            get
            {
                return 0;
            }
        }

        public virtual double VShield
        {
            get
            {
                return 0;
            }
        }

        public virtual int Occupation
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
        }

        public virtual int RoleSex
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
        }

        public virtual int BattleWhichSide
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
        }

        public virtual GPKModes PKMode
        {
            get
            {
                LogNotImplementedError();
                return GPKModes.Normal;
            }
        }

        public virtual int FactionID
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
        }

        public virtual Vector2 LastJoyPosition
        {
            get
            {
                LogNotImplementedError();
                return Vector2.zero;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual int WaitingDirection
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual long LastActionTicks
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
        }

        public virtual bool canMove
        {
            get
            {
                LogNotImplementedError();
                return false;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual ShouHuChongController shouHuChongController
        {
            get
            {
                LogNotImplementedError();
                return null;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual int MagicID
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual bool CombSkill
        {
            get
            {
                LogNotImplementedError();
                return false;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual long LastInjuredTicks
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual GSkillMoveType SkillMoveType
        {
            get
            {
                LogNotImplementedError();
                return GSkillMoveType.None;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual double SpriteMoveSpeed
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        /// <summary>
        /// Falls back to true after logging, not false.
        /// </summary>
        public virtual bool InWater
        {
            get
            {
                LogNotImplementedError();
                return true;
            }
        }

        public virtual bool IsFlying
        {
            get
            {
                LogNotImplementedError();
                return false;
            }
            set
            {
                LogNotImplementedError();
            }
        }


        /// <summary>
        /// The setter is protected, so only the sprite classes themselves can change the mounted
        /// state.
        /// </summary>
        public virtual bool OnHorse
        {
            get
            {
                LogNotImplementedError();
                return false;
            }
            protected set
            {
                LogNotImplementedError();
            }
        }

        /// <summary>
        /// Cached mount record behind HorseVO. It is refilled whenever it is null or its ID differs
        /// from the current HorseID.
        /// </summary>
        private DuiHuanMountsVO m_HorseVO;
        public DuiHuanMountsVO HorseVO
        {
            get
            {
                // The cache key is the record's own ID. Changing HorseID makes the next read look
                // the record up again.
                if (m_HorseVO == null || m_HorseVO.ID != HorseID)
                {
                    // HorseID 0 or below means no mount, and the cache is cleared to null.
                    if (HorseID > 0)
                    {
                        // A skin mount's HorseID is itself a DuiHuanMountsVO key. Otherwise
                        // HorseID keys a MountLevelUpVO, whose Rank selects the mount record by
                        // type.
                        if(MountIsUsingSkin)
                        {
                            // 形象坐骑， 直接使用
                            m_HorseVO = ConfigVO<DuiHuanMountsVO>.Instance.GetData(HorseID);
                        }
                        else
                        {
                            // 玩家使用的坐骑， 通过当前阶级获取控制信息
                            MountLevelUpVO mountVO = ConfigVO<MountLevelUpVO>.Instance.GetData(HorseID);
                            // Reads Rank straight from the lookup result with no null check, so a
                            // HorseID missing from the MountLevelUpVO table fails here.
                            int rank = mountVO.Rank;
                            m_HorseVO = DuiHuanMountsVO.GetDataByMountType(rank);
                        }
                    }
                    else
                    {
                        m_HorseVO = null;
                    }
                }
                return m_HorseVO;
            }
        }

        /// <summary>
        /// Drives HorseVO. The base version logs and returns 0, which makes HorseVO null.
        /// </summary>
        public virtual int HorseID
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
        }

        public virtual bool MountIsUsingSkin
        {
            get
            {
                LogNotImplementedError();
                return false;
            }
        }

        public virtual bool IsFighting
        {
            get
            {
                LogNotImplementedError();
                return false;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual bool IsGuarding
        {
            get
            {
                LogNotImplementedError();
                return false;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual bool IsAutoFindRoad
        {
            get
            {
                LogNotImplementedError();
                return false;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual bool IsInSafeRegion
        {
            get
            {
                LogNotImplementedError();
                return false;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual WeaponStates WeaponState
        {
            get
            {
                LogNotImplementedError();
                return WeaponStates.K;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual FakeRoleTypes FakeRoleType
        {
            get
            {
                LogNotImplementedError();
                return FakeRoleTypes.DiaoXiang;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual PetSprite Pet
        {
            get
            {
                LogNotImplementedError();
                return null;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual GSprite BiaoChe
        {
            get
            {
                LogNotImplementedError();
                return null;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual long LastAttackTicks
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        #endregion

        #region 角色属性

        /// <summary>
        /// Setting the same string again returns early, so no refresh flag is raised. Only a real
        /// change sets RoleInfoUpdated.
        /// </summary>
        public string ShowName
        {
            get
            {
                return mShowName;
            }
            set
            {
                if (value == mShowName)
                    return;

                mShowName = value;
                RoleInfoUpdated = true;
            }
        }

        /// <summary>
        /// Unlike the other colour setters, a name colour change raises RoleInfoBasicUpdated rather
        /// than RoleInfoUpdated.
        /// </summary>
        public Color NameColor
        {
            get
            {
                return mShowNameColor;
            }
            set
            {
                if (value == mShowNameColor)
                    return;
                mShowNameColor = value;
                RoleInfoBasicUpdated = true;
            }
        }

        public string ZhenYingName
        {
            get
            {
                return mZhenYingName;
            }
            set
            {
                if (value == mZhenYingName)
                    return;
                mZhenYingName = value;
                RoleInfoUpdated = true;
            }
        }

        public Color ZhenYingNameColor
        {
            get
            {
                return mZhenYingColor;
            }
            set
            {
                if (value == mZhenYingColor)
                    return;
                mZhenYingColor = value;
                RoleInfoUpdated = true;
            }
        }

        public Color GangNameColor
        {
            get
            {
                return mGangNameColor;
            }
            set
            {
                if (value == mGangNameColor)
                    return;
                mGangNameColor = value;
                RoleInfoUpdated = true;
            }
        }

        public Color ServerNameColor
        {
            get
            {
                return mServerNameColor;
            }
            set
            {
                if (value == mServerNameColor)
                    return;
                mServerNameColor = value;
                RoleInfoUpdated = true;
            }
        }

        public string GangName
        {
            get
            {
                return mGangName;
            }
            set
            {
                if (mGangName == value)
                    return;

                mGangName = value;
                RoleInfoUpdated = true;
            }
        }

        public int LuoLanCampFlag
        {
            get
            {
                return mLuoLanCamp;
            }
            set
            {
                if (mLuoLanCamp == value)
                    return;

                mLuoLanCamp = value;
                RoleInfoUpdated = true;
            }
        }

        /// <summary>
        /// The stored icon depends on copy-team membership, not just on the value passed in. The
        /// setter can also show this sprite's life bar as a side effect.
        /// </summary>
        public FlagsTypes TeamIcon
        {
            get
            {
                return mTeamIcon;
            }
            set
            {
                // Defaults to TeamNone. The requested icon is kept only if this sprite's RoleID
                // appears in the current copy team's role list, so outsiders always end up with no
                // team icon.
                FlagsTypes RealFlagIcon = FlagsTypes.TeamNone;
                // With no copy team data, or no role list, every assignment reduces to TeamNone.
                if (Global.Data.CurrentCopyTeamData != null && Global.Data.CurrentCopyTeamData.TeamRoles != null)
                {
                    for (int i = 0; i < Global.Data.CurrentCopyTeamData.TeamRoles.Count; i++)
                    {
                        if (Global.Data.CurrentCopyTeamData.TeamRoles[i].RoleID == RoleID)
                        {
                            RealFlagIcon = value;
                            break;
                        }
                    }
                }

                // The comparison uses the filtered icon. Assigning a team icon to a non-member
                // while it already shows TeamNone therefore changes nothing and raises no flag.
                if (mTeamIcon == RealFlagIcon)
                    return;

                // Only a real change to a non-None icon reaches the life bar check. Clearing the
                // icon does not hide the bar here.
                if (RealFlagIcon != FlagsTypes.TeamNone)
                {
                    //队友头顶显示血条
                    GSprite sprite = ObjectsManager.FindSprite(RoleID);
                    // Looks the sprite up again by this RoleID. It requires it to be alive and not
                    // the Leader, so the player's own character never gets a bar this way.
                    if (sprite != null && sprite.VLife > 0 && sprite.SpriteType != GSpriteTypes.Leader)
                    {
                        // Also requires a RoleSpriteBase whose team equals the local role's team,
                        // with that team ID above 0. A local role with team ID 0 never triggers
                        // the bar.
                        if (sprite is RoleSpriteBase && (sprite as RoleSpriteBase).CurRoleData.TeamID == Global.Data.roleData.TeamID && Global.Data.roleData.TeamID > 0)
                        {
                            ShowLifeBar();
                        }
                    }
                }

                // The filtered value is stored. A later read returns TeamNone for non-members even
                // if a team icon was assigned.
                mTeamIcon = RealFlagIcon;
                RoleInfoBasicUpdated = true;
            }
        }

        public int AchievementIconIndex
        {
            get
            {
                return mAchievmentID;
            }
            set
            {
                if (value == mAchievmentID)
                    return;

                mAchievmentID = value;
                RoleInfoUpdated = true;
            }
        }

        public bool HasPKKingIcon
        {
            get
            {
                return mHasPKKingIcon;
            }
            set
            {
                if (value == mHasPKKingIcon)
                    return;

                mHasPKKingIcon = value;
                RoleInfoUpdated = true;
            }
        }

        public virtual bool HasCaiJiWuZiIcon
        {
            get
            {
                return mHasCaiJiWuZiIcon;
            }
            set
            {
                if (value == mHasCaiJiWuZiIcon)
                    return;

                mHasCaiJiWuZiIcon = value;
                RoleInfoUpdated = true;
            }
        }

        public bool HasCityLordIcon
        {
            get
            {
                return mHasCityLordIcon;
            }
            set
            {
                if (value == mHasCityLordIcon)
                    return;

                mHasCityLordIcon = value;
                RoleInfoUpdated = true;
            }
        }

        /// <summary>
        /// Unlike the other display setters, this one neither compares nor raises any refresh flag.
        /// </summary>
        public BloodColorStyle BloodColor
        {
            get
            {
                return mBloodColor;
            }
            set
            {
                mBloodColor = value;
            }
        }

        #endregion

        #region 角色功能属性

        /// <summary>
        /// 怪物类型
        /// </summary>
        public virtual MonsterTypes MonsterType
        {
            get
            {
                LogNotImplementedError();
                return MonsterTypes.None;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        /// <summary>
        /// 是否是Boss
        /// </summary>
        public virtual bool IsBossType
        {
            // Falls back to true after logging, so an un-overridden sprite reads as a boss.
            get
            {
                LogNotImplementedError();
                return true;
            }
        }

        public virtual string PlaySoundURL
        {
            get
            {
                LogNotImplementedError();
                return null;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual int ExtensionID
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual bool SNameVisibile
        {
            get
            {
                LogNotImplementedError();
                return false;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual NPCTaskStates NPCTaskState
        {
            get
            {
                LogNotImplementedError();
                return NPCTaskStates.NONE;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual string[] PlayNpcTalkSoundURLs
        {
            get
            {
                LogNotImplementedError();
                return null;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual int TargetSpriteID
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual Point EnemyTarget
        {
            get
            {
                LogNotImplementedError();
                return Point.Empty;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual bool IsMagicMove
        {
            get
            {
                LogNotImplementedError();
                return false;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual int DirectGetAttackNum
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        #endregion

        #region GLocation成员

        public virtual Point Coordinate
        {
            get
            {
                LogNotImplementedError();
                return Point.Empty;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual int Direction
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual Quaternion Rotation
        {
            get
            {
                LogNotImplementedError();
                return Quaternion.identity;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual int YAngle
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual long MovingSpeedStartTicks
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual int MovingSpeedSeconds
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual double MoveSpeed
        {
            get
            {
                LogNotImplementedError();
                return 0;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual Point Destination
        {
            get
            {
                LogNotImplementedError();
                return Point.Empty;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual ExtActionTypes ExtAction
        {
            get
            {
                LogNotImplementedError();
                return ExtActionTypes.EXTACTION_NONE;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        public virtual bool IsMoving
        {
            get
            {
                LogNotImplementedError();
                return false;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        #endregion

        #region gameObj.Action

        public virtual GActions Action
        {
            get
            {
                LogNotImplementedError();
                return GActions.Stand;
            }
            set
            {
                LogNotImplementedError();
            }
        }

        #endregion

        #region IRenderer成员

        public virtual GameObject The3DGameObject
        {
            get
            {
                LogNotImplementedError();
                return null;
            }
        }

        public virtual Transform HitPoint
        {
            get
            {
                LogNotImplementedError();
                return null;
            }
        }
        
        public virtual Transform FirePoint
        {
            get
            {
                LogNotImplementedError();

                return null;
            }
        }

        public virtual GameObject BodyObject
        {
            set
            {
                LogNotImplementedError();
            }
            get
            {
                LogNotImplementedError();
                return null;
            }
        }

        public virtual void Start()
        {
            LogNotImplementedError();
        }

      

        //显示该渲染对象
        public virtual void ShowObject()
        {
            LogNotImplementedError();
        }

        //隐藏该渲染对象
        public virtual void HideObject()
        {
            LogNotImplementedError();
        }

        //销毁渲染对象
        public virtual void Destroy()
        {
            // Returns the pooled root if one is held. The field keeps its reference, so calling
            // Destroy twice would pass the same root to ReleaseRoot again.
            if (mRoleRoot != null)
            {
                ReleaseRoot(mRoleRoot);
            }
        }

        public virtual void OnFrameRender()
        {
            LogNotImplementedError();
        }
        
      

        public virtual void ModifyLayers(string layerName, string[] ignoreList = null)
        {
            LogNotImplementedError();
        }

        public virtual Vector3 GetOrigMeshSize()
        {
            LogNotImplementedError();
            return Vector3.zero;
        }


        #endregion
        public virtual void ExternalDeath()
        {
            LogNotImplementedError();
        }

        public virtual int GetAttackNum(int action)
        {
            LogNotImplementedError();
            return 0;
        }

        #region 显示输出文字

        public virtual void AddHeadText(string text, DmgInfoType textType = DmgInfoType.Normal)
        {
            LogNotImplementedError();
        }

        #endregion
        
        public virtual bool IsContinuePlay(GActions gActions)
        {
            LogNotImplementedError();
            return false;
        }

        public virtual void ChangeHorseAction(GActions action)
        { LogNotImplementedError(); }
        #region 角色装饰

        public virtual void Add(GDecoration deco)
        {
            LogNotImplementedError();
        }

        public virtual void Remove(GDecoration deco)
        {
            LogNotImplementedError();
        }

        public virtual void Remove(string fuzzyName)
        {
            LogNotImplementedError();
        }

        public virtual Transform FindChild(string name)
        {
            // The implicit bool test also catches a destroyed Unity object, not just null.
            // Transform.Find matches a direct child name or a slash-separated path below the
            // model.
            if (!The3DGameObject) { return null; }
            Transform tr = The3DGameObject.transform.Find(name);
            return tr;
        }

        public virtual IObject FindName(string name)
        {
            LogNotImplementedError();
            return null;
        }

        public virtual void AddChild(string id, GameObject obj)
        {
            LogNotImplementedError();
        }

        public virtual void RemoveChild(string id)
        {
            LogNotImplementedError();
        }
        #endregion

        #region 音效播放
        public virtual void PlayNpcTalkSound()
        {
            LogNotImplementedError();
        }

        /// <summary>
        /// 得到武器特效是否显示
        /// </summary>
        /// <returns></returns>
        public virtual bool HasWeapons()
        {
            LogNotImplementedError();
            return true;
        }


        public virtual long GetElapsedLastAttackTicks()
        {
            LogNotImplementedError();
            return 0;
        }

        /// <summary>
        /// 销毁守护宠
        /// </summary>
        public virtual void DestroyShouHuChong()
        {
            LogNotImplementedError();
        }

        public virtual void ChangeWeaponsPosition(bool inSafe)
        {
            LogNotImplementedError();
        }

        //转换翅膀动作
        public virtual void ChangeWingsAction(GActions action)
        {
            LogNotImplementedError();
        }

        #endregion

        public virtual void SetRoleInfoChengHaoVisble(bool visible)
        {
            LogNotImplementedError();
        }

        public virtual void SetRoleHeadVisble(bool show)
        {
            LogNotImplementedError();
        }

        #region 战斗

        public virtual void CheckAttackAction()
        {
            LogNotImplementedError();
        }
        #endregion

        #region 血条
        public virtual void ShowLifeBar()
        {
            LogNotImplementedError();
        }

        public virtual void HideLifeBar()
        {
            LogNotImplementedError();
        }


        public virtual void ShowHolyShieldBar()
        { }
        public virtual void HideHolyShieldBar()
        { }
        #endregion

        #region 声音相关
        public virtual void RandomPlaySpriteSound(bool isFirstPlay = false)
        {
            LogNotImplementedError();
        }

        public virtual void PlaySpriteSound(string playingMusicFile)
        {
            // Null or empty file names are skipped, so callers may pass an unset sound field
            // directly.
            if (!string.IsNullOrEmpty(playingMusicFile))
            {
                RalroTia.RalroTiaManager.Instance.PlaySound(playingMusicFile);
            }
        }
        #endregion

        public virtual void InvokeBodyFlash()
        {
            LogNotImplementedError();
        }
        #region 对象池
        /// <summary>
        /// Static pools shared by every sprite: released roots wait in DisactiveRoleRoots and roots
        /// in use are tracked in ActiveRoleRoots. Both start with capacity 128.
        /// </summary>
        private static ListView<RoleRoot> DisactiveRoleRoots = new ListView<RoleRoot>(128);
        private static ListView<RoleRoot> ActiveRoleRoots = new ListView<RoleRoot>(128);

        /// <summary>
        /// Reuses the most recently released root if one still exists, and otherwise builds a new
        /// one. Either way the result is also recorded in ActiveRoleRoots.
        /// </summary>
        public static RoleRoot GetRoleRoot()
        {
            // Scans from the end so RemoveAt does not shift entries still to be visited.
            for (int i = DisactiveRoleRoots.Count - 1; i >= 0; --i)
            {
                RoleRoot root = DisactiveRoleRoots[i];
                // Every inspected entry leaves the free list, including ones whose GameObject was
                // destroyed meanwhile. Dead entries are dropped instead of retried.
                DisactiveRoleRoots.RemoveAt(i);
                // The Unity bool test is false for a destroyed object, for example one removed by
                // a scene unload despite DontDestroyOnLoad being bypassed elsewhere.
                if (root.rootObj)
                {
                    ActiveRoleRoots.Add(root);
                    // Undoes ReleaseRoot, which disabled the collider, and resets any scale a
                    // previous owner applied.
                    root.collider.enabled = true;
                    root.rootObj.transform.localScale = Vector3.one;
                    return root;
                }
            }

            // Reached only when the free list is empty or every remaining entry was dead.
            RoleRoot roleRoot = new RoleRoot();
            GameObject spriteRoot = new GameObject("SpriteRoot");
            // LayerMask.NameToLayer returns -1 if no "Sprites" layer is defined in the project
            // settings.
            spriteRoot.layer = LayerMask.NameToLayer("Sprites");
            // Lets pooled roots survive scene loads, so the static lists don't fill with destroyed
            // objects on every map change.
            GameObject.DontDestroyOnLoad(spriteRoot);
            roleRoot.rootObj = spriteRoot;
            roleRoot.transform = spriteRoot.transform;
            roleRoot.typeManager = spriteRoot.AddComponent<OwnerTypeManager>();
            roleRoot.rigidBody = spriteRoot.AddComponent<Rigidbody>();
            // Kinematic, so physics never moves the root. A Rigidbody on one side is what Unity
            // needs to deliver trigger events for the collider.
            roleRoot.rigidBody.isKinematic = true;
            roleRoot.collider = spriteRoot.AddComponent<BoxCollider>();

            // A trigger collider reports overlaps without blocking movement.
            roleRoot.collider.isTrigger = true;
            ActiveRoleRoots.Add(roleRoot);
            return roleRoot;
        }

        /// <summary>
        /// Destroys the root's children, drops it from the active list, and parks it for reuse if
        /// its GameObject still exists.
        /// </summary>
        private static void ReleaseRoot(RoleRoot root)
        {
            if (root.transform)
            {
                // GameObject.Destroy takes effect at the end of the frame, so childCount stays
                // stable and a forward index loop reaches every child.
                for (int i = 0; i < root.transform.childCount; ++i)
                {
                    GameObject.Destroy(root.transform.GetChild(i).gameObject);
                }
            }

            // Also prunes entries whose GameObject is gone. Releasing one root tidies the whole
            // active list as a side effect.
            for (int i = ActiveRoleRoots.Count - 1; i >= 0; --i)
            {
                RoleRoot activeRoot = ActiveRoleRoots[i];
                // Compares by reference, so a root added twice would be removed in both places.
                if (activeRoot == root || activeRoot.rootObj == null)
                {
                    ActiveRoleRoots.RemoveAt(i);
                }
            }

            // A destroyed root is not returned to the free list. GetRoleRoot would drop it anyway.
            if (root.rootObj)
            {
                // Clears the owner link so the pooled root holds no reference to the old sprite.
                // The disabled collider keeps it out of trigger checks while idle.
                root.typeManager.OwnerObject = null;
                root.collider.enabled = false;
                DisactiveRoleRoots.Add(root);
            }
        }
        #endregion

        #region 静态方法

        /// <summary>
        /// Maps the 8 grid directions to yaw in 45-degree steps clockwise from 0. Directions 5 to 7
        /// use negative angles, for example dir 5 gives -135, the same heading as 225.
        /// </summary>
        protected static Quaternion GetQuaternionByDir(int dir)
        {
            Quaternion rotation = Quaternion.identity;
            if (dir == 0)
            { rotation = Quaternion.Euler(0, 0, 0); }
            else if (dir == 1)
            { rotation = Quaternion.Euler(0, 45, 0); }
            else if (dir == 2)
            { rotation = Quaternion.Euler(0, 90, 0); }
            else if (dir == 3)
            { rotation = Quaternion.Euler(0, 135, 0); }
            else if (dir == 4)
            { rotation = Quaternion.Euler(0, 180, 0); }
            else if (dir == 5)
            { rotation = Quaternion.Euler(0, -135, 0); }
            else if (dir == 6)
            { rotation = Quaternion.Euler(0, -90, 0); }
            else if (dir == 7)
            { rotation = Quaternion.Euler(0, -45, 0); }
            // Any dir outside 0 to 7 keeps the identity rotation, the same as dir 0.
            return rotation;
        }

        /// <summary>
        /// Converts a rotation to a whole yaw in degrees, truncating toward zero: 44.9 becomes 44.
        /// </summary>
        protected static int GetYAngle(Quaternion rotation)
        {
            // Quaternion.eulerAngles.y is reported in 0 to 360, so the negative branch below only
            // guards the integer result.
            int angle = (int)rotation.eulerAngles.y;
            if (angle < 0)
            {
                angle += 360;
            }
            return angle;
        }

        /// <summary>
        /// Folds angles above 180 into the negative range before building the rotation. For
        /// example, 270 becomes -90, which is the same heading.
        /// </summary>
        protected static Quaternion GetRotaionByAngle(int angle)
        {
            if (angle > 180)
            {
                angle -= 360;
            }
            return Quaternion.Euler(new Vector3(0, angle, 0));
        }
        #endregion

        /// <summary>
        /// Reads the virtual SpriteType, so when SpriteType itself isn't overridden the message
        /// names Leader and SpriteType logs its own error first.
        /// </summary>
        protected void LogNotImplementedError()
        {
            MUDebug.LogError(SpriteType + " not implemented this method");
        }

        #region 碰撞检测和受击处理

        /// <summary>
        /// Reacts to a skill hit on this sprite: flash, switch to the injured action, then load the
        /// configured hit decoration. A decoration either hangs on the model or sits in world
        /// space.
        /// </summary>
        public void HitBySkill(MagicInfoVO magicVo, SkillActionsVO action, HitDate hitdate)
        {
            // Hidden or model-less sprites get no flash, no action change and no effect.
            if (!The3DGameObject || !The3DGameObject.activeSelf)
            {
                return;
            }

            // The flash happens even while attacking. Only the action change below is suppressed
            // during an attack.
            if (hitdate.IsInjured)
            {
                InvokeBodyFlash();
            }

            bool isAssistanceSkill = action.IsHelpSkill();

            // An ongoing attack is not interrupted, and help skills never put the target into the
            // injured state.
            if (this.Action != GActions.Attack && !isAssistanceSkill)
            {
                if (hitdate.IsInjured)
                {
                    Action = GActions.Injured;
                }
            }

            #region 挂接特效处理

            // Only an exactly empty decoration name stops here. A null name passes this test.
            if (string.Empty == magicVo.TargetDecoration) { return; }

            // Limit 1 puts the decoration only on the hit's named target. Other sprites caught by
            // the same hit get nothing, while a hit with no target still shows it.
            if (magicVo.DecorationLimit == 1 && (hitdate.Target != null && hitdate.Target.RoleID != this.RoleID)) {
                return;
            }
            // Limit 2 lets non-target sprites show the decoration only on combo 0. From the second
            // combo step on it appears on the named target alone.
            if (magicVo.DecorationLimit == 2 && hitdate.Target != null && hitdate.Target.RoleID != this.RoleID && hitdate.HitCombo != 0)
            {
                return;
            }

            // Converts the decoration name to a numeric code. Unknown codes simply skip the effect
            // through the TryGetValue below.
            int magicCode = Global.GetMagicCode(magicVo.TargetDecoration);
            DecorationVO decorationVo = null;
            // The whole table is fetched and probed by key, so a missing entry is silently
            // skipped.
            if (ConfigVO<DecorationVO>.Instance.GetData().TryGetValue(magicCode, out decorationVo))
            {
                FxResLoaderData data = new FxResLoaderData();
                data.assetName = decorationVo.ResName;
                // The decoration's Limit flag never applies to the Leader, so the player's own
                // character always gets its hit effect loaded unrestricted.
                data.isLimited = decorationVo.Limit && SpriteType != GSpriteTypes.Leader;
                data.magicID = magicVo.ID;
                data.soundName = decorationVo.Sound;

                // A non-zero HangPos parents the effect to the hit point, or the model root if the
                // model has none, so it follows the sprite.
                if (decorationVo.HangPos != 0)
                {//相对GSprite原点的挂点偏移
                    if (HitPoint != null)
                    {
                        data.parent = HitPoint;
                    }
                    else
                    {
                        data.parent = The3DGameObject.transform;
                    }
                }
                else
                {//避免与怪物重合，把位置设定到攻击的点上
                    // A HangPos of 0 spawns an unparented effect in world space, starting at the
                    // model's current position.
                    Vector3 spwanPoint = The3DGameObject.transform.position;
                    // For the Leader on a non-injuring hit, the effect is moved forward to the
                    // attack point in the facing direction, using 2 as that lookup's range
                    // argument.
                    if (SpriteType == GSpriteTypes.Leader && !hitdate.IsInjured)
                    {
                        Point targetPoint = Global.Data.GameScene.GetAttackPointByDir(Coordinate, 2, Direction);
                        // Grid points are scaled down by 100 into world units while keeping the
                        // model's height. For example, point (1250, 830) becomes (12.5, y, 8.3).
                        spwanPoint = new Vector3(targetPoint.X / 100.0f, spwanPoint.y, targetPoint.Y / 100.0f);

                        #region 挂接到人物上的、跟随人物朝向旋转
                        data.localRotation = The3DGameObject.transform.rotation;
                        #endregion
                    }
                    else
                    {
                        // Other cases face the effect along the angle carried by the hit data
                        // instead of the model's rotation.
                        data.localRotation = Quaternion.Euler(0, hitdate.SelfAngle, 0);
                    }
                    
                    // With no parent, localPosition and localRotation act as world values.
                    data.parent = null;
                    data.localPosition = spwanPoint;
                }

                #region 加载特效
                // Only action type 0 registers HitEffectLoadOK, so only those skills play a random
                // hit sound once the effect loads.
                if (magicVo.ActionType == 0)
                {
                    new FxResLoader(data, HitEffectLoadOK);
                }
                else
                {
                    new FxResLoader(data, null);
                }

                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Picks one of three hit sounds for the skill's occupation and plays it at volume 1.0. The
        /// loaded object is not used.
        /// </summary>
        private void HitEffectLoadOK(FxResLoaderData data, GameObject obj)
        {
            MagicInfoVO magic = ConfigVO<MagicInfoVO>.Instance.GetData(data.magicID);
            // The integer Range excludes its upper bound, giving 0, 1 or 2, which matches the
            // three names per row.
            int index = UnityEngine.Random.Range(0, 3);
            // ToOcuupation is cast to an int row index. The table has five rows, so only values 0
            // to 4 are valid.
            string strAudioName = AttackHitSound[(int)magic.ToOcuupation][index];
            RalroTia.RalroTiaManager.Instance.PlaySound(strAudioName, 1.0f);
        }

        /// <summary>
        /// Five rows of three sound names, indexed by occupation and then by random variant.
        /// </summary>
        string[][] AttackHitSound = new string[][]{
            new string[]{"SKILL_ZS_Hit01","SKILL_ZS_Hit02","SKILL_ZS_Hit03"},
            new string[]{"SKILL_FS_Hit01","SKILL_FS_Hit02","SKILL_FS_Hit03"},
            new string[]{"SKILL_GS_Hit01","SKILL_GS_Hit02","SKILL_GS_Hit03"},
            new string[]{"SKILL_SD_Hit01","SKILL_SD_Hit02","SKILL_SD_Hit03"},
            new string[]{"SKILL_MJ_Hit01","SKILL_MJ_Hit02","SKILL_MJ_Hit03"},
        };

        #endregion

        

        /// <summary>
        /// 特效挂接点具有子节点时，播放结束后子节点分离操作
        /// </summary>
        public void DetachAllChild(GameObject mModelObj)
        {
			// Collects every active ManagedObject under the model, including one on the model root
			// itself. Each one is unparented, keeps its local values, and is deactivated.
			ManagedObject[] childs = mModelObj.GetComponentsInChildren<ManagedObject>();
            for (int i = 0; i < childs.Length; ++i)
            {
                Vector3 childPosition = childs[i].transform.localPosition;
                Quaternion childRotation = childs[i].transform.localRotation;
                Vector3 childScale = childs[i].transform.localScale;
                // Assigning parent keeps the world pose. Once unparented, local and world space
                // coincide, so restoring the saved local values places each child at its old
                // offsets measured from the world origin.
                childs[i].transform.parent = null;
                childs[i].transform.localPosition = childPosition;
                childs[i].transform.rotation = childRotation;
                childs[i].transform.localScale = childScale;
                // Deactivated after detaching, so it neither renders nor is found by a later
                // non-inclusive scan of this model.
                childs[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 目标死亡时、GSprite回收
        /// </summary>
        /// <param name="mModelObj"></param>
		public void ManualReleaseAllCache(GameObject mModelObj)
		{
			// The true argument includes inactive children, so cached objects are released even
			// when hidden.
			var childs = mModelObj.GetComponentsInChildren<ManagedObject>(true);
			if(childs != null)
			{
				for(int i = 0; i < childs.Length; ++i)
				{
					var managedObject = childs[i];
					// Only objects flagged as cache objects are released. Others under the model
					// are left as they are.
					if(managedObject != null && managedObject.isCacheObject)
					{
						managedObject.ManualRelease();
					}
				}
			}
		}

		public void ManualEnableAllCache(GameObject mModelObj)
		{
			// Includes inactive children and applies to every ManagedObject found, with no
			// cache-flag filter, unlike ManualReleaseAllCache.
			var childs = mModelObj.GetComponentsInChildren<ManagedObject>(true);
			foreach(var child in childs)
			{
				child.ManualEnable();
			}
		}

        #region 仇恨值列表
        /// <summary>
        /// Plain virtual auto-property. It stays null until something assigns it.
        /// </summary>
        public virtual List<int> EnmityList {
            get;
            set;
        }
        #endregion

        #region 目标角色的标记头顶装饰
        /// <summary>
        /// Replaces the overhead target marker: stops any pending load, removes the current marker,
        /// and when visible is true loads the decoration for the given code.
        /// </summary>
        public void SetLockDecoVisible(int code, bool visible)
        {
            // Stopping the pending loader keeps an earlier request from attaching its marker after
            // a newer one.
            if (TargetDecoLoader != null) {
                TargetDecoLoader.Stop();
            }

            // Runs even when visible is true, so a repeated show call first removes the old
            // marker.
            RemoveChild("TargetDeco");

            if (visible)
            {
                DecorationVO decoration = ConfigVO<DecorationVO>.Instance.GetData(code);
                // An unknown code leaves the sprite with no marker, since the old one was already
                // removed.
                if (decoration == null)
                    return;

                FxResLoaderData data = new FxResLoaderData();
                data.isLimited = false;
                data.assetName = decoration.ResName;
				// The loader is remembered so a later call can stop it. The completion callback
				// clears the reference.
				TargetDecoLoader = (new FxResLoader(data, OnTargetDecoLoadComplete));
            }
        }

        /// <summary>
        /// Pending load for the target marker, or null when idle or finished.
        /// </summary>
        protected FxResLoader TargetDecoLoader;
        private void OnTargetDecoLoadComplete(FxResLoaderData data, GameObject go)
        {
            // Cleared first so a later SetLockDecoVisible call does not stop a loader that has
            // already finished.
            TargetDecoLoader = null;

            // A failed or destroyed result leaves the sprite without a marker.
            if (!go) return;

            go.transform.parent = The3DGameObject.transform;
            go.transform.localPosition = Vector3.zero;
            var scale = The3DGameObject.transform.localScale;
            // Cancels the model's own scale so the marker keeps its authored size. A model scaled
            // by 2 gives the marker a local scale of 0.5.
            go.transform.localScale = new Vector3(1 / scale.x, 1 / scale.y, 1 / scale.z);
            // Registered under a fixed ID, which is the name SetLockDecoVisible removes on its
            // next call.
            AddChild("TargetDeco", go);
        }
        #endregion

        #region 锁定目标角色的标记头顶装饰
        /// <summary>
        /// Same flow as SetLockDecoVisible, but for the locked-target marker, under its own ID and
        /// loader field, so both markers can be shown together.
        /// </summary>
        public void SetLockTargetDecoVisible(int code, bool visible)
        {
            if (LockTargetDecoLoader != null) {
                LockTargetDecoLoader.Stop();
            }

            RemoveChild("lockTargetDeco");

            if (visible)
            {
                DecorationVO decoration = ConfigVO<DecorationVO>.Instance.GetData(code);
                if (decoration == null)
                    return;

                FxResLoaderData data = new FxResLoaderData();
                data.isLimited = false;
                data.assetName = decoration.ResName;
				LockTargetDecoLoader = (new FxResLoader(data, OnLockTargetDecoLoadComplete));
            }
        }

        protected FxResLoader LockTargetDecoLoader;
        /// <summary>
        /// Attaches the locked-target marker like OnTargetDecoLoadComplete, with one size exception
        /// for a particular tower monster.
        /// </summary>
        private void OnLockTargetDecoLoadComplete(FxResLoaderData data, GameObject go)
        {
            LockTargetDecoLoader = null;

            if (!go) return;

            go.transform.parent = The3DGameObject.transform;
            go.transform.localPosition = Vector3.zero;
            var scale = The3DGameObject.transform.localScale;
            go.transform.localScale = new Vector3(1 / scale.x, 1 / scale.y, 1 / scale.z);
            // A LangHunTower monster on a ZhanMengZhanChang map gets a fixed local scale of 2.
            // This replaces the inverse-scale correction, so its marker grows with the model's
            // scale.
            if (this.SpriteType == GSpriteTypes.Monster && this.MonsterType == MonsterTypes.LangHunTower && Global.GetMapSceneUIClass() == AldaRix.GameFramework.Logic.SceneUIClasses.ZhanMengZhanChang)
            {
                go.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
            }
            AddChild("lockTargetDeco", go);
        }
        #endregion
    }
}
