/*
 * Represents the leader sprite in the scene and wraps a RoleData record whose life, shield, camp
 * and PK values it exposes. The constructor copies role data into a Character. Start then builds
 * the root object with its collider, camera and shadow loader, loads the body and registers with
 * the renderer; Destroy unloads and deregisters them. Setting Coordinate moves the root onto the
 * ground at that point and raises CoordinateChanged. ShowObject and HideObject switch the body,
 * the HUD flags and the scene shadow, and mVisible guards both. Decorations and child objects are
 * held in separate dictionaries keyed by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameServer.Logic;
using AldaRix.Drawing;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Utilities;
using AldaRix.GameEngine.Network.Tools;
using AldaRix.Common;
using AldaRix.GameEngine.Render;
using AldaRix.GameEngine.AssetManagement;
using Server.Data;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.Interface;
namespace AldaRix.GameEngine.GameCore
{
    public class LeaderSprite : RoleSpriteBase
    {
        /// <summary>
        /// mRoleData must be assigned before CreateChatacter, because that method reads RoleID,
        /// Level, TempCamp and PKMode from it.
        /// </summary>
        public LeaderSprite(RoleData data)
        {
            mRoleData = data;

            CreateChatacter();
        }

        #region MyRegion   
        private static readonly string LayerName = "Leader";
        public override string Name                                      /// 角色昵称
        {
            get { return _name; }
            set { _name = value; }
        }

        public override int LockedSpriteID { get; set; }                /// 当前箭头长按住的玩家ID 

        public override int OldGridX                                   /// 角色坐标X
        {
            get { return _OldGridX; }
            set { _OldGridX = value; }
        }

        public override int OldGridY                                   /// 角色坐标Y
        {
            get { return _OldGridY; }
            set { _OldGridY = value; }
        }

        public override bool IsDeath { get; set; }                      /// 是否在等待死亡

        public override bool Visible
        {
            get
            {
                // Without a body object the sprite counts as not visible, whatever mVisible holds.
                // Otherwise the body's own active flag decides.
                if (!mBodyObject)
                {
                    return false;
                }
                return mBodyObject.activeSelf;
            }
        }

        public override string VSName
        {
            get { return _VSName; }
            set { _VSName = value; }
        }  

        public override UnityEngine.Animation Animation
        {
            get { return mAnimation; }
        }

        public override int CurrentMagic
        {
            get { return _CurrentMagic; }
            set { _CurrentMagic = value; }
        }

        public override Vector2 LastJoyPosition
        {
            get { return mLastJoyPosition; }
            set { mLastJoyPosition = value; }
        }

        public override int WaitingDirection
        {
            get { return mWaitingDirection; }
            set { mWaitingDirection = value; }
        }

        public override long LastActionTicks
        {
            get { return _LastActionTicks; }
        }

        public override bool IsAutoFindRoad
        {
            get
            {
                // Returns true only when the auto-road list has two or more entries, so a null
                // list or a one-item list counts as false. The setter discards its value.
                if (Global.Data.AutoRoadItemsList == null)
                {
                    return false;
                }
                if (Global.Data.AutoRoadItemsList.Count <= 1)
                {
                    return false;
                }

                return true;
            }
            set { }
        }

        public override int MagicID { get; set; }                       /// 角色当前技能

        public override long LastInjuredTicks { get; set; }
        #endregion
        #region Basic
        public override GSkillMoveType SkillMoveType
        {
            get { return _skillMoveType; }
            set { _skillMoveType = value; }
        }

        public override double SpriteMoveSpeed { get; set; }
        #endregion
        #region Sprite Specific
        public override int TargetSpriteID { get; set; }
        public override Point EnemyTarget { get; set; }
        public override bool IsMagicMove { get; set; }
        #endregion
        #region Map Specific
        public override Point Coordinate
        {
            get
            {
                return mCoordinate;
            }
            set
            {
                // An equal point returns early, so LeaderTeleporting is left as it is and neither
                // the transform nor the CoordinateChanged listeners are touched.
                if (mCoordinate == value)
                {
                    return;
                }

                mCoordinate = value;
                Global.Data.LeaderTeleporting = false;
                OnPositionChanged();
            }
        }

        public override int Direction
        {
            get
            {
                return _Direction;
            }
            set
            {
                int prev = this._Direction;
                // Directions run from 0 to 7, so 9 is stored as 7 and -1 as 0. Rotation is rebuilt
                // only when the stored value actually changes.
                this._Direction = Mathf.Clamp(value, 0, 7);
                if (prev != this._Direction)
                {
                    this.Rotation = GetQuaternionByDir(this.Direction);
                }
            }
        }

        public override int YAngle
        {
            get
            {
                return GetYAngle(this.Rotation);
            }
            set
            {
                // Negative angles are ignored and leave Rotation unchanged.
                if (value >= 0)
                {
                    Rotation = GetRotaionByAngle(value);
                }
            }
        }

        public override long MovingSpeedStartTicks
        {
            get { return mMovingSpeedStartTicks; }
            set { mMovingSpeedStartTicks = value; }
        }

        public override int MovingSpeedSeconds
        {
            get { return mMovingSpeedSeconds; }
            set { mMovingSpeedSeconds = value; }
        }

        public override double MoveSpeed
        {
            get
            {
                // A start tick of zero or less means no timed speed is running, so the stored
                // speed is returned unchanged.
                if (MovingSpeedStartTicks <= 0)
                {
                    return mMoveSpeed.Value;
                }

                // Seconds are converted to milliseconds: a start of 10000 with 5 seconds ends at
                // 15000. From then on the getter itself clears the start tick and sets the speed
                // to 1, so reading MoveSpeed can change state.
                long movingSpeedEndTicks = MovingSpeedStartTicks + MovingSpeedSeconds * 1000;
                if (Global.GetCorrectLocalTime() >= movingSpeedEndTicks)//记录的时间过期
                {
                    MovingSpeedStartTicks = 0;
                    mMoveSpeed.Value = 1;
                    return mMoveSpeed.Value;
                }

                return mMoveSpeed.Value;
            }
            set
            {
                mMoveSpeed.Value = value;
            }
        }

        public override Point Destination { get; set; }
        #endregion
        #region Other
        public override ExtActionTypes ExtAction { get; set; }
        #endregion

        #region MoveScript --- from RoleInfo
        public override bool IsMoving { get; set; }
        /// <summary>
        /// Reads and writes pass straight through to mRoleData's list; no separate field holds it.
        /// </summary>
        public override List<int> EnmityList //仇恨列表
        {
            get
            {
                return mRoleData.EnmityList;
            }
            set
            {
                mRoleData.EnmityList = value;
            }
        }
        #endregion

        public void SetJumpState(float ToX, float ToY, int ConfigID)
        {
            // Nothing happens without a RoleAction. Otherwise Action becomes Jump and Direction
            // turns toward the target before the jump state starts.
            if (null == RoleAction)
                return;

            Action = GActions.Jump;
            Direction = MovingUtils.GetDirectionByAspect((int)ToX, (int)ToY, Coordinate.X, Coordinate.Y);
            // Target values are in hundredths of a world unit, so ToX 1250 gives x 12.5. The
            // current local height is passed as the third ground lookup argument.
            Vector3 destPos = new Vector3(ToX * 0.01f, mRootTrans.localPosition.y, ToY * 0.01f);
            Vector3 groundPos = Global.GetGroundPos(destPos.x, destPos.z, destPos.y);

            RoleAction.SetJumpState(groundPos, ConfigID);
        }

        #region Method

        public override void  Start()
        {
            // LoadRoleRoot creates mRootObject and mRootTrans, which MoveScript, OnPositionChanged
            // and AddHeadText depend on. mVisible is taken from the scene before the body loads,
            // so ShowObject and HideObject later compare against it.
            LoadRoleRoot();
            this.mVisible = AldaRix.GameEngine.Logic.Global.Data.GameScene.IsLeaderVisible;
            LoadRoleBody();

            RenderManager.AddObject(this);
        }

        public override void Destroy()
        {
            UnloadRoleBody();

            LuoLanCampFlag = -1;
            if (mRoleData != null)
            {
                mRoleData.LuoLanCampFlag = -1;
            }

            // Loader, shadow, pet and root references are set to null after release, so a repeated
            // Destroy does not release them again.
            if (mShadowLoader != null)
            {
                mShadowLoader.Stop();
                mShadowLoader = null;
            }

            if (mShadowObject != null)
            {
                ManagedObject.RemoveObject(mShadowObject);
                mShadowObject = null;
            }

            if (TargetDecoLoader != null)//等待目标
            {
                TargetDecoLoader.Stop();
            }
            
            if (Pet != null)
            {
                Pet.Destroy();
                Pet = null;
            }

            if (null != mRootObject)
            {
                ManualReleaseAllCache(mRootObject);
                GameObject.Destroy(mRootObject);
            }
            mRootObject = null; mRootTrans = null;

            RoleInfoManager.Instance.DeleteSprite(this);
            RenderManager.RemoveObject(this);

            // Only an active Jump state is exited here, after the root is gone; other action
            // states are left as they are.
            if((RoleAction != null) && (RoleAction.GetCurrentState() == ActionState.Jump))
            {
                ActionBase backaction = RoleAction.GetAction(ActionState.Jump);
                backaction.ExitState();
            }
        }
        
        public override void ExternalDeath()
        {
            // Death is forced so that ProcessDead sees it on the base Action. All buff effects are
            // stripped first.
            if (Action != GActions.Death)
                Action = GActions.Death;

            NewBuffManager.RemoveAllBuffEffect(this);
            // A single call marks the dying state only when life is zero or less. SpriteDead can
            // only fire on a later call, after the one-second wait.
            ProcessDead();
        }

        /// <summary>
        /// 添加头顶文字
        /// </summary>
        public override void AddHeadText(string text, DmgInfoType textType = DmgInfoType.Normal)
        {
            // Head text is only placed while the root exists, at the root's world position.
            if (null != mRootObject)
            {
                DamageInfoManager.Instance.AddDmgInfo(mRootTrans.position, textType, text);
            }            
        }

        public override void Add(GDecoration deco)
        {
            if (deco == null)
            {
                return;
            }

            // A name that is already present is rejected with an assertion. The exception is
            // "UpLevel", which overwrites the stored entry instead.
            if (ChildrenObjectsDict.ContainsKey(deco.Name) && deco.Name != "UpLevel")
            {
                Global.AssertException(false, Global.GetLang("GSprite.Add 函数执行重复的对象添加!"));
                return;
            }

            ChildrenObjectsDict[deco.Name] = deco;
            // The decoration is parented to the root transform and tagged with this sprite, so it
            // moves with the leader.
            deco.Parent = mRootTrans;
            deco.Tag = this;
        }

        public override void Remove(GDecoration deco)
        {
            // Unknown names return at once, and in that case the decoration is not destroyed.
            if (!ChildrenObjectsDict.ContainsKey(deco.Name))
            {
                return;
            }

            ChildrenObjectsDict.Remove(deco.Name);
            deco.Destroy(); deco = null;
        }

        public override void Remove(string fuzzyName)
        {
            if (string.IsNullOrEmpty(fuzzyName))
            {
                return;
            }

            string keyname = null;
            // A match on a decoration's first child name records the key but keeps scanning, so a
            // later entry can replace it. A match on the key itself ends the loop at once.
            // Example: searching "fx" with "a" (child "fx1") enumerated before "fx2" picks "fx2".
            foreach (KeyValuePair<string, GDecoration> e in ChildrenObjectsDict)
            {
                GDecoration xea;
                xea = e.Value;
                if (xea.The3DGameObject && (xea.The3DGameObject.transform.childCount > 0) && xea.The3DGameObject.transform.GetChild(0).name.Contains(fuzzyName))
                {
                    keyname = e.Key;
                }
                if (e.Key.Contains(fuzzyName))
                {
                    keyname = e.Key;
                    break;
                }
            }

            if (keyname != null)
            {
                if (ChildrenObjectsDict.ContainsKey(keyname))
                {
                    ChildrenObjectsDict[keyname].Destroy();
                    ChildrenObjectsDict.Remove(keyname);
                }
            }
        }

        public override IObject FindName(string name)
        {
            // Exact key lookup only; an absent name returns null.
            if (ChildrenObjectsDict.ContainsKey(name))
            {
                return ChildrenObjectsDict[name];
            }
            return null;
        }

        public override Transform FindChild(string name)
        {
            // Returns null before the root exists. Otherwise Transform.Find looks for a child, or
            // a slash-separated path, under the root.
            if (!mRootTrans)
            {
                return null;
            }

            return mRootTrans.Find(name);
        }

        public override void AddChild(String id, GameObject obj)
        {
            GameObject oldObj = null;
            // When an id is reused, the old object is released only if it still exists, is active
            // and differs from the new one. The key is removed in every reuse case, because
            // Dictionary.Add throws on an existing key.
            if (mChildGameObjects.TryGetValue(id, out oldObj))
            {
                if (oldObj && oldObj.activeSelf && oldObj != obj)
                {
                    FxPlayController fx = oldObj.GetComponent<FxPlayController>();
                    if (fx)
                    {
                        fx.onEnd = null;//释放前情况回调，减少网络包
                    }
                    // Objects with a ManagedObject go back through ManualRelease. Others are
                    // detached from their parent and deactivated rather than destroyed.
                    ManagedObject si = oldObj.GetComponent<ManagedObject>();
                    if (si)
                    {
                        si.ManualRelease();
                    }
                    else
                    {
                        oldObj.transform.SetParent(null);
                        oldObj.SetActive(false);
                    }
                }

                mChildGameObjects.Remove(id);
            }

            mChildGameObjects.Add(id, obj);
        }

        public override void RemoveChild(String id)
        {
            GameObject childObject;
            // An unknown id does nothing.
            if (!mChildGameObjects.TryGetValue(id, out childObject))
            {
                return;
            }

            ManagedObject.RemoveObject(childObject);
            mChildGameObjects.Remove(id);
        }

        public override bool HasWeapons()
        {
            return mHasWeapon;
        }
        public override long GetElapsedLastAttackTicks()
        {
            // Gives the milliseconds since the last attack. While mLastAttackTicks is still 0,
            // this equals the whole current local time.
            return TimeManager.GetCorrectLocalTime() - LastAttackTicks;
        }

        public override void SetRoleInfoChengHaoVisble(bool visible)
        {

        }

        public override void SetRoleHeadVisble(bool show)
        {

        }
        #endregion

        #region 脚步声
        public override long LastAttackTicks
        {
            get { return mLastAttackTicks; }
            set { mLastAttackTicks = value; }
        }
        #endregion

        #region 坐标改变
        private void OnPositionChanged()
        {
            if (mRootTrans)
            {
                // Map coordinates are in hundredths of world units: X 1250 and Y 300 give 12.5 and
                // 3.0. The point is then snapped to the ground, with the current height passed in.
                Vector3 destPos = new Vector3(mCoordinate.X * 0.01f, mRootTrans.localPosition.y, mCoordinate.Y * 0.01f);
                Vector3 groundPos = Global.GetGroundPos(destPos.x, destPos.z, destPos.y);
                mRootTrans.localPosition = groundPos;
            }

            // Listeners are notified even when the root transform does not exist yet.
            if (CoordinateChanged != null)
            {
                CoordinateChanged(this);
            }
        }

        public void SetInVisbleState()
        {

        }

        public void ResSetInVisbleState()
        {

        }
        #endregion

        #region 角色死亡处理

        private bool ProcessDead()
        {
            // Once dying, each call raises SpriteDead if the one-second wait has passed, so later
            // calls raise it again. If life has risen above zero, the dying flag is cleared and
            // false is returned; otherwise true.
            if (IsDeath)
            {
                if (Time.time >= mDyingEndTime)
                {
                    if (SpriteDead != null)
                    {
                        SpriteDead(this, EventArgs.Empty);
                    }
                }

                if (VLife > 0)
                {
                    IsDeath = false;
                    return false;
                }

                return true;
            }

            // On the first entry with the Death action and no life left, the sprite starts dying
            // and must wait one second before SpriteDead can fire. This call still returns false.
            if (base.Action == GActions.Death && VLife <= 0)
            {
                IsDeath = true;
                mDyingEndTime = Time.time + 1.0f;
            }

            return false;
        }
        #endregion

        #region Data access
        public override GSpriteTypes SpriteType { get { return GSpriteTypes.Leader; } }
        public override int RoleID { get { return mRoleData.RoleID; } }
        public override double VLife { get { return mRoleData.NewLifeV; } }
        public override double VLifeMax { get { return mRoleData.NewMaxLifeV; } }
        public override double VShield { get { return mRoleData.HolyShieldHP; } }
        public override double VShieldMax
        {
            get
            {
                // A maximum of zero or less is looked up from HolyShieldData by shield id. With an
                // id of 0 or less, the raw value is returned, possibly 0.
                int maxHP = mRoleData.HolyShieldHPMax;
                if (maxHP <= 0 && mRoleData.HolyShieldID > 0)
                {
                    maxHP = HolyShieldData.GetHolyShieldHPMax(mRoleData.HolyShieldID);
                }

                return maxHP;
            }
        }
        public override int Occupation { get { return mRoleData.Occupation; } }
        public override int RoleSex { get { return mRoleData.RoleSex; } }
        public override int BattleWhichSide { get { return mRoleData.BattleWhichSide; } }
        public override GPKModes PKMode { get { return (GPKModes)mRoleData.PKMode; } }
        public override int FactionID { get { return mRoleData.Faction; } }


        public override Character TargetCharacter { get { return _targetCharacter; } }
        private void CreateChatacter()
        {
            _targetCharacter = new Character();
            _targetCharacter.RoleID = mRoleData.RoleID;
            _targetCharacter.Level = mRoleData.Level;
            _targetCharacter.TempCamp = mRoleData.TempCamp;
            // Camp is set to 1 here rather than taken from the role data.
            _targetCharacter.Camp = 1;
            _targetCharacter.PKModeID = (PKModeID)mRoleData.PKMode;
       }


        /// <summary>
        /// 判断是否处于战斗状态
        /// </summary>
        public bool IsInFightState()
        {
            // Returns true only when role parameter key 37 exists with value 1. A null RoleData or
            // a missing key gives false.
            if (mRoleData == null)
            {
                return false;
            }

            if (!mRoleData.RoleCommonUseIntPamams.ContainsKey(37))
            {
                return false;
            }

            if (mRoleData.RoleCommonUseIntPamams[37] != 1)
            {
                return false;
            }

            return true;
        }
        #endregion
        #region  Debug
        public bool IsLoadingMount
        {
            // True while either the body loader or the horse loader is still active.
            get { return (mBodyLoader != null && mBodyLoader.Active) || (mHorseLoader != null && mHorseLoader.Active); }
        }
        #endregion        

        public override LeaderMove MoveScript
        {
            get
            {
                // Returns null until LoadRoleRoot has built the root. The first read after that
                // adds LeaderMove to the root and caches it.
                if(!mRootObject)
                {
                    return null;
                }

                if (!mMoveScript)
                {
                    mMoveScript = mRootObject.AddComponent<LeaderMove>();
                }
                return mMoveScript;
            }
        }

        /// <summary>
        /// Returns the cached component without creating it, so the result is null until MoveScript
        /// has been read.
        /// </summary>
        public LeaderMove GetMoveScript() { return mMoveScript; }
        #region Implementation
        protected override void LoadRoleRoot()
        {
            // The root's name is copied from Name, so Name should be set before Start.
            mRootObject = new GameObject();
            mRootObject.name = Name;
            mRootObject.tag = "Leader";
            mRootObject.layer = LayerMask.NameToLayer(LayerName);

            LeaderInfo leader = mRootObject.AddComponent<LeaderInfo>();
            // The main camera follows the leader at the heights MoveCamera finds on the "Leader" object.
            mRootObject.AddComponent<CameraController>();
            mRootTrans = mRootObject.transform;
            // Placement uses the same hundredths scale as OnPositionChanged but passes height 0,
            // because no earlier transform exists.
            mRootTrans.localPosition = Global.GetGroundPos(this.Coordinate.X / 100f, Coordinate.Y / 100f, 0);
            mRootTrans.rotation = GSprite.GetQuaternionByDir(Direction);
            // The Rigidbody is kinematic, so forces and collisions never move the root; only code
            // sets its position.
            Rigidbody rb = mRootObject.AddComponent<Rigidbody>();
            rb.isKinematic = true;

            // The box is centred 1.2 up with a height of 2.4, so it spans from the feet to 2.4
            // units above them and is 0.5 wide and deep.
            U3DUtils.AddBoxCollider(mRootObject, new Vector3(0, 1.2f, 0), new Vector3(0.5f, 2.4f, 0.5f), true);

            var ownerType = mRootObject.AddComponent<OwnerTypeManager>();
            ownerType.OwnerObject = this;

            // 影子
            string bundleID = MuAssetManager.GetBundleID("Decoration", "yingzi");
            // The shadow is loaded as a child of the root, 0.05 above its origin, at scale 1.
            // OnFakeShadowLoadComplete receives it, and Destroy stops the loader.
            ChildResLoaderData data = new ChildResLoaderData();
            data.assetName = "yingzi";
            data.localPosition = new Vector3(0, 0.05f, 0);
            data.parent = mRootObject;
            data.bundleID = bundleID;
            data.scale = 1;
            data.layer = -1;
            mShadowLoader = new ChildResLoader(data, OnFakeShadowLoadComplete);

            ShowName = RoleDataHelper.GetRoleDisplayName(mRoleData);
            ZhenYingName = Global.FormatZhenYingName(mRoleData);
            GangName = RoleDataHelper.GetBangHuiName(mRoleData);
            HasCityLordIcon = RoleDataHelper.IsCityLord(mRoleData);
            GangNameColor = NGUIText.ParseColor("7ae47a", (int)0);
            TeamIcon = RoleDataHelper.GetTeamFlag(mRoleData);
            LuoLanCampFlag = mRoleData.LuoLanCampFlag;
            TitleID1 = mRoleData.TitleID1;
            TitleID2 = mRoleData.TitleID2;
            GodHead = mRoleData.GodHeadLevel;
            RoleBossBelongState = mRoleData.FirstAttackerType;
            RoleInfoUpdated = true;
            // Any earlier role info entry for this sprite is deleted before the entry is shown
            // with the name, gang, team and title values just assigned.
            RoleInfoManager.Instance.DeleteSprite(this);
            RoleInfoManager.Instance.ShowRoleInfo(this, true);
        }
        #endregion
        #region  Props
        public override void ShowObject()
        {
            // If already visible, nothing is reloaded. Otherwise the body loads and the leader
            // HUD, pet HUD and scene shadow are switched back on.
            if (mVisible)
            {
                return;
            }

            this.mVisible = true;
            LoadRoleBody();

            RoleInfoManager.Instance.EnabelLeaderHUD = true;
            MonsterInfoManager.Instance.EnableLeaderPetHUD = true;

            // The shadow control is found through the object named "scene" and is skipped when
            // that object or component is missing.
            GameObject sceneObj = GameObject.Find("scene");
            if (sceneObj)
            {
                SetShadowMap shadowControl = sceneObj.GetComponent<SetShadowMap>();
                if (shadowControl)
                {
                    shadowControl.SetHideShadow(false);
                }
            }
        }
        #endregion
        #region  Methods
        public override void HideObject()
        {
            // If already hidden, nothing happens. Hiding unloads the body, hides the pet and fake
            // shadow, and turns the scene shadow off, but keeps the root, so position updates
            // continue.
            if (!mVisible)
            {
                return;
            }

            this.mVisible = false;
            UnloadRoleBody();

            RoleInfoManager.Instance.EnabelLeaderHUD = false;
            if (Pet != null)
            {
                Pet.HidePet();
            }
            MonsterInfoManager.Instance.EnableLeaderPetHUD = false;

            SetFakeShadowEnable(false);

            GameObject sceneObj = GameObject.Find("scene");
            if (sceneObj)
            {
                SetShadowMap shadowControl = sceneObj.GetComponent<SetShadowMap>();
                if (shadowControl)
                {
                    shadowControl.SetHideShadow(true);
                }
            }
        }

        public override void ShowLifeBar()
        {
            // Only showing is forwarded to RoleInfoManager; the matching hide methods are empty.
            RoleInfoManager.Instance.UpdateRoleLife(this, true);
        }
        public override void HideLifeBar()
        {

        }

        public override void ShowHolyShieldBar()
        {
            RoleInfoManager.Instance.UpdateRoleHolyShield(this, true);
        }

        public override void HideHolyShieldBar()
        {

        }

        #endregion

        #region  Data
        private string _name;
        private string _VSName;
        #endregion        

        #region Data
        private UnityEngine.Animation mAnimation;
        private int mWaitingDirection; //原地站立等待时，模型应该朝的方向
        private GSkillMoveType _skillMoveType;
        private Point mCoordinate;
        private int _OldGridX = -1;
        private int _OldGridY = -1;
        private int _CurrentMagic = -1;
        private Vector2 mLastJoyPosition = Vector2.zero;
        /// <summary>
        /// Captured when the sprite is constructed. LastActionTicks exposes it read-only.
        /// </summary>
        private long _LastActionTicks = Global.GetCorrectLocalTime();
        private int _Direction;
        private long mMovingSpeedStartTicks;
        private int mMovingSpeedSeconds;
        /// <summary>
        /// Starts at 2. A timed speed that expires resets the speed to 1, not to this starting
        /// value.
        /// </summary>
        private MemSafeDouble mMoveSpeed = new MemSafeDouble(2);//当前移动速度
        private float mDyingEndTime; //角色死亡等待消失时，等待的结束时刻
        private long mLastAttackTicks = 0; //最近一次攻击的毫秒数
        private Character _targetCharacter;//角色数据
        /// <summary>
        /// Holds child objects by id for AddChild and RemoveChild, separate from the decoration
        /// dictionary used by Add and Remove.
        /// </summary>
        private Dictionary<string, GameObject> mChildGameObjects = new Dictionary<string, GameObject>();
        #endregion
        #region Sub Component
        private RoleInfoDisplay mRoleInfoDisplay;
        private LeaderMove mMoveScript;
        #endregion
    }
}
