/*
 * Drives the in-scene model of a player role. It loads the body from RoleData, then hangs wings,
 * weapons, a pet, a mount, an orbiting shield, guard and HunQi, a QiZhi and effect decorations on
 * it through asynchronous resource loaders. LoadRoleBody calls UnloadRoleBody first and then
 * starts a RoleResLoader. OnRoleLoadCompleted attaches the body and fans out to the other Show and
 * Load methods, and most of their completion callbacks clear their loader field before parenting
 * what arrived. OnFrameRender runs each frame to tick the action state machine, turn the root,
 * orbit the followers and end body flashes. Static counters cap how many non-leader roles show
 * each attachment.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;
using SceneUIClasses = AldaRix.GameFramework.Logic.SceneUIClasses;
using AldaRix.Drawing;
using RalroTia;
using AldaRix.GameEngine.Scene;
using AldaRix.Common;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.AssetManagement;

namespace AldaRix.GameEngine.GameCore
{
    /// <summary>
    /// Leader and other roles share this class and are told apart by SpriteType throughout. The
    /// leader is exempt from most visibility caps, never has its attachment effects hidden, and is
    /// the only sprite that drives footstep sounds.
    /// </summary>
    public class RoleSpriteBase : GSprite
    {
        /// <summary>
        /// Most getters tolerate a null mRoleData and return 0, false or empty. LoadMount and
        /// several load callbacks read it without a check, so they must run only after role data is
        /// set.
        /// </summary>
        protected RoleData mRoleData = null;
        /// <summary>
        /// 玩家身体上挂着的状态机
        /// </summary>
        private RoleActionCtl mActionStateMachine = null;
        /// <summary>
        /// This is the target rotation, not the applied one. OnFrameRender slerps the root toward
        /// it, so setting Rotation takes effect over several frames.
        /// </summary>
        protected Quaternion mRotation = Quaternion.identity;
        protected bool mVisible = false;
        private bool mIsFlying = false;
        protected bool mOnHorse = false;
        protected bool mIsFighting = false;
        protected bool mIsGuarding = false;
        protected bool mIsInSafeRegion = false;
        protected WeaponStates mWeaponState = WeaponStates.WeaponStates_None;

        /// <summary>
        /// These static switches are shared by every role sprite. When a flag is false, the
        /// matching object is not shown on body load, not orbited in OnFrameRender and not released
        /// in OnDeath or UnloadRoleBody. isOpenHunQi starts true and the other two start false.
        /// </summary>
        public static bool isOpenShield;
        public static bool isOpenGuard;
        public static bool isOpenHunQi = true;

        /// <summary>
        /// 当前座騎ID，0表示未騎乘
        /// </summary>
        protected int mCurrentMountID = 0;

        /// <summary>
        /// Caches the last action that was mapped from the state machine or written to it. The
        /// getter leaves it unchanged for states it does not map, so those states report the
        /// previous action.
        /// </summary>
        private GActions _Action = GActions.Stand;

        /// <summary>
        /// These are the orbit angles for ObjectFollow. The shield angle starts at 180 (integer 360
        /// / 2), so the shield and the HunQi begin on opposite sides of the role. Both are wrapped
        /// back below 360 while in use.
        /// </summary>
        private float angleHunQi = 0;
        private float angleShield = 360 / 2;

        /// <summary>
        /// Phase of the vertical bob, shared by every follower of this sprite. It advances by
        /// deltaTime * 137 on each ObjectFollow call and wraps at 360.
        /// </summary>
        private float heightTime = 0;


        public RoleData CurRoleData
        {
            get { return mRoleData; }
        }

        public RoleActionCtl RoleAction
        {
            get { return mActionStateMachine; }
        }

        public override bool Visible
        {
            get { return mVisible; }
        }
        public override bool IsFlying
        {
            get { return mIsFlying; }
            // Only a real change recomputes the Y offset. ShowWing and the wing load callback both
            // write this flag, so repeated writes of the same value cost nothing.
            set
            {
                if (value != mIsFlying)
                {
                    mIsFlying = value;
                    RoleInfoManager.Instance.UpdateYOffset(this);
                }
            }
        }
        public override bool InWater
        {
            get
            {
                if (null == mRoleData)
                    return false;

                // The map's MoveType decides water. A role in a safe region on such a map still
                // reports false, and so does a map that is missing from config.
                SettingMapVO map = ConfigVO<SettingMapVO>.Instance.GetData(mRoleData.MapCode);
                if (map == null)
                    return false;

                return map.MoveType == 1 && !IsInSafeRegion;
            }
        }
        public override bool OnHorse
        {
            get { return mOnHorse; }
            // OnHorseLoadCompleted and UnLoadMount set this. As with IsFlying, only a change
            // recomputes the Y offset.
            protected set
            {
                if (value != mOnHorse)
                {
                    mOnHorse = value;
                    RoleInfoManager.Instance.UpdateYOffset(this);
                }
            }
        }

        public override bool IsFighting
        {
            get
            {
                return mIsFighting;
            }
            set
            {
                mIsFighting = value;
            }
        }

        public override bool IsGuarding
        {
            get
            {
                return mIsGuarding;
            }
            set
            {
                mIsGuarding = value;
            }
        }

        public override bool IsInSafeRegion
        {
            get { return mIsInSafeRegion; }
            set
            {

                // Entering a safe region clears fighting and guarding. Leaving one leaves both
                // flags as they are, so they stay false until something sets them again.
                if (value)
                {
                    IsFighting = false;
                    IsGuarding = false;
                }

                mIsInSafeRegion = value;
            }
        }

        public override WeaponStates WeaponState
        {
            get { return mWeaponState; }
            set { mWeaponState = value; }
        }

        public virtual int ZhuanZhiLv
        {
            get
            {
                if (null != mRoleData)
                {
                    return mRoleData.ZhuanZhiLv;
                }
                return 0;
            }
            // Most data-backed setters below follow one pattern. They write through to mRoleData
            // when it exists and raise RoleInfoUpdated even when there is no data to write.
            set
            {
                if (null != mRoleData)
                {
                    mRoleData.ZhuanZhiLv = value;
                }
                RoleInfoUpdated = true;
            }
        }

        public virtual int ElementGuard
        {
            get
            {
                if (null != mRoleData)
                {
                    // For the local player's own role, a missing guard id (0 or below) is filled
                    // from GoodsManager on read, so this getter can change mRoleData. Other roles
                    // return whatever the server data holds.
                    if (mRoleData.ElementGuardGoodsId <= 0 && mRoleData.RoleID == Global.Data.roleData.RoleID)
                    {
                        mRoleData.ElementGuardGoodsId = GoodsManager.GetCurGuardID();
                    }

                    return mRoleData.ElementGuardGoodsId;
                }

                return 0;
            }
            set
            {
                if (null != mRoleData)
                {
                    mRoleData.ElementGuardGoodsId = value;
                    // Only the local role pushes the new id back into GoodsManager. This keeps
                    // this setter in step with the lazy fill in the getter.
                    if (mRoleData.RoleID == Global.Data.roleData.RoleID)
                    {
                        GoodsManager.SetCurGuardID(mRoleData, mRoleData.ElementGuardGoodsId);
                    }
                }
                RoleInfoUpdated = true;
            }
        }

        public virtual bool IsEnemy
        {
            get
            {
                return mRoleData != null && mRoleData.isEnemy;
            }
            set
            {
                // Returns early when there is no data or the value is unchanged. RoleInfoUpdated
                // is therefore raised only on a real change, unlike the title and ZhuanZhiLv
                // setters.
                if (mRoleData == null || mRoleData.isEnemy == value)
                {
                    return;
                }

                mRoleData.isEnemy = value;
                RoleInfoUpdated = true;
            }
        }

        public virtual int TitleID1
        {
            get
            {
                return (null == mRoleData ? 0 : mRoleData.TitleID1);
            }
            set
            {
                if (null != mRoleData)
                {
                    mRoleData.TitleID1 = value;
                }
                RoleInfoUpdated = true;
            }
        }

        public virtual int TitleID2
        {
            get
            {
                return (null == mRoleData ? 0 : mRoleData.TitleID2);
            }
            set
            {
                if (null != mRoleData)
                {
                    mRoleData.TitleID2 = value;
                }
                RoleInfoUpdated = true;
            }
        }

        public virtual int GodHead
        {
            get
            {
                return (null == mRoleData ? 0 : mRoleData.GodHeadLevel);
            }
            set
            {
                if (null != mRoleData)
                {
                    mRoleData.GodHeadLevel = value;
                }
                RoleInfoUpdated = true;
            }
        }

        public virtual int RoleBossBelongState
        {
            get
            {
                return (null == mRoleData ? 0 : mRoleData.FirstAttackerType);
            }
            set
            {
                if (null != mRoleData)
                {
                    mRoleData.FirstAttackerType = value;
                }
                RoleInfoUpdated = true;
            }
        }

        public virtual int RoleZoneID
        {
            get
            {
                // Without role data the zone defaults to 1, whereas the neighbouring getters
                // default to 0.
                return (null == mRoleData ? 1 : mRoleData.ZoneID);
            }
            set
            {
                if (null != mRoleData)
                {
                    mRoleData.ZoneID = value;
                }
                RoleInfoUpdated = true;
            }
        }

        public virtual string RoleServerName
        {
            get
            {
                // Looks up the server entry for the role's zone. Missing global server data,
                // missing role data or a missing entry all give an empty string.
                if (null != Global.Data.ServerData && null != mRoleData)
                {
                    BuffServerInfo item = Global.Data.ServerData.GetServerInfo(mRoleData.ZoneID);
                    if (null != item)
                    {
                        return item.strServerName;
                    }
                }
                return string.Empty;
            }
        }

        public override bool HasCaiJiWuZiIcon
        {
            get { return base.HasCaiJiWuZiIcon; }
            // Calls the base setter only on a change. It then shows or removes the QiZhi to match
            // the new value, read back from the base field.
            set
            {
                if (value == mHasCaiJiWuZiIcon)
                    return;

                base.HasCaiJiWuZiIcon = value;

                if (mHasCaiJiWuZiIcon)
                {
                    ShowQiZhi();
                }
                else
                {
                    HideQiZhi();
                }
            }
        }

        /// <summary>
        /// ShowQiZhi reads this property. Outside ShenYuanZhengBa scenes it always reports false,
        /// whatever the base flag holds.
        /// </summary>
        protected bool HasQiZhiIcon
        {
            get
            {
                //非神渊争霸场景无需显示气泡
                if (!Global.IsShenYuanZhengBaScene(Global.GetMapSceneUIClass()))
                    return false;
                return HasCaiJiWuZiIcon;
            }
            set
            {
                //非神渊争霸场景无需显示气泡
                if (!Global.IsShenYuanZhengBaScene(Global.GetMapSceneUIClass()))
                    return;
                HasCaiJiWuZiIcon = value;
            }
        }

        public override int HorseID
        {
            get { return mCurrentMountID; }
        }

        public override bool MountIsUsingSkin
        {
            get
            {
                // True only for an in-use mount with a positive skin id. LoadMount uses the same
                // test to prefer the skin id as mCurrentMountID.
                if (mRoleData == null)
                    return false;

                MountsDataV2 mountsData = mRoleData.mountsDataV2;
                if (mountsData == null || mountsData.IsUse == false)
                    return false;
                return mountsData.UsingSkinID > 0;
            }
        }

        /// <summary>
        /// mHasWeapon is derived from equipped goods in LoadRoleBody. mHoldWeapon selects the hang
        /// point list that ChangeWeaponsPosition and OnWeaponLoadCompleted use: the fighting points
        /// when true and the safe-zone points when false.
        /// </summary>
        protected bool mHasWeapon = false;
        protected bool mHoldWeapon = false;

        public override Quaternion Rotation
        {
            get
            {
                return mRotation;
            }
            set
            {
                mRotation = value;
            }
        }

        public override GActions Action
        {
            get
            {
                // Before the first body load creates the state machine, the action always reads as
                // Stand.
                if (RoleAction == null)
                {
                    _Action = GActions.Stand;
                    return _Action;
                }

                // Maps the state machine's current state to an action. States not listed here,
                // such as MoBai or ShenGeJueXing, leave _Action at its previous value.
                ActionState state = RoleAction.GetCurrentState();
                if (state == ActionState.Attack)
                {
                    _Action = GActions.Magic;
                }

                else if (state == ActionState.Collect)
                {
                    _Action = GActions.Collect;
                }
                else if (state == ActionState.Plant)
                {
                    _Action = GActions.Plant;
                }
                else if (state == ActionState.Death)
                {
                    _Action = GActions.Death;
                }
                else if (state == ActionState.Idle)
                {
                    _Action = GActions.Stand;
                }
                else if (state == ActionState.Move)
                {
                    _Action = GActions.Run;
                }
                else if (state == ActionState.Injured)
                {
                    _Action = GActions.Injured;
                }
				else if (state == ActionState.ChuanGong)
				{
					_Action = GActions.ChuanGong;
				}

                return _Action;
            }
            set
            {
                // Writes are ignored until OnRoleLoadCompleted has created the state machine, so
                // an action set earlier is lost.
                if (RoleAction == null)
                    return;

                _Action = value;

                // Magic and Attack both map to the single Attack state, so reading Action back
                // after setting Attack gives Magic.
                if (_Action == GActions.Magic || _Action == GActions.Attack)
                {
                    RoleAction.SetSpriteState(ActionState.Attack);
                }
                else if (_Action == GActions.Run || _Action == GActions.Walk)
                {
                    RoleAction.IsMoving = true;
                    RoleAction.SetSpriteState(ActionState.Move);
                }
                else if (_Action == GActions.Stand || _Action == GActions.IdleStand)
                {
                    // Standing stops movement. Only Collect and Plant are forced back to Idle
                    // here; any other state is left for the state machine to end on its own.
                    RoleAction.IsMoving = false;

                    ActionState state = RoleAction.GetCurrentState();
                    if (state == ActionState.Collect
                        || state == ActionState.Plant)
                    {
                        RoleAction.ForceSetSpriteState(ActionState.Idle);
                    }
                }
                else if (_Action == GActions.Injured)
                {
                    // Injured only raises a flag on the state machine and does not request a state
                    // change.
                    RoleAction.isInjure = true;
                }
                else if (_Action == GActions.Death)
                {
                    // OnDeath releases the orbiting objects and unmounts before the Death state is
                    // entered.
                    OnDeath();
                    RoleAction.SetSpriteState(ActionState.Death);
                }
                else if (_Action == GActions.Mobai)
                {
                    RoleAction.SetSpriteState(ActionState.MoBai);
                }
                else if (_Action == GActions.Collect || _Action == GActions.Plant)
                {
                    //immediate set for collect, plant, avoid moving.
                    ActionState state = RoleAction.GetCurrentState();
                    if (state == ActionState.Move)
                    {
                        RoleAction.ForceSetSpriteState(ActionState.Idle);
                    }

                    if (_Action == GActions.Collect)
                    {
                        RoleAction.SetSpriteState(ActionState.Collect);
                    }
                    else
                    {
                        RoleAction.SetSpriteState(ActionState.Plant);
                    }
                }

				else if (_Action == GActions.ChuanGong)
				{
					RoleAction.SetSpriteState(ActionState.ChuanGong);
                    // For the leader, entering ChuanGong also turns footstep sounds off.
                    if (SpriteType == GSpriteTypes.Leader)
                    {
                        RalroTiaManager.Instance.SetFootStepActive(false, FootType.Walk, 0, -1);
                    }
				}

            }
        }

        /// <summary>
        /// The state machine ticks first, so the Action read below reflects this frame's state.
        /// </summary>
        public override void OnFrameRender()
        {
            if (RoleAction != null)
            {
                RoleAction.Update();
            }
            // The Slerp fraction is deltaTime * 15. At 0.02 s per frame each frame covers 30% of
            // the remaining angle, so turns ease out. Turning is skipped while jumping and once
            // the root matches exactly.
            if (mRootTrans && mRotation != mRootTrans.rotation && Action != GActions.Jump)
            {
                mRootTrans.rotation = Quaternion.Slerp(mRootTrans.rotation, mRotation, Time.deltaTime * 15f);
            }

            if (isOpenHunQi)
            {
                // Each follower orbits at radius 0.8. Index 0 uses the HunQi angle and index 1 the
                // shield angle, which the shield and the guard share.
                if (mHunQiObject)
                    ObjectFollow(mHunQiObject, The3DGameObject, 0.8f, 0);
            }
            if (isOpenShield)
            {
                if (mShieldObject)
                    ObjectFollow(mShieldObject, The3DGameObject, 0.8f, 1);
            }
            if (isOpenGuard)
            {
                if (mGuardObject)
                    ObjectFollow(mGuardObject, The3DGameObject, 0.8f, 1);
            }

            // The flash ends on the first frame after mEndFlashTime, and all flash renderers
            // switch off together.
            if (mIsFlashing)
            {
                if (Time.time > mEndFlashTime)
                {
                    mIsFlashing = false;

                    using (DictionaryView<GameObject, FlashRenderer>.Enumerator e = mFlashRenderers.GetEnumerator())
                    {
                        while (e.MoveNext())
                        {
                            e.Current.Value.SetState(false);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Places follow on a circle around root, with x = Cos(angle) * rad and z = Sin(angle) *
        /// rad, at a height above any mount or wings that bobs with heightTime. The angle then
        /// grows by deltaTime * 180, about 3 per frame at 60 fps, which is a full 360 every two
        /// seconds. The angle and heightTime belong to the sprite, not the follower, so each extra
        /// follower drawn in a frame advances them again.
        /// </summary>
        protected void ObjectFollow(GameObject follow, GameObject root, float rad, int index, float statueSpriteScale = -1)
        {
            if (null == follow || null == root)
                return;

            //follow目标Transform
            Transform targetTransform = follow.transform;
            //root物体Transform
            Transform currentTransform = root.transform;
            //弧度
            float yMove = 0f;
            float xMove = 0f;

            //距离
            if (index == 1)
            {
                yMove = MathUtils.Sin(angleShield);
                xMove = MathUtils.Cos(angleShield);
            }
            else
            {
                yMove = MathUtils.Sin(angleHunQi);
                xMove = MathUtils.Cos(angleHunQi);
            }

            float radius = rad;

            float destHeight = 0f;

            // The mounted height comes from the mount config's ModelHeight. It is looked up by
            // MountID even when a skin is in use.
            if (mRoleData != null && mRoleData.mountsDataV2 != null)
            {
                DuiHuanMountsVO mount = ConfigVO<DuiHuanMountsVO>.Instance.GetData(mRoleData.mountsDataV2.MountID);
                if (mount != null)
                {
                    destHeight = mount.ModelHeight;
                }
            }

            //速度
            heightTime += Time.deltaTime * 137;
            if (heightTime > 360)
            {
                heightTime -= 360;
            }

            // Example: on foot and not flying, height is 1.2 + 0 + 0.5 * Sin(heightTime). Flying
            // adds 0.3, and a mount replaces that term with ModelHeight. A statueSpriteScale of 2
            // doubles only the 1.2 base, giving 2.4.
            float height = 0f;
            if (statueSpriteScale > 0)
            {
                height = 1.2f * (float)statueSpriteScale + (mOnHorse ? destHeight : (IsFlying ? 0.3f : 0f)) + MathUtils.Sin(heightTime) * 0.5f;
            }
            else
            {
                height = 1.2f + (mOnHorse ? destHeight : (IsFlying ? 0.3f : 0f)) + MathUtils.Sin(heightTime) * 0.5f;
            }

            // The wrap runs after this call has already taken its sine and cosine. A call can
            // therefore read an angle just past 360 once before it is brought back.
            if (angleShield >= 360)
                angleShield -= 360;
            if (angleHunQi >= 360)
                angleHunQi -= 360;

            //设置目标位置
            targetTransform.position = currentTransform.position +
                new Vector3(xMove * radius, height,
                yMove * radius);

            if (index == 1)
            {
                //速度
                angleShield += Time.deltaTime * 180;
            }
            else
            {
                //速度
                angleHunQi += Time.deltaTime * 180;
            }
        }

        /// <summary>
        /// For each enabled follower, stops its pending loader and releases its object. The
        /// GameObject is destroyed only when it carries a ManagedObject, but the field is cleared
        /// either way, so a later Show starts a fresh load. UnLoadMount runs with isLoad false, so
        /// for the local role it can send the ride toggle.
        /// </summary>
        protected void OnDeath()
        {
            if (isOpenShield)
            {
                if (null != mShieldResLoader)
                {
                    mShieldResLoader.Stop();
                    mShieldResLoader = null;
                }

                if (null != mShieldObject)
                {
                    ManualReleaseAllCache(mShieldObject);
                    ManagedObject mo = mShieldObject.GetComponent<ManagedObject>();
                    if (null != mo)
                        GameObject.Destroy(mShieldObject);

                    mShieldObject = null;
                }
            }

            if (isOpenGuard)
            {
                if (null != mGuardResLoader)
                {
                    mGuardResLoader.Stop();
                    mGuardResLoader = null;
                }

                if (null != mGuardObject)
                {
                    ManualReleaseAllCache(mGuardObject);
                    ManagedObject mo = mGuardObject.GetComponent<ManagedObject>();
                    if (null != mo)
                        GameObject.Destroy(mGuardObject);

                    mGuardObject = null;
                }
            }


            if (isOpenHunQi)
            {
                if (null != mHunQiResLoader)
                {
                    mHunQiResLoader.Stop();
                    mHunQiResLoader = null;
                }

                if (null != mHunQiObject)
                {
                    ManualReleaseAllCache(mHunQiObject);
                    ManagedObject mo = mHunQiObject.GetComponent<ManagedObject>();
                    if (null != mo)
                        GameObject.Destroy(mHunQiObject);

                    mHunQiObject = null;
                }
            }

            UnLoadMount();
        }

        protected Transform mHitPoint;


        /// <summary>
        /// The root object is the parent of the body, the mount and the orbiting followers. It is
        /// also the reference point that ObjectFollow orbits.
        /// </summary>
        public override GameObject The3DGameObject
        {
            get { return mRootObject; }
        }

        public override GameObject BodyObject
        {
            get { return mBodyObject; }
            set { }
        }


        public override Transform HitPoint
        {
            get
            {
                return mHitPoint;
            }
        }
        public override Animator animator
        {
            get
            {
                return mAnimator;
            }
            set
            {
                mAnimator = value;
            }
        }
        public override Animator HorseAnimation
        {
            get
            {
                return mHorseAnimation;
            }
        }

        public override PetSprite Pet
        {
            get { return mPetSprite; }
            set { mPetSprite = value; }
        }

        public virtual LeaderMove MoveScript
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 根部
        /// </summary>
        protected Transform mRootTrans = null;
        /// <summary>
        /// Load callbacks check mRootObject. Once it is gone they release what they loaded instead
        /// of attaching it.
        /// </summary>
        protected GameObject mRootObject = null;

        protected GameObject mBodyObject = null;
        protected GameObject mWingsObject = null;
        /// <summary>
        /// Index-aligned with the hang point lists below: weapon i is placed on hang point i.
        /// </summary>
        protected List<GameObject> mWeaponObjects = null;
        protected GameObject mShieldObject = null;
        protected GameObject mGuardObject = null;
        protected GameObject mHunQiObject = null;
        protected GameObject mQiZhiObject = null;
        /// <summary>
        /// 坐骑实体
        /// </summary>
        protected GameObject mHorseObject = null;

        protected GameObject mShadowObject = null;

        /// <summary>
        /// 挂在玩家身上的宠物
        /// </summary>
        protected PetSprite mPetSprite = null;

        /// <summary>
        /// Counts of attachments shown by non-leader sprites across the whole scene, checked
        /// against the LGQualityManager caps. Each sprite's XIsVisable flag keeps its own increment
        /// and decrement paired.
        /// </summary>
        public static int PetCount;
        public static int WingsCount;
        public static int ShieldCount;
        public static int GuardCount;
        public static int HunQiCount;
        public static int QiZhiCount;

        public bool PetIsVisable = false;
        public bool WingIsVisable = false;
        public bool ShieldIsVisable = false;
        public bool GuardIsVisable = false;
        public bool HunQiIsVisable = false;
        public bool QiZhiIsVisable = false;
        
        /// <summary>
        /// 玩家动作控制器
        /// </summary>
        protected Animator mAnimator = null;

        /// <summary>
        /// 坐骑动作控制器
        /// </summary>
        protected Animator mHorseAnimation = null;

        /// <summary>
        /// 当前翅膀动作控制器
        /// </summary>
        protected Animator mWingsAnimator = null;

        /// <summary>
        /// Current wing tint, so UpdateWingsColor repaints only when the PK state changes.
        /// </summary>
        protected bool mIsRedWings = false;

        protected RoleResLoader mBodyLoader = null;
        protected WingsResLoader mWingsLoader = null;
        protected WeaponResLoader mWeaponLoader = null;
        protected HunQiResLoader mHunQiResLoader = null;
        protected QiZhiResLoader mQiZhiResLoader = null;
        protected ShieldResLoader mShieldResLoader = null;
        protected GuardResLoader mGuardResLoader = null;
        protected HorseResLoader mHorseLoader = null;
        protected ChildResLoader mShadowLoader = null;

        /// <summary>
        /// mDecoObjects holds live effects by category name: TaoZhuang, QiangHua, LevelUp,
        /// ChuanGong or passiveSkill plus an id. mRootDecoLoaders holds pending loads under the
        /// same names, so each category has at most one pending load and one live object.
        /// </summary>
        protected Dictionary<string, ManagedObject> mDecoObjects = new Dictionary<string, ManagedObject>();
        protected DictionaryView<string, FxResLoader> mRootDecoLoaders = new DictionaryView<string, FxResLoader>();
        protected DictionaryView<string, ChildResLoader> mBodyDecoLoaders = new DictionaryView<string, ChildResLoader>();

        /// <summary>
        /// Safe-zone points are picked per weapon from its action type. Fighting points come by
        /// name from the weapon loader's hangPointList.
        /// </summary>
        protected List<GameObject> mSafeZoneWeaponHangPoints = new List<GameObject>();
        protected List<GameObject> mFightingWeaponHangPoints = new List<GameObject>();

        /// <summary>
        /// 主要用于同一翅膀id的翅膀颜色不再频繁刷新
        /// </summary>
        private long PreWingID = -1;

        public bool mIsPlayShenGeJueXingActionEffect;

        /// <summary>
        /// InvokeBodyFlash switches the renderers on and sets mEndFlashTime, and OnFrameRender
        /// switches them off once that time passes. The map holds one FlashRenderer each for the
        /// body, the wings and the horse while they exist.
        /// </summary>
        private bool mIsFlashing;
        private float mEndFlashTime;
        private DictionaryView<GameObject, FlashRenderer> mFlashRenderers = new DictionaryView<GameObject, FlashRenderer>();

        /// <summary>
        /// SetParentAgain re-parents these child decorations to the root after each body load.
        /// </summary>
        protected DictionaryView<string, GDecoration> ChildrenObjectsDict = new DictionaryView<string, GDecoration>();

        /// <summary>
        /// Returns silently when visibility for this sprite type is off or role data is missing.
        /// Otherwise everything already loaded is released first, so a reload always starts from an
        /// empty body.
        /// </summary>
        public virtual void LoadRoleBody()
        {
            if (SpriteType == GSpriteTypes.Leader && !Global.Data.GameScene.IsLeaderVisible)
                return;

            if (SpriteType == GSpriteTypes.Other && !Global.Data.GameScene.IsOtherRoleVisible)
                return;

            if (null == mRoleData)
                return;

            UnloadRoleBody();

            SceneUIClasses sceneType = Global.GetMapSceneUIClass();
            mHasWeapon = RoleDataHelper.HasWeaponEquiped(mRoleData);
            mWeaponState = RoleDataHelper.GetWeaponState(mRoleData);

            RoleLoaderData loaderData = new RoleLoaderData();
            loaderData.parent = mRootObject;
            // Only non-leaders honour the hide-effect setting.
            loaderData.hideEffect = SpriteType != GSpriteTypes.Leader && Global.Data.SysSetting.HideGameEffect;
            loaderData.occupation = mRoleData.Occupation;
            loaderData.roleSex = mRoleData.RoleSex;
            loaderData.surefaceList = mRoleData.surfaceList;

            bool isCrowdedScene = sceneType == SceneUIClasses.DragonBattle
                || sceneType == SceneUIClasses.TieXueLuJing
                || sceneType == SceneUIClasses.LuoLanChengZhan
                || sceneType == SceneUIClasses.ZhanMengZhanChang
                || Global.IsShenYuanZhengBaScene(sceneType);
            // Non-leaders use low-res models when more than six other roles are visible or the
            // scene is one of the crowded ones above. For example, 7 visible roles force low res.
            // The leader never uses low res.
            loaderData.forceUseLowRes = SpriteType != GSpriteTypes.Leader && (GScene.VisibleOtherRoleCount > 6 || isCrowdedScene);

            // Battle maps with a side, PKKing and WangZheXiaGu dress the role from scene-specific
            // goods lists. Only the final branch uses the role's own goods, wings and equip parts.
            if (Global.IsBattleMap() && mRoleData.BattleWhichSide >= 1)
            {
                loaderData.InitBattleGoodsList(mRoleData.BattleWhichSide);
            }
            else if (sceneType == SceneUIClasses.PKKing)
            {
                loaderData.InitPKKingGoodsList();
            }
            else if (sceneType == SceneUIClasses.WangZheXiaGu)
            {
                loaderData.InitWZXGGoodsList(mRoleData.BattleWhichSide);
            }
            else
            {
                loaderData.goodsDataList = mRoleData.GoodsDataList;
                loaderData.wingData = mRoleData.MyWingData;
                loaderData.RoleEquipDir = mRoleData.RoleEquipPartDataDic;
            }

            // The rest of the setup happens in OnRoleLoadCompleted when the body arrives.
            mBodyLoader = new RoleResLoader(loaderData, OnRoleLoadCompleted, null);
        }

        /// <summary>
        /// Sets exactly one of the Run, Walk and Stand animator bools, and Stand also plays its
        /// state at once. For the leader the footstep interval is half the matching clip's length:
        /// a 0.8 s Run clip gives steps every 0.4 s. If no clip has that name, no footstep call is
        /// made.
        /// </summary>
        public override void ChangeHorseAction(GActions action)
        {
            if (null == HorseAnimation)
                return;


            if (action == GActions.Run)
            {
                HorseAnimation.SetBool("Run", true);
                HorseAnimation.SetBool("Walk", false);
                HorseAnimation.SetBool("Stand", false);
                if (SpriteType == GSpriteTypes.Leader)
                {
                    AnimationClip[] clips = HorseAnimation.runtimeAnimatorController.animationClips;
                    for (int i = 0; i < clips.Length; i++)
                    {
                        if (clips[i].name == "Run")
                            RalroTiaManager.Instance.SetFootStepActive(true, FootType.HorseRun, clips[i].length * 0.5F, HorseID);
                    }
                }
            }
            else if (action == GActions.Walk)
            {
                HorseAnimation.SetBool("Run", false);
                HorseAnimation.SetBool("Walk", true);
                HorseAnimation.SetBool("Stand", false);
                if (SpriteType == GSpriteTypes.Leader)
                {
                    AnimationClip[] clips = HorseAnimation.runtimeAnimatorController.animationClips;
                    for (int i = 0; i < clips.Length; i++)
                    {
                        if (clips[i].name == "Walk")
                            RalroTiaManager.Instance.SetFootStepActive(true, FootType.HorseWalk, clips[i].length * 0.5F, HorseID);
                    }
                }
            }
            else if (action == GActions.Stand)
            {
                HorseAnimation.SetBool("Run", false);
                HorseAnimation.SetBool("Walk", false);
                HorseAnimation.SetBool("Stand", true);
                HorseAnimation.Play("Stand");
                if (SpriteType == GSpriteTypes.Leader)
                {
                    RalroTiaManager.Instance.SetFootStepActive(false, FootType.Walk, 0, -1);
                }
            }
            else if (action == GActions.ChuanGong)
            {
                if (SpriteType == GSpriteTypes.Leader)
                {
                    RalroTiaManager.Instance.SetFootStepActive(false, FootType.Walk, 0, -1);
                }
            }
        }

        public override void ChangeWingsAction(GActions action)
        {
            // Skipped when no wings are loaded or the sprite is hidden. Only Stand and Run change
            // the wing animator.
            if ((null == mWingsAnimator) || !(Visible))
            {
                return;
            }

            if (action == GActions.Stand)
            {
                mWingsAnimator.SetBool("Walk", false);
                mWingsAnimator.SetBool("Stand", true);
            }
            else if (action == GActions.Run)
            {
                mWingsAnimator.SetBool("Walk", true);
                mWingsAnimator.SetBool("Stand", false);
            }
        }

        /// <summary>
        /// Moves every weapon between the safe-zone and fighting hang points, and returns at once
        /// when the hold state is unchanged. The new state is stored even when no weapons exist, so
        /// OnWeaponLoadCompleted later picks the matching list.
        /// </summary>
        public override void ChangeWeaponsPosition(bool onHand)
        {
            bool newState = onHand;
            if (mHoldWeapon == newState)
            {
                return;//prevent freq update
            }

            mHoldWeapon = newState;

            if (null == mWeaponObjects || mWeaponObjects.Count <= 0)
            {
                return;
            }

            List<GameObject> attachPoints = !mHoldWeapon ? mSafeZoneWeaponHangPoints : mFightingWeaponHangPoints;

            for (int i = 0; i < mWeaponObjects.Count; ++i)
            {
                // Weapon i pairs with hang point i. A missing point, a missing weapon or an index
                // past the end of the list leaves that weapon where it is.
                if (i >= attachPoints.Count || null == attachPoints[i] || null == mWeaponObjects[i])
                {
                    continue;
                }

                GameObject hangPoint = attachPoints[i];

                // Removes any other child with this weapon's name, so an older copy left on the
                // point is not shown beside it.
                if (hangPoint.transform.childCount > 0)
                {
                    for (int j = 0; j < hangPoint.transform.childCount; j++)
                    {
                        GameObject child = hangPoint.transform.GetChild(j).gameObject;
                        if (child.name.Equals(mWeaponObjects[i].name) && child != mWeaponObjects[i])
                        {
                            ManagedObject.RemoveObject(child);
                        }
                    }
                }

                U3DUtils.AddChild(hangPoint, mWeaponObjects[i], true, false);

                // When the GHAStageType stored in RoleCommonUseIntPamams is above None, each moved
                // weapon is snapped to its TweenScale target size.
                GHAStageType jieduan = GHAStageType.None;
                if (mRoleData.RoleCommonUseIntPamams.ContainsKey(60))
                    jieduan = (GHAStageType)mRoleData.RoleCommonUseIntPamams[60];
                if (jieduan > 0)
                {
                    TweenScale aa = mWeaponObjects[i].GetComponent<TweenScale>();
                    if (aa != null)
                    {
                        mWeaponObjects[i].transform.localScale = aa.to;
                    }
                }

            }
        }

        public void SetFakeShadowEnable(bool enabled)
        {
            if (mShadowObject)
            {
                mShadowObject.GetComponentInChildren<MeshRenderer>().enabled = enabled;
            }
        }

        /// <summary>
        /// Restarts the level-up effect. A pending load is stopped and replaced, and
        /// OnUpLevelEffectLoadComplete swaps out any live object.
        /// </summary>
        public void AddUpLevelEffect()
        {
            FxResLoader loader;
            if (mRootDecoLoaders.TryGetValue("LevelUp", out loader))
            {
                loader.Stop();
                mRootDecoLoaders.Remove("LevelUp");
            }

            DecorationVO vo = ConfigVO<DecorationVO>.Instance.GetData(72);
            if (vo != null && The3DGameObject)
            {
                FxResLoaderData loaderData = new FxResLoaderData();
                loaderData.assetName = vo.ResName;
                loaderData.isLimited = false;
                loaderData.parent = The3DGameObject.transform;
                loaderData.objID = 72;
                loaderData.category = "LevelUp";
                mRootDecoLoaders["LevelUp"] = new FxResLoader(loaderData, OnUpLevelEffectLoadComplete);
            }
        }

        /// <summary>
        /// Each comma-separated id in DecorationsID becomes its own effect keyed passiveSkill plus
        /// the id. Several can run at once, and repeating an id replaces only that one effect.
        /// </summary>
        public void AddDaTianShiGroupSkillEffect(int beiDongId)
        {
            BeiDongJiNengVO beidongData = ConfigVO<BeiDongJiNengVO>.Instance.GetData(beiDongId);
            if (beidongData == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(beidongData.DecorationsID))
            {
                return;
            }

            string[] strDecoIds = beidongData.DecorationsID.Split(new char[] { ',' });
            if (strDecoIds != null)
            {
                for (int i = 0; i < strDecoIds.Length; i++)
                {
                    int decoID = Global.SafeConvertToInt32(strDecoIds[i]);
                    string effectName = string.Format("passiveSkill{0}", decoID);

                    FxResLoader aa;
                    if (mRootDecoLoaders.TryGetValue(effectName, out aa))
                    {
                        aa.Stop();
                        mRootDecoLoaders.Remove(effectName);
                    }

                    DecorationVO vo = ConfigVO<DecorationVO>.Instance.GetData(decoID);
                    if (vo != null && The3DGameObject)
                    {
                        FxResLoaderData loaderData = new FxResLoaderData();
                        loaderData.assetName = vo.ResName;
                        loaderData.isLimited = false;
                        loaderData.parent = The3DGameObject.transform;
                        loaderData.objID = decoID;
                        loaderData.category = effectName;
                        mRootDecoLoaders[effectName] = new FxResLoader(loaderData, OnDaTianShiEffectLoadComplete);
                    }
                }
            }
        }

        /// <summary>
        /// Each call pushes the end time to 0.1 s from now, so rapid hits keep one continuous
        /// flash. Renderers are switched on only on the first call of a run.
        /// </summary>
        public override void InvokeBodyFlash()
        {
            mEndFlashTime = Time.time + 0.1f;
            if (mIsFlashing)
                return;

            mIsFlashing = true;


            using (DictionaryView<GameObject, FlashRenderer>.Enumerator e = mFlashRenderers.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    e.Current.Value.SetState(true);
                }
            }
        }
        protected virtual void LoadRoleRoot()
        {
            LogNotImplementedError();
        }

        /// <summary>
        /// Tears down in this order: pending loaders, ShenGeJueXing effects, mount, pet, wings,
        /// QiZhi, followers, decoration loaders and objects, wing tints, flash renderers and
        /// finally the body. The Hide methods restore visibility flags and static counts. Every
        /// step checks for null, so this also works when nothing is loaded.
        /// </summary>
        protected virtual void UnloadRoleBody()
        {
            if (null != mBodyLoader)
            {
                mBodyLoader.Stop();
                mBodyLoader = null;
            }


            if (null != mWingsLoader)
            {
                mWingsLoader.Stop();
                mWingsLoader = null;
            }

            if (null != mWeaponLoader)
            {
                mWeaponLoader.Stop();
                mWeaponLoader = null;
            }

            if (null != mShieldResLoader)
            {
                mShieldResLoader.Stop();
                mShieldResLoader = null;
            }

            if (null != mHorseLoader)
            {
                mHorseLoader.Stop();
                mHorseLoader = null;
            }

            ClearShenGeJueXingEffectDic();

            ClearShenGeJueXingActionEffectDic();

            // With isLoad true, UnLoadMount does not toggle the server ride flag while the body is
            // being rebuilt.
            UnLoadMount(true);

            HidePet();

            HideWing();

            HideQiZhi();

            if (isOpenShield)
                HideShield();

            if (isOpenHunQi)
                HideHunQi();

            if (isOpenGuard)
                HideGuard();


            using (DictionaryView<string, FxResLoader>.Enumerator e = mRootDecoLoaders.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    KeyValuePair<string, FxResLoader> p = e.Current;
                    if (null != p.Value)
                        e.Current.Value.Stop();
                }
            }

            mRootDecoLoaders.Clear();

            using (DictionaryView<string, ChildResLoader>.Enumerator e = mBodyDecoLoaders.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    KeyValuePair<string, ChildResLoader> p = e.Current;
                    if (null != p.Value)
                        e.Current.Value.Stop();
                }
            }

            mBodyDecoLoaders.Clear();

            ManagedObject.RemoveObject(mHorseObject);
            ManagedObject.RemoveObject(mShieldObject);

            using (Dictionary<string, ManagedObject>.Enumerator e = mDecoObjects.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    KeyValuePair<string, ManagedObject> p = e.Current;
                    ManagedObject go = p.Value;
                    if (null != go)
                    {
                        // The end callback is cleared before release, so an effect that was
                        // playing does not call back into this sprite afterwards.
                        if (null != go.fxCtl)
                        {
                            go.fxCtl.onEnd = null;
                        }
                        e.Current.Value.ManualRelease();
                    }
                }
            }
            mDecoObjects.Clear();



            if (null != mWingsObject)
            {
                // The property blocks carry the red PK tint. Clearing them before the reference is
                // dropped leaves the wing renderers untinted.
                SkinnedMeshRenderer[] renderers = mWingsObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                if (null != renderers)
                {
                    for (int i = 0; i < renderers.Length; ++i)
                    {
                        renderers[i].SetPropertyBlock(null);
                    }
                }

                mWingsObject = null;
            }
            using (DictionaryView<GameObject, FlashRenderer>.Enumerator e = mFlashRenderers.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    e.Current.Value.Release();
                }
            }
            mFlashRenderers.Clear();

            if (null != mBodyObject)
            {
                ManualReleaseAllCache(mBodyObject);
                // A body with a ManagedSkeleton is detached from the root before ManualRelease.
                // Any other body goes through ManagedObject.RemoveObject.
                ManagedSkeleton rs = mBodyObject.GetComponent<ManagedSkeleton>();
                if (null != rs)
                {
                    mBodyObject.transform.parent = null;
                    rs.ManualRelease();
                }
                else
                {
                    ManagedObject.RemoveObject(mBodyObject);
                }
                mBodyObject = null;
            }

            // Dropping these references makes every getter and later call see an unloaded sprite.
            // The hang point lists are emptied to match.
            mWeaponObjects = null;
            mHorseObject = null;
            mShieldObject = null;

            mAnimator = null;
            mHorseAnimation = null;
            mWingsAnimator = null;

            mSafeZoneWeaponHangPoints.Clear();
            mFightingWeaponHangPoints.Clear();

            mHasWeapon = false;

            mIsRedWings = false;
            mHitPoint = null;
        }
        
        protected virtual void LoadTaoZhuangDecoration()
        {
            //套装解析
            if (mRoleData == null)
                return;

            // GetSuitEffectID gives -1 when no suit effect applies to the worn goods. The effect
            // that loads is kept under the TaoZhuang key.
            int suiteEffectId = EquipSuitVO.GetSuitEffectID(GoodsManager.GetUsingGoodsDataList(mRoleData.GoodsDataList));
            if (suiteEffectId != -1)
            {
                DecorationVO vo = ConfigVO<DecorationVO>.Instance.GetData(suiteEffectId);
                if (vo != null && !string.IsNullOrEmpty(vo.ResName))
                {
                    FxResLoaderData loaderData = new FxResLoaderData();
                    loaderData.assetName = vo.ResName;
                    loaderData.isLimited = false;
                    loaderData.parent = The3DGameObject.transform;
                    loaderData.objID = suiteEffectId;
                    loaderData.category = "TaoZhuang";
                    mRootDecoLoaders["TaoZhuang"] = new FxResLoader(loaderData, OnRootDecoLoadComplete);
                }
            }
        }

        /// <summary>
        /// 卸载传功特效
        /// </summary>
        public virtual void UnLoadChuanGongDecoration()
        {
            // Clears both a pending ChuanGong load and a live ChuanGong object, so it works at any
            // stage of loading.
            if (mRootDecoLoaders.ContainsKey("ChuanGong"))
            {
                mRootDecoLoaders["ChuanGong"].Stop();
                mRootDecoLoaders.Remove("ChuanGong");
            }

            if (mDecoObjects.ContainsKey("ChuanGong"))
            {
                ManagedObject.RemoveObject(mDecoObjects["ChuanGong"].gameObject);
                mDecoObjects.Remove("ChuanGong");
            }
        }

        /// <summary>
        /// Only the giving side loads the effect (ChuanGongData.FromRoleID is this role), and only
        /// once. The target is looked up among other roles and then the local role; an unknown
        /// target aborts. The effect sits at the midpoint of the two map positions divided by 100
        /// for world units: (1000, 2000) and (3000, 2000) give (2000, 2000), which is world x 20, z
        /// 20, at the root's height.
        /// </summary>
        public virtual void LoadChuanGongDecoration()
        {
            if (mRoleData == null)
            {
                return;
            }
            if (mRoleData.ChuanGongData == null || mRoleData.ChuanGongData.FromRoleID != RoleID || mDecoObjects.ContainsKey("ChuanGong") || mRootDecoLoaders.ContainsKey("ChuanGong"))
            {
                return;
            }

            Drawing.Point toPoint = new Drawing.Point(-100000, -100000);

            if (Global.Data.OtherRoles.ContainsKey(mRoleData.ChuanGongData.ToRoleID))
            {
                toPoint = new Drawing.Point(Global.Data.OtherRoles[mRoleData.ChuanGongData.ToRoleID].PosX,
                    Global.Data.OtherRoles[mRoleData.ChuanGongData.ToRoleID].PosY);
            }
            else if (mRoleData.ChuanGongData.ToRoleID == Global.Data.roleData.RoleID)
            {
                toPoint = new Drawing.Point(Global.Data.roleData.PosX, Global.Data.roleData.PosY);
            }
            else
            {
                return;
            }

            Drawing.Point decoPos = new Drawing.Point((Coordinate.X + toPoint.X) / 2, (Coordinate.Y + toPoint.Y) / 2);

            // -1 means no ChuanGong effect is configured, and nothing is loaded.
            int chuanGongEffectID = ConfigSystemParam.GetSystemParamIntNumByName("ChuanGongEffectID");
            if (chuanGongEffectID != -1)
            {
                DecorationVO vo = ConfigVO<DecorationVO>.Instance.GetData(chuanGongEffectID);
                if (vo != null && !string.IsNullOrEmpty(vo.ResName))
                {
                    FxResLoaderData loaderData = new FxResLoaderData();
                    loaderData.assetName = vo.ResName;
                    loaderData.isLimited = false;
                    loaderData.parent = The3DGameObject.transform;
                    loaderData.category = "ChuanGong";
                    mRootDecoLoaders["ChuanGong"] = new FxResLoader(loaderData, delegate(FxResLoaderData data, GameObject obj)
                    {
                        this.OnRootDecoLoadComplete(data, obj);
                        if (!obj)
                        {
                            return;
                        }
                        obj.transform.position = new UnityEngine.Vector3(decoPos.X / 100.0f, The3DGameObject.transform.position.y,
                            decoPos.Y / 100.0f);
                    });
                }
            }

        }

        /// <summary>
        /// Picks the rule with the highest QiangHuaLevel that the worn equipment meets. Within one
        /// rule, every worn item whose category is in EquipType must be at or above that level, or
        /// the count resets to 0, and the count must then equal the number of categories. Example:
        /// 3 categories at level 10 with one-suit items at 12, 11 and 10 counts 3 and qualifies;
        /// one item at 9 disqualifies the rule.
        /// </summary>
        protected virtual void LoadQiangHuaDecoration()
        {
            if (mRoleData == null)
                return;
            List<GoodsData> goodsList = mRoleData.GoodsDataList;
            if (goodsList == null || goodsList.Count == 0)
            {
                return;
            }

            List<GoodsData> allUsingEquipGoods = new List<GoodsData>();
            for (int i = 0; i < goodsList.Count; i++)
            {
                if (goodsList[i] == null)
                {
                    continue;
                }
                if (goodsList[i].Using <= 0)
                {
                    continue;
                }

                allUsingEquipGoods.Add(goodsList[i]);
            }

            DictionaryView<int, QiangHuaFuJiaVO> data = ConfigVO<QiangHuaFuJiaVO>.Instance.GetData();
            DictionaryView<int, QiangHuaFuJiaVO>.Enumerator enumerator = data.GetEnumerator();

            QiangHuaFuJiaVO eligibleQHFJVO = null;
            int suitID = -1;

            while (enumerator.MoveNext())
            {
                QiangHuaFuJiaVO dat = enumerator.Current.Value;
                suitID = -1;

                int dataCount = 0;
                for (int i = 0; i < allUsingEquipGoods.Count; i++)
                {
                    GoodVO goodvo = ConfigVO<GoodVO>.Instance.GetData(allUsingEquipGoods[i].GoodsID);
                    if (goodvo == null)
                        continue;

                    if (!dat.EquipType.Contains(goodvo.Categoriy))
                        continue;

                    // Counting stops at the first item from a different suit, and the count
                    // reached so far is kept.
                    if (allUsingEquipGoods[i].Forge_level >= dat.QiangHuaLevel)
                    {
                        if (suitID == -1)
                        {
                            suitID = goodvo.SuitID;
                        }
                        else if (suitID != -1 && suitID != goodvo.SuitID)
                        {
                            break;
                        }
                        dataCount++;
                    }
                    else
                    {
                        //one equip not satified...
                        dataCount = 0;
                        break;
                    }
                }

                if (dataCount == dat.EquipType.Count)
                {
                    // The strict comparison keeps the first rule found among rules of equal level.
                    if (eligibleQHFJVO == null || (eligibleQHFJVO != null && eligibleQHFJVO.QiangHuaLevel < dat.QiangHuaLevel))
                    {
                        eligibleQHFJVO = dat;
                    }
                }
            }

            if (eligibleQHFJVO != null)
            {
                DecorationVO vo = ConfigVO<DecorationVO>.Instance.GetData(eligibleQHFJVO.Decorations);
                if (vo != null && !string.IsNullOrEmpty(vo.ResName))
                {
                    FxResLoaderData loaderData = new FxResLoaderData();
                    loaderData.assetName = vo.ResName;
                    loaderData.isLimited = false;
                    loaderData.parent = The3DGameObject.transform;
                    loaderData.objID = vo.ID;
                    loaderData.category = "QiangHua";
                    mRootDecoLoaders["QiangHua"] = new FxResLoader(loaderData, OnRootDecoLoadComplete);
                }
            }
        }

        /// <summary>
        /// The leader shows the first equipped pet in use, overriding PetDbID, and is not capped.
        /// Others use PetDbID and count against MaxVisiblePet. An existing PetSprite is reused, and
        /// a non-positive id destroys it.
        /// </summary>
        public virtual void ShowPet()
        {
            if (null == mRoleData)
                return;

            if (PetCount >= LGQualityManager.MaxVisiblePet && SpriteType != GSpriteTypes.Leader)
                return;

            int petID = mRoleData.PetDbID;
            if (SpriteType == GSpriteTypes.Leader && null != Global.Data.equipPet)
            {
                for (int i = 0; i < Global.Data.equipPet.Count; i++)
                {
                    if (Global.Data.equipPet[i].Using > 0)
                    {
                        petID = Global.Data.equipPet[i].GoodsID;
                        break;
                    }
                }
            }

            if (petID > 0)
            {
                if (Pet == null)
                {
                    Pet = new PetSprite(petID, RoleID);
                }
                Pet.ShowPet(petID);

                if (!PetIsVisable)
                {
                    if (SpriteType != GSpriteTypes.Leader)
                    {
                        PetCount++;
                    }
                    PetIsVisable = true;
                }
            }
            else if (Pet != null)
            {
                Pet.Destroy();
                Pet = null;

                if (PetIsVisable)
                {
                    if (SpriteType != GSpriteTypes.Leader)
                    {
                        PetCount--;
                    }
                    PetIsVisable = false;
                }
            }
        }

        public virtual void HidePet()
        {
            if (Pet != null)
            {
                Pet.Destroy();
                Pet = null;
            }

            if (PetIsVisable)
            {
                if (SpriteType != GSpriteTypes.Leader)
                {
                    PetCount--;
                }
                PetIsVisable = false;
            }
        }

        public virtual void ShowWing()
        {
            if (null == mRoleData)
                return;

            if (WingsCount >= LGQualityManager.MaxVisibleWings && SpriteType != GSpriteTypes.Leader)
                return;

            // Cleared before loading. OnWingsLoadCompleted sets it true once the wings attach,
            // which also updates the Y offset.
            IsFlying = false;

            if (null != mRoleData.MyWingData)
            {
                WingsLoadData loadData = new WingsLoadData();

                int luolanWingParamIndex = 26;
                int luolanWingValue = 0;
                if (mRoleData.RoleCommonUseIntPamams.ContainsKey(luolanWingParamIndex))
                {
                    luolanWingValue = mRoleData.RoleCommonUseIntPamams[luolanWingParamIndex];
                }

                // When the value under luolanWingParamIndex is positive, the wing's GoodsID is
                // replaced with the one from GetLuolanFashionWingID. Otherwise the role's first
                // wing surface is passed to the loader.
                if (luolanWingValue > 0)
                {
                    loadData.SetWingData(mRoleData.MyWingData, mRoleData.Occupation, true, 0, null, mRoleData.ExteriorGoodsList);
                    if (null != loadData.data)
                    {
                        loadData.data.GoodsID = Global.GetLuolanFashionWingID(luolanWingValue);
                    }
                }
                else
                {
                    loadData.SetWingData(mRoleData.MyWingData, mRoleData.Occupation, false, 0,
                        Global.Data.GetFirstSurfaceData(mRoleData, OutFitTypeEnum.Wing, false), mRoleData.ExteriorGoodsList);
                }

                if (null != loadData.data)
                {
                    // For non-leaders, each started load sets WingIsVisable and adds to
                    // WingsCount. HideWing gives back one count when the flag is set.
                    if (SpriteType != GSpriteTypes.Leader)
                    {
                        WingsCount++;
                        WingIsVisable = true;
                    }

                    if (null != mWingsLoader)
                    {
                        mWingsLoader.Stop();
                    }

                    // Wings hang under the body, not the root, so they move with the body onto a
                    // mount.
                    loadData.parent = mBodyObject;
                    loadData.HideGameEffect = SpriteType != GSpriteTypes.Leader && Global.Data.SysSetting.HideGameEffect;
                    loadData.cacheType = GameEngine.AssetManagement.CacheType.CacheAutoRelease;
                    mWingsLoader = new WingsResLoader(loadData, OnWingsLoadCompleted);
                }
            }
        }

        /// <summary>
        /// The wings' flash renderer and tint are dropped before the object is removed.
        /// </summary>
        public virtual void HideWing()
        {
            if (null != mWingsObject)
            {
                FlashRenderer fr;
                if (mFlashRenderers.TryGetValue(mWingsObject, out fr))
                {
                    fr.Release();
                    mFlashRenderers.Remove(mWingsObject);
                }

                SkinnedMeshRenderer[] renderers = mWingsObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                if (null != renderers)
                {
                    for (int i = 0; i < renderers.Length; ++i)
                    {
                        renderers[i].SetPropertyBlock(null);
                    }
                }

                ManagedObject.RemoveObject(mWingsObject);
                mWingsObject = null;
            }

            if (WingIsVisable)
            {
                if (SpriteType != GSpriteTypes.Leader)
                {
                    WingsCount--;
                }
                WingIsVisable = false;
            }
        }

        /// <summary>
        /// Returns true when a load was started. Unlike pets, wings and HunQi, the shield cap also
        /// applies to the leader. The level comes from the local params for the player's own role
        /// and from other-role params otherwise; a level of 0 or below shows nothing.
        /// </summary>
        public virtual bool ShowShield()
        {
            if (null == mRoleData)
                return false;

            if (ShieldCount >= LGQualityManager.MaxVisibleShield)
                return false;

            int shieldLv = -1;
            if (mRoleData.RoleID == Global.Data.roleData.RoleID)
            {
                shieldLv = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.ShieldLv);
            }
            else
            {
                shieldLv = Global.GetRoleCommonUseParamsValueForOtherRole(mRoleData.RoleID, RoleCommonUseIntParamsIndexs.ShieldLv);
            }

            if (shieldLv > 0)
            {
                ShieldLoaderData loaderData = new ShieldLoaderData();
                if (loaderData.InitLoaderData(shieldLv))
                {
                    loaderData.parent = mRootObject;
                    loaderData.scale = 0.6f;
                    loaderData.cacheType = GameEngine.AssetManagement.CacheType.CacheAutoRelease;

                    // A pending load is replaced. The live shield is hidden first, which returns
                    // its count, and the count is taken again just below.
                    if (null != mShieldResLoader)
                    {
                        HideShield();
                        mShieldResLoader.Stop();
                    }

                    if (SpriteType != GSpriteTypes.Leader && !ShieldIsVisable)
                    {
                        ShieldCount++;
                        ShieldIsVisable = true;
                    }

                    mShieldResLoader = new ShieldResLoader(loaderData, OnShieldLoadCompleted);
                    return true;
                }
            }

            return false;
        }

        public virtual void HideShield()
        {
            if (null != mShieldObject)
            {
                ManagedObject.RemoveObject(mShieldObject);
                mShieldObject = null;
            }

            // Every Hide method uses this flag-guarded decrement. Leaders never count, so they
            // never decrement.
            if (ShieldIsVisable)
            {
                if (SpriteType != GSpriteTypes.Leader)
                {
                    ShieldCount--;
                }
                ShieldIsVisable = false;
            }
        }

        public virtual bool ShowGuard()
        {
            if (null == mRoleData)
                return false;

            if (GuardCount >= LGQualityManager.MaxVisibleGuard)
                return false;

            // Loads only for a positive ElementGuardGoodsId, read directly from the field rather
            // than through the ElementGuard getter's lazy fill.
            if (mRoleData.ElementGuardGoodsId > 0)
            {
                GuardLoaderData loaderData = new GuardLoaderData();
                if (loaderData.InitLoaderData(mRoleData.ElementGuardGoodsId))
                {
                    loaderData.parent = mRootObject;
                    loaderData.scale = 0.6f;
                    loaderData.cacheType = GameEngine.AssetManagement.CacheType.CacheAutoRelease;

                    if (null != mGuardResLoader)
                    {
                        HideGuard();
                        mGuardResLoader.Stop();
                    }

                    if (SpriteType != GSpriteTypes.Leader && !GuardIsVisable)
                    {
                        GuardCount++;
                        GuardIsVisable = true;
                    }

                    mGuardResLoader = new GuardResLoader(loaderData, OnGuardLoadCompleted);
                    return true;
                }
            }

            return false;
        }

        public virtual void HideGuard()
        {
            if (null != mGuardObject)
            {
                ManagedObject.RemoveObject(mGuardObject);
                mGuardObject = null;
            }

            if (GuardIsVisable)
            {
                if (SpriteType != GSpriteTypes.Leader)
                {
                    GuardCount--;
                }
                GuardIsVisable = false;
            }
        }

        public virtual bool ShowHunQi()
        {
            if (null == mRoleData)
                return false;

            if (HunQiCount >= LGQualityManager.MaxVisibleHunQi && SpriteType != GSpriteTypes.Leader)
                return false;

            int hunQiSuit = -1;
            if (mRoleData.RoleID == Global.Data.roleData.RoleID)
            {
                hunQiSuit = Global.GetRoleCommonUseParamsValue(RoleCommonUseIntParamsIndexs.HunQiSuit);
            }
            else
            {
                hunQiSuit = Global.GetRoleCommonUseParamsValueForOtherRole(mRoleData.RoleID, RoleCommonUseIntParamsIndexs.HunQiSuit);
            }

            if (hunQiSuit > 0)
            {
                HunQiLoaderData loaderData = new HunQiLoaderData();
                // The loader receives the suit and the role's first HunQi surface, so a surface
                // can change the HunQi's look.
                if (loaderData.InitLoaderData(hunQiSuit, Global.Data.GetFirstSurfaceData(mRoleData, OutFitTypeEnum.HunQi, false)))
                {
                    loaderData.parent = mRootObject;
                    loaderData.scale = 0.6f;
                    loaderData.cacheType = GameEngine.AssetManagement.CacheType.CacheAutoRelease;

                    if (null != mHunQiResLoader)
                    {
                        HideHunQi();
                        mHunQiResLoader.Stop();
                    }

                    if (SpriteType != GSpriteTypes.Leader && !HunQiIsVisable)
                    {
                        HunQiCount++;
                        HunQiIsVisable = true;
                    }

                    mHunQiResLoader = new HunQiResLoader(loaderData, OnHunQiLoadCompleted);
                    return true;
                }
            }

            return false;
        }

        public virtual void HideHunQi()
        {
            if (null != mHunQiObject)
            {
                ManagedObject.RemoveObject(mHunQiObject);
                mHunQiObject = null;
            }

            if (HunQiIsVisable)
            {
                if (SpriteType != GSpriteTypes.Leader)
                {
                    HunQiCount--;
                }
                HunQiIsVisable = false;
            }
        }

        /// <summary>
        /// Only leader and Other sprites can show a QiZhi, and only once the body exists. Any
        /// previous QiZhi is removed first, which also returns its count, so each visible QiZhi is
        /// counted once. Unlike the other loaders here, this one is started explicitly with Start.
        /// </summary>
        public virtual bool ShowQiZhi()
        {
            if (SpriteType != GSpriteTypes.Leader && SpriteType != GSpriteTypes.Other)
                return false;

            if (!HasQiZhiIcon)
                return false;

            if (null == mRoleData)
                return false;

            if (null == mBodyObject)
                return false;

            if (QiZhiCount >= LGQualityManager.MaxVisibleQiZhi && SpriteType != GSpriteTypes.Leader)
                return false;

            HideQiZhi();

            QiZhiLoaderData loaderData = new QiZhiLoaderData(-1);
            loaderData.parent = mRootObject;
            loaderData.scale = 0.8f;
            loaderData.cacheType = GameEngine.AssetManagement.CacheType.CacheAutoRelease;

            if (SpriteType != GSpriteTypes.Leader && !QiZhiIsVisable)
            {
                QiZhiCount++;
                QiZhiIsVisable = true;
            }

            mQiZhiResLoader = new QiZhiResLoader(loaderData, OnQiZhiLoadCompleted);
            mQiZhiResLoader.Start();
            return true;
        }

        public virtual void HideQiZhi()
        {
            if (null != mQiZhiResLoader)
            {
                mQiZhiResLoader.Stop();
                mQiZhiResLoader = null;
            }

            if (null != mQiZhiObject)
            {
                ManagedObject.RemoveObject(mQiZhiObject);
                mQiZhiObject = null;
            }

            if (QiZhiIsVisable)
            {
                if (SpriteType != GSpriteTypes.Leader)
                {
                    QiZhiCount--;
                }
                QiZhiIsVisable = false;
            }
        }

        /// <summary>
        /// 骑上坐骑
        /// </summary>
        public void LoadMount()
        {
            // mRoleData must be set before this call. The current mount id is the skin id when one
            // is in use and the mount id otherwise. A remount first unloads the old mount with
            // isLoad true.
            MountsDataV2 mountsData = mRoleData.mountsDataV2;
            if (mountsData == null || mountsData.IsUse == false)
                return;

            //重新选择坐骑的情况
            if (mCurrentMountID > 0)
            {
                UnLoadMount(true);
            }

            //骑上坐骑
            if (mountsData.UsingSkinID > 0)
            {
                mCurrentMountID = mountsData.UsingSkinID;
            }
            else
            {
                mCurrentMountID = mountsData.MountID;
            }

            HorseLoadData horseLoaderData = new HorseLoadData();
            horseLoaderData.SetData(mountsData);
            horseLoaderData.EquipDecoID = mountsData.EquipDeco;
            horseLoaderData.leader = mBodyObject;

            if (SpriteType == GSpriteTypes.Leader)
            {
                // Leader only: when the local data says the role is on foot, the ride toggle is
                // sent and the flag set. UnLoadMount later sends the opposite toggle.
                if (Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null && Global.Data.roleData.mountsDataV2.IsRiding == false)
                {
                    Network.GameInstance.Game.CMD_SPR_MOUNTLIST_RIDE();
                    Global.Data.roleData.mountsDataV2.IsRiding = true;
                }

                //坐骑上马光效
                int id = 73;
                DecorationVO decoVO = ConfigVO<DecorationVO>.Instance.GetData(id);
                if (decoVO != null)
                {
                    FxResLoaderData loaderData = new FxResLoaderData();
                    loaderData.assetName = decoVO.ResName;
                    loaderData.isLimited = false;
                    loaderData.localPosition = Global.Data.GameScene.Leader.The3DGameObject.transform.position;
                    new FxResLoader(loaderData, null);
                }

                // An active auto-path is captured from the last road item's map and position, then
                // cancelled. OnHorseLoadCompleted resumes it once the role is mounted.
                if (Global.Data.AutoRoadItemsList != null && Global.Data.AutoRoadItemsList.Count > 0)
                {
                    RoadItem item = Global.Data.AutoRoadItemsList[Global.Data.AutoRoadItemsList.Count - 1];
                    horseLoaderData.extActionTypes = Global.Data.AutoRoadExtActionType;
                    horseLoaderData.mapCode = item.MapID;
                    horseLoaderData.pos = item.ToPos; 
                    
                    Global.Data.GameScene.CancelAutoFindRoad(true);
                }
            }

            // If a mount load is already in flight it is kept, and this request's loader data is
            // discarded.
            if (mHorseLoader == null)
                mHorseLoader = new HorseResLoader(horseLoaderData, OnHorseLoadCompleted);
        }

        /// <summary>
        /// 下马
        /// </summary>
        public void UnLoadMount(bool isLoad = false)
        {
            // Reverses a mount at any stage. It stops a pending load, puts the body back under the
            // root at unit scale (undoing the inverse scale set when mounting) and reapplies the
            // current state to the state machine.
            if (mHorseLoader != null)
            {
                mHorseLoader.Stop();
                mHorseLoader = null;
            }

            //把角色模型放回场景中
            if (null != mBodyObject)
            {
                U3DUtils.AddChild(The3DGameObject, mBodyObject);
                mBodyObject.transform.localScale = Vector3.one;
            }

            if (RoleAction != null)
            {
                ActionState state = RoleAction.GetCurrentState();
                // An attack in progress is not restarted; only its lower-body animation is
                // resynced.
                if (state == ActionState.Attack)
                {
                    if (RoleAction.tmAnim != null)
                        RoleAction.tmAnim.SyncLowerAnim();
                }
                else
                    RoleAction.SetSpriteState(state);
            }

            if (mHorseObject)
            {
                FlashRenderer fr;
                if (mFlashRenderers.TryGetValue(mHorseObject, out fr))
                {
                    fr.Release();
                    mFlashRenderers.Remove(mHorseObject);
                }

                ManagedObject.RemoveObject(mHorseObject);
            }

            // For the local role the main UI mount state is refreshed. The ride toggle is sent
            // only when isLoad is false and the local flag still says riding.
            if (Global.Data != null && RoleID == Global.Data.RoleID
                && GameUIFrameLogic.GetInstance().m_MainUILogic != null)
            {
                if ( !isLoad &&
                Global.Data.roleData != null && Global.Data.roleData.mountsDataV2 != null &&
                Global.Data.roleData.mountsDataV2.IsRiding)
                {
                    Network.GameInstance.Game.CMD_SPR_MOUNTLIST_RIDE();
                    Global.Data.roleData.mountsDataV2.IsRiding = false;
                }

                GameUIFrameLogic.GetInstance().m_MainUILogic.UpdateMainMountState();
            }

            // Cleared after the body is back on the root, so the Y offset update triggered by the
            // change sees the dismounted layout.
            OnHorse = false;
            mHorseObject = null;
            mCurrentMountID = 0;
        }

        /// <summary>
        /// Tints wings red when the PK name colour index is 2 or more, and repaints only on a
        /// change unless forced. Tint Particle shaders get a red channel equal to twice the
        /// original colour's grayscale, so grey 0.5 becomes red 1.0 with the original alpha. Other
        /// shaders get plain red _Color. Clearing sets every property block to null.
        /// </summary>
        public void UpdateWingsColor(bool forceUpdate = false)
        {
            if (!mWingsObject)
            {
                return;
            }

            bool newState = Global.GetNameColorIndexByPKPoints(mRoleData.PKPoint) >= 2;
            if (newState == mIsRedWings && !forceUpdate)
                return; //prevent freq update

            mIsRedWings = newState;

            Renderer[] renderers = mWingsObject.GetComponentsInChildren<Renderer>(true);
            if (null == renderers)
            {
                return;
            }

            if (newState)
            {
                for (int i = 0; i < renderers.Length; ++i)
                {
                    if (!renderers[i].sharedMaterial)
                    {
                        continue;
                    }

                    MaterialPropertyBlock pb = new MaterialPropertyBlock();
                    renderers[i].GetPropertyBlock(pb);
                    if (renderers[i].sharedMaterial.shader.name.Contains("Tint Particle"))
                    {
                        Color c = renderers[i].sharedMaterial.GetColor("_TintColor");
                        pb.SetColor("_TintColor", new Color(c.grayscale * 2.0f, 0.0f, 0.0f, c.a));
                    }
                    else
                    {
                        pb.SetColor("_Color", Color.red);
                    }

                    renderers[i].SetPropertyBlock(pb);
                }
            }
            else
            {
                for (int i = 0; i < renderers.Length; ++i)
                {
                    renderers[i].SetPropertyBlock(null);
                }
            }
        }

        /// <summary>
        /// The body arrives asynchronously. It is dropped if the root is gone or an Other role has
        /// left OtherRoles in the meantime. Otherwise the method attaches the body, sets up the
        /// state machine, then in order brings up the pet, followers, effects, wings, QiZhi,
        /// weapons, mount, leader decorations and ChuanGong.
        /// </summary>
        protected virtual void OnRoleLoadCompleted(RoleLoaderData data, GameObject go)
        {
            mBodyLoader = null;

            if (!go)
            {
                return;
            }

            // data.parent is the root captured when the load started.
            if (!data.parent)
            {
                ManagedObject.RemoveObject(go);
                return;
            }

            if (SpriteType == GSpriteTypes.Other && !Global.Data.OtherRoles.ContainsKey(RoleID))
            {
                ManagedObject.RemoveObject(go);
                return;
            }

            // The body gets its flash renderer before anything else hangs on it.
            mBodyObject = go;
            mFlashRenderers.Add(go, new FlashRenderer(go.GetComponentInChildren<SkinnedMeshRenderer>()));

            U3DUtils.AddChild(data.parent, mBodyObject, false, false);
            RoleInfoManager.Instance.UpdateYOffset(this);

            //set layer
            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(SpriteType == GSpriteTypes.Leader ? "Leader" : "Sprites"), null);

            // Decorations created before this load are re-parented to the root transform.
            SetParentAgain(mRootTrans);

            if (SpriteType == GSpriteTypes.Leader)
            {
                Global.Data.GameScene.InitLeaderDec();
            }
            else
            {
                Global.Data.GameScene.InitOtherRolesDec(this);
            }

            if (mRoleData != null)
            {
                //大boss首领出生光效
                Global.Data.GameScene.ProcessRoleBigBuff(this, mRoleData.ViewType);
            }

            mAnimator = go.GetComponent<Animator>();

            // The controller is created on the first load. On later loads the existing one is
            // rebound to this sprite and updated once rather than recreated.
            if (mActionStateMachine == null)
            {
                mActionStateMachine = new RoleActionCtl(this);
            }
            else
            {
                mActionStateMachine.SetRoleAnimation(this);
                mActionStateMachine.Update();
            }

            // A child named mingzhong becomes HitPoint. Without one, HitPoint stays null.
            GameObject hitPoint = U3DUtils.FindGameObjectByName(go, "mingzhong");
            if (hitPoint != null)
            {
                mHitPoint = hitPoint.transform;
            }

            ShowPet();

            if (isOpenHunQi)
                ShowHunQi();

            if (isOpenShield)
                ShowShield();

            if (isOpenGuard)
                ShowGuard();

            //service waiguanlizi load
            UIHelper.LoadWaiGuanFx(data, go);
            //service equiplizi load
            UIHelper.LoadEquipFx(data, go);

            //升华的服务端光效加载
            InitShenGeJueXingEffect();

            // Reset here so the wing callback turns it back on only when wings actually attach.
            IsFlying = false;
            ShowWing();

            ShowQiZhi();

            WeaponLoadData weaponData = new WeaponLoadData();
            weaponData.occupation = Occupation;
            weaponData.roleSex = data.roleSex;
            weaponData.roleEquipData = data.RoleEquipDir;
            weaponData.parent = mBodyObject;
            weaponData.cacheType = GameEngine.AssetManagement.CacheType.CacheAutoRelease;
            weaponData.surfaceList = data.surefaceList;

            // The values under keys 60 and 61 select the ShenGeJueXing weapon list. Missing keys
            // leave None and 0.
            GHAStageType jiedaun = GHAStageType.None;
            if (mRoleData.RoleCommonUseIntPamams.ContainsKey(60))
                jiedaun = (GHAStageType)mRoleData.RoleCommonUseIntPamams[60];

            int jieshu = 0;
            if (mRoleData.RoleCommonUseIntPamams.ContainsKey(61))
                jieshu = mRoleData.RoleCommonUseIntPamams[61];
            weaponData.shengeJueXingWeaponDataList = ShenGeJueXingManager.GetJueXingWeaponGoodsDataList(jieshu, jiedaun, (Occupation)mRoleData.Occupation);

            //获取当前服务端的升为状态，升为状态为0显示客户端本身的，不是0显示升为数据里面保存的
            int upStar = 0;
            if (null != mRoleData && null != mRoleData.RoleCommonUseIntPamams)
            {
                mRoleData.RoleCommonUseIntPamams.TryGetValue(35, out upStar);
            }
            // Weapons come from the loader's goods list when the value under key 35 is 0 or below,
            // when no weapon is equipped, or when the ShenQi id list is empty. Otherwise each
            // stored ShenQi id is turned into a fake goods entry.
            if (upStar <= 0)
            {
                weaponData.InitWeaponDataAndHangPoints(data.goodsDataList);
            }else if (mHasWeapon && null != mRoleData)
            {
                //更具保存的神器ID加载神器，这个方案的好处是有特效的武器也可以用
                List<int> shenQiIdList = RoleDataHelper.GetShenQiData(mRoleData);
                if (null == shenQiIdList || shenQiIdList.Count == 0)
                {
                    weaponData.InitWeaponDataAndHangPoints(data.goodsDataList);
                }
                else {
                    List<Server.Data.GoodsData> shenQiGoodsList = new List<Server.Data.GoodsData>();
                    for (int i = 0; i < shenQiIdList.Count; i++)
                    {
                        shenQiGoodsList.Add(GoodsManager.GetFakeEquipGoodsData(shenQiIdList[i]));
                    }
                    weaponData.InitWeaponDataAndHangPoints(shenQiGoodsList);
                }
                
            }
            else
            {
                weaponData.InitWeaponDataAndHangPoints(data.goodsDataList);
            }

            // Both lists are rebuilt on every load. Fighting points are found by name from
            // weaponData.hangPointList, one per entry.
            mFightingWeaponHangPoints.Clear();
            mSafeZoneWeaponHangPoints.Clear();
            for (int i = 0; i < weaponData.hangPointList.Count; ++i)
            {
                GameObject hangPoint = U3DUtils.FindGameObjectByName(go, weaponData.hangPointList[i]);
                mFightingWeaponHangPoints.Add(hangPoint);
            }

            // Safe-zone points follow weapon order by action type. Types 1 and 6 take BW_you for
            // BagIndex 1 and BW_zuo otherwise, type 2 takes BW_you, 3 takes BW_gong and 4 takes
            // BW_nu. Other types add no entry.
            for (int i = 0; i < weaponData.weaponList.Count; ++i)
            {
                GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(weaponData.weaponList[i].GoodsID);
                if (vo.ActionType == 1 || vo.ActionType == 6) //敏捷使用左右手武器
                {
                    int categoriy = vo.Categoriy;
                    // For fashion goods the category comes from the outfit config when one exists.
                    if (GoodsManager.IsFashion(vo))
                    {
                        OutFitVO surface = OutFitVO.GetOutFitVOByGoodID(vo.ID);
                        if (surface != null)
                        {
                            categoriy = surface.Categoriy;
                        }
                    }


                    GameObject hangPoint ;
                    if (weaponData.weaponList[i].BagIndex == 1)
                    {
                        // 根据配置的 categoriy ，寻找对应的 hangPoint
                        if (categoriy == 18)
                        {
                            hangPoint = U3DUtils.FindGameObjectByName(go, "BW_dunpai");  
                        }
                        else if (categoriy == 24)
                        {
                            hangPoint = U3DUtils.FindGameObjectByName(go, "jiantong");  
                        }
                        else
                        {
                            hangPoint = U3DUtils.FindGameObjectByName(go, "BW_you");
                        }
                    }
                    else
                    {
                        hangPoint = U3DUtils.FindGameObjectByName(go, "BW_zuo");
                    }


                    // Categories 18 and 24 always end on BW_dunpai and jiantong, whichever
                    // BagIndex the weapon has.
                    if (categoriy == 18)
                    {
                        hangPoint = U3DUtils.FindGameObjectByName(go, "BW_dunpai");
                    }
                    else if (categoriy == 24)
                    {
                        hangPoint = U3DUtils.FindGameObjectByName(go, "jiantong");
                    }
                    mSafeZoneWeaponHangPoints.Add(hangPoint);

                }
                else
                {
                    if (vo.ActionType == 2)//盾皆检验盾牌
                    {
                        GameObject hangPoint = U3DUtils.FindGameObjectByName(go, "BW_you");
                        mSafeZoneWeaponHangPoints.Add(hangPoint);
                    }
                    else //分别是弓和弩
                    {
                        if (vo.ActionType == 3)
                        {
                            GameObject hangPoint = U3DUtils.FindGameObjectByName(go, "BW_gong");
                            mSafeZoneWeaponHangPoints.Add(hangPoint);
                        }
                        else if (vo.ActionType == 4)
                        {
                            GameObject hangPoint = U3DUtils.FindGameObjectByName(go, "BW_nu");
                            mSafeZoneWeaponHangPoints.Add(hangPoint);
                        }
                    }
                }
            }

            // The weapon loader starts only after both hang point lists exist, because its
            // callback indexes into them.
            mWeaponLoader = new WeaponResLoader(weaponData, OnWeaponLoadCompleted);

            // Mount state is restored from server data, except while ChuanGong data is present;
            // that case unmounts below.
            if (null != mRoleData && null != mRoleData.mountsDataV2 //进人掉马兼容
                && null == mRoleData.ChuanGongData)
            {
                if (mRoleData.mountsDataV2.IsRiding)
                {
                    LoadMount();
                }
                else
                {
                    UnLoadMount();
                }
            }

            // Suit and enhancement effects load only for the leader.
            if (SpriteType == GSpriteTypes.Leader)
            {
                LoadTaoZhuangDecoration();
                LoadQiangHuaDecoration();
            }

            if (null != mRoleData && null != mRoleData.ChuanGongData)
            {
                Action = GActions.ChuanGong;
                UnLoadMount(false);
                LoadChuanGongDecoration();
            }

            // Buff effects are initialised only for the local player's own role.
            if (Global.Data.roleData.RoleID == RoleID)
            {
                NewBuffManager.InitBuffEffect(RoleID, Global.Data.roleData.BuffEffects);
            }
        }

        /// <summary>
        /// Clears the loader field first, so ShowShield sees no pending load. The result is dropped
        /// if the root is gone, and non-leader shields have their effect hidden.
        /// </summary>
        private void OnShieldLoadCompleted(ShieldLoaderData data, GameObject go)
        {
            mShieldResLoader = null;

            if (!go)
            {
                return;
            }

            if (!mRootObject)
            {
                ManagedObject.RemoveObject(go);
                return;
            }

            go.name = "Shield";
            mShieldObject = go;
            // The layer is copied from the root, so the shield renders on the same layer as the
            // role.
            U3DUtils.ReplaceLayerInChildren(go, data.parent.layer, null);
            go.transform.localScale = Vector3.one * data.scale;

            if (SpriteType != GSpriteTypes.Leader)
            {
                mShieldObject.GetComponent<ManagedObject>().HideShieldEffect();
            };
        }

        private void OnGuardLoadCompleted(GuardLoaderData data, GameObject go)
        {
            mGuardResLoader = null;

            if (!go)
            {
                return;
            }

            if (!mRootObject)
            {
                ManagedObject.RemoveObject(go);
                return;
            }

            go.name = "Guard";
            mGuardObject = go;
            U3DUtils.ReplaceLayerInChildren(go, data.parent.layer, null);
            go.transform.localScale = Vector3.one * data.scale;

            if (SpriteType != GSpriteTypes.Leader)
            {
                mGuardObject.GetComponent<ManagedObject>().HideGuardEffect();
            }
        }

        private void OnHunQiLoadCompleted(HunQiLoaderData data, GameObject go)
        {
            mHunQiResLoader = null;

            if (!go)
            {
                return;
            }

            if (!mRootObject)
            {
                ManagedObject.RemoveObject(go);
                return;
            }

            go.name = "HunQi";
            mHunQiObject = go;
            U3DUtils.ReplaceLayerInChildren(go, data.parent.layer, null);
            // The HunQi is turned 180 degrees about Y relative to its parent.
            go.transform.localEulerAngles = new Vector3(0, 180f, 0);
            go.transform.localScale = Vector3.one * data.scale;

            if (SpriteType != GSpriteTypes.Leader)
            {
                mHunQiObject.GetComponent<ManagedObject>().HideHunQiEffect();
            }
        }

        /// <summary>
        /// Wings need their named hang point on the body and are removed without it. On success
        /// they set IsFlying, get a flash renderer and get tinted. The tint is forced whenever the
        /// wing id differs from PreWingID.
        /// </summary>
        private void OnWingsLoadCompleted(WingsLoadData data, GameObject go)
        {
            mWingsLoader = null;

            if (!go)
            {
                return;
            }

            if (!data.parent)
            {
                ManagedObject.RemoveObject(go);
                return;
            }

            GameObject hangPoint = U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
            if (null == hangPoint)
            {
                ManagedObject.RemoveObject(go);
                return;
            }

            U3DUtils.ReplaceLayerInChildren(go, data.parent.layer, null);

            U3DUtils.AddChild(hangPoint, go);
            IsFlying = true;
            mWingsObject = go;
            mFlashRenderers.Add(mWingsObject, new FlashRenderer(mWingsObject.GetComponentInChildren<SkinnedMeshRenderer>()));

            UpdateWingsColor(PreWingID != data.data.Id ? true : false);
            PreWingID = data.data.Id;

            mWingsAnimator = mWingsObject.GetComponent<Animator>();

            if (SpriteType != GSpriteTypes.Leader)
            {
                mWingsObject.GetComponent<ManagedObject>().HideWingsEffect();
            }
        }

        private void OnQiZhiLoadCompleted(QiZhiLoaderData data, GameObject go)
        {
            mQiZhiResLoader = null;

            if (!go)
            {
                return;
            }

            if (!data.parent)
            {
                ManagedObject.RemoveObject(go);
                return;
            }

            GameObject hangPoint = U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
            if (null == hangPoint)
            {
                ManagedObject.RemoveObject(go);
                return;
            }

            U3DUtils.ReplaceLayerInChildren(go, data.parent.layer, null);
            U3DUtils.AddChild(hangPoint, go);

            go.transform.localScale = Vector3.one * data.scale;
            mQiZhiObject = go;
        }

        /// <summary>
        /// Object i goes to hang point i of the list that matches mHoldWeapon at arrival time, not
        /// at request time. Objects past the list or without a point are removed. When roleSex is
        /// 1, each is scaled uniformly by its config ScaleRate.
        /// </summary>
        private void OnWeaponLoadCompleted(WeaponLoadData data, List<GameObject> gameObjectList)
        {
            mWeaponLoader = null;

            if (null == gameObjectList || gameObjectList.Count <= 0)
            {
                return;
            }

            if (!data.parent)
            {
                for (int i = 0; i < gameObjectList.Count; ++i)
                {
                    ManagedObject.RemoveObject(gameObjectList[i]);
                }
            }

            List<GameObject> hangPoints = !mHoldWeapon ? mSafeZoneWeaponHangPoints : mFightingWeaponHangPoints;

            for (int i = 0; i < gameObjectList.Count; ++i)
            {
                if (gameObjectList[i]==null)
                {
                    continue;
                }
                if (i >= hangPoints.Count || !hangPoints[i])
                {
                    ManagedObject.RemoveObject(gameObjectList[i]);
                    continue;
                }
                if (data.roleSex == 1)
                {
                    GoodVO vo = ConfigVO<GoodVO>.Instance.GetData(data.weaponList[i].GoodsID);

                    gameObjectList[i].transform.localScale = new Vector3(vo.ScaleRate, vo.ScaleRate, vo.ScaleRate);
                }

                if (SpriteType != GSpriteTypes.Leader)
                {
                    gameObjectList[i].GetComponent<ManagedObject>().HideWeaponEffect();
                }
                if (data.parent != null)
                {
                    U3DUtils.ReplaceLayerInChildren(gameObjectList[i], data.parent.layer, null);
                }

                Transform handPoint = hangPoints[i].transform;

                if (handPoint.childCount > 0)
                {
                    for (int j = 0; j < handPoint.childCount; j++)
                    {
                        GameObject child = handPoint.GetChild(j).gameObject;
                        if (child.name.Equals(gameObjectList[i].name) && child != gameObjectList[i])
                        {
                            ManagedObject.RemoveObject(child);
                        }
                    }
                }

                U3DUtils.AddChild(hangPoints[i], gameObjectList[i], true, true);
            }

            mWeaponObjects = gameObjectList;
        }

        /// <summary>
        /// The load is dropped if a horse is already attached, the body it was loaded for is gone
        /// or the root is gone. The horse then sits at the root origin and the body rides on the
        /// horse's hang point.
        /// </summary>
        private void OnHorseLoadCompleted(HorseLoadData data, GameObject go)
        {
            mHorseLoader = null;

            if (!go)
            {
                return;
            }

            if (mHorseObject || !data.leader || !The3DGameObject)
            {
                ManagedObject.RemoveObject(go);
                return;
            }

            SkinnedMeshRenderer renderer = go.GetComponentInChildren<SkinnedMeshRenderer>();
            // An equip decoration recolours every material of the first skinned renderer, chosen
            // by the mount's Type.
            if (data.EquipDecoID > 0)
            {

                MountsEquipDecoVO equipDecoVO = ConfigVO<MountsEquipDecoVO>.Instance.GetData(data.EquipDecoID);
                DuiHuanMountsVO mountsVO = ConfigVO<DuiHuanMountsVO>.Instance.GetData(data.duiHuanMountID);
                if (equipDecoVO != null && mountsVO != null && equipDecoVO.Decoration.ContainsKey(mountsVO.Type) == true)
                {
                    for (int i = 0; i < renderer.materials.Length; i++)
                    {
                        MaterialManager.ModifyMaterial(renderer.materials[i], equipDecoVO.Decoration[mountsVO.Type]);
                    }
                }
            }

            GameObject hangPoint = U3DUtils.FindGameObjectByName(go, data.hangPointName);
            if (null == hangPoint)
            {
                ManagedObject.RemoveObject(go);
                return;
            }

            U3DUtils.ReplaceLayerInChildren(go, data.leader.layer, null);

            U3DUtils.AddChild(The3DGameObject, go);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;

            Transform bodyTrans = mBodyObject.transform;
            bodyTrans.parent = hangPoint.transform;
            // The body's local scale is the inverse of the hang point's world scale. For a point
            // at world scale 2 the local scale is 0.5, so the body comes out at 2 × 0.5 = 1.
            bodyTrans.localScale = new Vector3(1.0f / hangPoint.transform.lossyScale.x,
                1.0f / hangPoint.transform.lossyScale.y, 1.0f / hangPoint.transform.lossyScale.z);
            bodyTrans.localPosition = Vector3.zero;
            bodyTrans.localRotation = Quaternion.identity;

            mHorseObject = go;

            OnHorse = true;
            mHorseAnimation = go.GetComponent<Animator>();
            mFlashRenderers.Add(mHorseObject, new FlashRenderer(mHorseObject.GetComponentInChildren<SkinnedMeshRenderer>()));
            // The horse starts in the animation that matches the rider: Walk when moving in a safe
            // region, Run when moving elsewhere, Stand otherwise.
            if (null != RoleAction && RoleAction.GetCurrentState() == ActionState.Move)
            {
                if (IsInSafeRegion)
                {
                    ChangeHorseAction(GActions.Walk);
                }
                else
                {
                    ChangeHorseAction(GActions.Run);
                }
            }
            else
            {
                ChangeHorseAction(GActions.Stand);
            }

            if (SpriteType == GSpriteTypes.Leader)
            {
                //启动寻路
                if (data.mapCode != -1)
                {
                    // A mapCode other than -1 carries the path captured in LoadMount.
                    PlayZone.GetInstance().scene.AutoFindRoad(data.mapCode, data.pos, 0, data.extActionTypes);
                }

                if (GameUIFrameLogic.GetInstance().m_MainUILogic != null)
                {
                    GameUIFrameLogic.GetInstance().m_MainUILogic.UpdateMainMountState();
                }
            }
            else
            {
                mHorseObject.GetComponent<ManagedObject>().HideHorseEffect();
            }
        }

        /// <summary>
        /// For the leader with real shadows enabled, the fake shadow mesh starts hidden.
        /// </summary>
        protected void OnFakeShadowLoadComplete(ChildResLoaderData data, GameObject g)
        {
            mShadowLoader = null;

            if (!g)
            {
                return;
            }

            if (!data.parent)
            {
                ManagedObject.RemoveObject(g);
                return;
            }

            mShadowObject = g;

            if (SpriteType == GSpriteTypes.Leader && LGQualityManager.ShadowEnabled)
            {
                mShadowObject.GetComponentInChildren<MeshRenderer>().enabled = false;//may re-enable later
            }
        }

        /// <summary>
        /// The pending entry is removed before any checks, so a failed load frees its category. A
        /// new object replaces and releases any older object in the same category.
        /// </summary>
        private void OnRootDecoLoadComplete(FxResLoaderData data, GameObject g)
        {
            if (!string.IsNullOrEmpty(data.category))
            {
                mRootDecoLoaders.Remove(data.category);
            }

            if (!g)
            {
                return;
            }

            ManagedObject mo = g.GetComponent<ManagedObject>();

            if (!mRootObject)
            {
                mo.ManualRelease();
                return;
            }

            ManagedObject oldHandle;
            if (mDecoObjects.TryGetValue(data.category, out oldHandle) && null != oldHandle && oldHandle != mo)
            {
                oldHandle.ManualRelease();
            }

            mDecoObjects[data.category] = mo;
        }

        /// <summary>
        /// When the effect ends, the level-up object removes its own entry, so the next level-up
        /// starts clean.
        /// </summary>
        private void OnUpLevelEffectLoadComplete(FxResLoaderData data, GameObject g)
        {
            mRootDecoLoaders.Remove("LevelUp");

            if (!g)
            {
                return;
            }

            ManagedObject mo = g.GetComponent<ManagedObject>();

            if (!mRootObject)
            {
                mo.ManualRelease();
                return;
            }

            ManagedObject oldHandle;
            if (mDecoObjects.TryGetValue("LevelUp", out oldHandle) && null != oldHandle && oldHandle != mo)
            {
                oldHandle.fxCtl.onEnd = null;
                oldHandle.ManualRelease();
            }

            mDecoObjects["LevelUp"] = mo;
            mo.fxCtl.onEnd = delegate(object s, GameObject go)
            {
                mDecoObjects.Remove("LevelUp");
            };
        }

        /// <summary>
        /// Undoes AddDaTianShiGroupSkillEffect for one passive skill id. Keys are built from the
        /// raw split text, so they match the formatted keys when the ids are plain digits.
        /// </summary>
        public void ClearDaTianShiEffect(int id)
        {
            BeiDongJiNengVO beidongData = ConfigVO<BeiDongJiNengVO>.Instance.GetData(id);
            if (beidongData == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(beidongData.DecorationsID))
            {
                return;
            }

            string[] strDecoIds = beidongData.DecorationsID.Split(new char[] { ',' });
            if (strDecoIds != null)
            {
                for (int i = 0; i < strDecoIds.Length; i++)
                {
                    string effectName = "passiveSkill" + strDecoIds[i];
                    if (mRootDecoLoaders.ContainsKey(effectName))
                    {
                        mRootDecoLoaders[effectName].Stop();
                        mRootDecoLoaders.Remove(effectName);
                    }
                    ManagedObject handle = null;
                    if (mDecoObjects.TryGetValue(effectName, out handle) && null != handle)
                    {
                        if (null != handle.fxCtl)
                        {
                            handle.fxCtl.onEnd = null;
                        }
                        handle.ManualRelease();
                        mDecoObjects.Remove(effectName);
                        handle = null;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike OnRootDecoLoadComplete, this removes the pending entry only after a successful
        /// load with the root still present.
        /// </summary>
        private void OnDaTianShiEffectLoadComplete(FxResLoaderData data, GameObject g)
        {
            if (!g)
            {
                return;
            }

            ManagedObject mo = g.GetComponent<ManagedObject>();

            if (!mRootObject)
            {
                mo.ManualRelease();
                return;
            }

            string effectName = data.category;
            ManagedObject oldHandle;
            if (mDecoObjects.TryGetValue(effectName, out oldHandle) && null != oldHandle && oldHandle != mo)
            {
                oldHandle.fxCtl.onEnd = null;
                oldHandle.ManualRelease();
            }

            if (data == null)
            {
                return;
            }

            mRootDecoLoaders.Remove(effectName);

            mDecoObjects[effectName] = mo;
            mo.fxCtl.onEnd = delegate(object s, GameObject go)
            {
                mDecoObjects.Remove(effectName);
            };
        }

        /// <summary>
        /// Gives every child decoration the new parent and sets this sprite as its tag.
        /// </summary>
        protected void SetParentAgain(Transform parent)
        {
            using (DictionaryView<string, GDecoration>.Enumerator e = ChildrenObjectsDict.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    GDecoration pair = e.Current.Value;
                    if (null != pair)
                    {
                        pair.Parent = parent;
                        pair.Tag = this;
                    }
                }
            }
        }

        #region 服务端光效挂点

        /// <summary>
        /// 处理升华 阶段效果
        /// </summary>
        private void InitShenGeJueXingEffect()
        {
            // The stage comes from the value under key 60. A stage of None or below skips both the
            // one-shot action and the lasting effects.
            GHAStageType jiedaun = GHAStageType.None;
            if (mRoleData.RoleCommonUseIntPamams.ContainsKey(60))
                jiedaun = (GHAStageType)mRoleData.RoleCommonUseIntPamams[60];
            if (jiedaun <= 0)
                return;

            int jieshu = 0;
            if (mRoleData.RoleCommonUseIntPamams.ContainsKey(61))
                jieshu = mRoleData.RoleCommonUseIntPamams[61];

            //避免重复加载，场景记忆
            if (mIsPlayShenGeJueXingActionEffect)
            {
                // The one-shot action plays once after the flag is set. Clearing the flag stops a
                // later body reload from replaying it.
                PlayShenGeJueXingAction();
                mIsPlayShenGeJueXingActionEffect = false;
            }

            InitShenGeJueXingEffect(jiedaun, jieshu);
        }

        /// <summary>
        /// An Active stage loads the ChangGuiTeXiao list and KeepActive loads the LingLiTeXiao
        /// list. Other stages load nothing.
        /// </summary>
        protected void InitShenGeJueXingEffect(GHAStageType jieduan, int jieshu)
        {
            JueXingTuPoVO JueXingVO = ShenGeJueXingManager.GetCurJueXingTuPoVO(jieshu);

            string[] decorationsIds = null;

            if (GHAStageType.Active == jieduan) //长规
            {
                decorationsIds = JueXingVO.ChangGuiTeXiao.Split(new char[] { ',' });
            }
            else if (GHAStageType.KeepActive == jieduan) //灵力
            {
                decorationsIds = JueXingVO.LingLiTeXiao.Split(new char[] { ',' });
            }
            else
            {
                decorationsIds = new string[0];
            }
            LoadShenGeJueXingGuaDianEffect(decorationsIds, false);
        }

        /// <summary>
        /// Entries are keyed by HangPos in the chosen dictionary, so two ids at one position leave
        /// only the later entry. HangPos 0 or 1 hangs on the root; any other value uses a body
        /// child named by EffectControl. Unknown names are skipped, and a missing object is logged.
        /// </summary>
        protected void LoadShenGeJueXingGuaDianEffect(string[] decorationsIds, bool isActionEffect)
        {
            DictionaryView<int, ShenGeJueXingEffect> dic;
            if (isActionEffect == false)
            {
                dic = mShenGeJueXingEffectDic;
            }
            else
            {
                dic = mShenGeJueXingActionEffectDic;
            }

            for (int i = 0; i < decorationsIds.Length; i++)
            {
                if (string.IsNullOrEmpty(decorationsIds[i]))
                    continue;

                DecorationVO decoVO = ConfigVO<DecorationVO>.Instance.GetData(int.Parse(decorationsIds[i]));
                string resName = decoVO.ResName;
                if (!string.IsNullOrEmpty(resName))
                {
                    GameObject guadianObj = null;
                    if (decoVO.HangPos == 0 || decoVO.HangPos == 1)
                    {
                        guadianObj = mRootObject;
                    }
                    else
                    {
                        string guadianPostion = EffectControl.GetHangPosObjNameByID(decoVO.HangPos);
                        if (string.IsNullOrEmpty(guadianPostion))
                            continue;

                        guadianObj = U3DUtils.FindGameObjectByName(mBodyObject, guadianPostion);
                    }

                    if (guadianObj == null)
                    {
                        MUDebug.LogError("[RoleSpriteBase]+[LoadShenGeJueXingGuaDianEffect] guadianObj = null，HangPos = " + decoVO.HangPos);
                        continue;
                    }

                    ShenGeJueXingEffect shenGeJueXingEffect = new ShenGeJueXingEffect();
                    shenGeJueXingEffect.resName = resName;

                    if (!dic.ContainsKey(decoVO.HangPos))
                    {
                        dic.Add(decoVO.HangPos, shenGeJueXingEffect);
                    }
                    else
                    {
                        dic[decoVO.HangPos] = shenGeJueXingEffect;
                    }

                    FxResLoaderData loaderData = new FxResLoaderData();
                    loaderData.layer = guadianObj.layer;
                    loaderData.assetName = resName;
                    loaderData.HangPos = decoVO.HangPos;
                    loaderData.parent = guadianObj.transform;
                    loaderData.isShenGeJueXingActionEffect = isActionEffect;
                    shenGeJueXingEffect.fxResLoader = new FxResLoader(loaderData, LoadShenGeJueXingGuaDianEffectCallBack);
                }
            }
        }

        /// <summary>
        /// The object is stored only if the entry at its HangPos still asks for the same asset, so
        /// a load overtaken by a later id at that position is not recorded. The object is shown
        /// only when game effects are not hidden.
        /// </summary>
        protected void LoadShenGeJueXingGuaDianEffectCallBack(FxResLoaderData data, GameObject obj)
        {
            if (obj == null || data == null)
            {
                return;
            }

            DictionaryView<int, ShenGeJueXingEffect> dic;
            if (data.isShenGeJueXingActionEffect == false)
            {
                dic = mShenGeJueXingEffectDic;
            }
            else
            {
                dic = mShenGeJueXingActionEffectDic;
            }

            DictionaryView<int, ShenGeJueXingEffect>.Enumerator e = dic.GetEnumerator();
            while (e.MoveNext())
            {
                if (e.Current.Key == data.HangPos)
                {
                    if (e.Current.Value.resName == data.assetName)
                    {
                        e.Current.Value.fxResLoader = null;
                        e.Current.Value.effectObj = obj;
                        U3DUtils.ReplaceLayerInChildren(obj, data.layer, null);
                        break;
                    }
                }
            }
            e.Dispose();
            NGUITools.SetActive(obj, !Global.Data.SysSetting.HideGameEffect);
        }

        /// <summary>
        /// Unmounts, cancels auto-path for the local role and plays the effect and sound. The
        /// ShenGeJueXing state is entered only from states ordered at or below Move and when bit 2
        /// of BuffStatus is clear; BuffStatus 6 (6 &amp; 2 = 2) skips it.
        /// </summary>
        protected void PlayShenGeJueXingAction()
        {
            UnLoadMount();

            if (mRoleData.RoleID == Global.Data.RoleID)
            {
                Global.Data.GameScene.CancelAutoFindRoad(true);
            }

            PlayShenGeJueXingActionEffect();
            RalroTiaManager.Instance.PlaySound("SKILL_SGJX", 1.0F, 0, false);

            ActionState state = RoleAction.GetCurrentState();

            if (state > ActionState.Move || ((2 & mRoleData.BuffStatus) != 0))
                return;

            RoleAction.SetSpriteState(ActionState.ShenGeJueXing);
        }

        /// <summary>
        /// Runs after the delay set in PlayShenGeJueXingActionEffect and clears the one-shot
        /// effects.
        /// </summary>
        protected void DelayDeleteJueXingActionEffectHandler(object sender, EventArgs e)
        {
            ClearShenGeJueXingActionEffectDic();
        }

        /// <summary>
        /// 升华进阶播放特效并播放升华动作组
        /// </summary>
        protected void PlayShenGeJueXingActionEffect()
        {
            // The effects load into the action dictionary and are cleared after
            // ShenGeJueXingActionStateEffectTimeLength.
            string[] decorationsIds = ShenGeJueXingManager.GetJueXingActionEffectName(mRoleData.Occupation);
            LoadShenGeJueXingGuaDianEffect(decorationsIds, true);
            UIHelper.DelayInvoke(ShenGeJueXingActionState.ShenGeJueXingActionStateEffectTimeLength, DelayDeleteJueXingActionEffectHandler);
        }

        /// <summary>
        /// 清除 掉服务端光效
        /// </summary>
        protected void ClearShenGeJueXingEffectDic()
        {
            // Each entry is either still loading, in which case its loader is stopped, or loaded,
            // in which case its object is destroyed. The dictionary is then emptied.
            GameObject effectObj = null;
            FxResLoader fxResLoader = null;

            var e = mShenGeJueXingEffectDic.GetEnumerator();
            while (e.MoveNext())
            {
                effectObj = e.Current.Value.effectObj;
                fxResLoader = e.Current.Value.fxResLoader;

                if (fxResLoader != null)
                {
                    fxResLoader.Stop();
                    fxResLoader = null;
                }
                if (effectObj != null)
                {
                    GameObject.Destroy(effectObj);
                    effectObj = null;
                }
            }
            e.Dispose();

            mShenGeJueXingEffectDic.Clear();
        }

        protected void ClearShenGeJueXingActionEffectDic()
        {
            GameObject effectObj = null;
            FxResLoader fxResLoader = null;

            var e = mShenGeJueXingActionEffectDic.GetEnumerator();
            while (e.MoveNext())
            {
                effectObj = e.Current.Value.effectObj;
                fxResLoader = e.Current.Value.fxResLoader;

                if (fxResLoader != null)
                {
                    fxResLoader.Stop();
                    fxResLoader = null;
                }
                if (effectObj != null)
                {
                    GameObject.Destroy(effectObj);
                    effectObj = null;
                }
            }
            e.Dispose();

            mShenGeJueXingActionEffectDic.Clear();
        }

        /// <summary>
        /// This dictionary holds the lasting stage effects and the next one holds the timed
        /// one-shot effects. Both are keyed by HangPos.
        /// </summary>
        protected DictionaryView<int, ShenGeJueXingEffect> mShenGeJueXingEffectDic = new DictionaryView<int, ShenGeJueXingEffect>();

        protected DictionaryView<int, ShenGeJueXingEffect> mShenGeJueXingActionEffectDic = new DictionaryView<int, ShenGeJueXingEffect>();

        #endregion

    }
}
