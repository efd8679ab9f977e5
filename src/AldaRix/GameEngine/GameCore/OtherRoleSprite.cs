/*
 * Shows another role in the scene from a RoleData record: overridden properties read life, shield,
 * faction, PK mode and titles straight from that record, and the class drives the Unity objects
 * that display it. The constructor only stores the data and builds a Character snapshot used for
 * friend checks. Start loads the root object, shadow loader and name plate and registers with
 * RenderManager; ShowObject and HideObject then load and unload the body as visibility changes.
 * Setting Coordinate moves the root and snaps it to the ground, and each rendered frame checks the
 * death state to raise SpriteDead. Life-bar colour is chosen from the map scene class, the local
 * player's PK mode, team and faction, and is passed on to monsters owned by this role; Destroy
 * runs once and releases body, buffs, shadow, pet and, for non-fake roles, the info entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RalroTia;
using GameServer.Logic;
using Server.Data;
using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Render;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.Network.Tools;
using AldaRix.GameEngine.AssetManagement;

namespace AldaRix.GameEngine.GameCore
{
    public class OtherRoleSprite : RoleSpriteBase
    {
        private string _name;
        public override string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Fixed at -1 for every instance of this class; there is no backing field to change it.
        /// </summary>
        public override int ExtensionID
        {
            get { return -1; }
        }

        public override int LockedSpriteID
        {
            get;
            set;
        }

        /// <summary>
        /// OldGridX and OldGridY both begin at -1 until a grid position is stored in them.
        /// </summary>
        private int _OldGridX = -1;
        public override int OldGridX
        {
            get
            {
                return _OldGridX;
            }
            set
            {
                _OldGridX = value;
            }
        }

        private int _OldGridY = -1;
        public override int OldGridY
        {
            get
            {
                return _OldGridY;
            }
            set
            {
                _OldGridY = value;
            }
        }

        private long _LastAttackTicks;
        public override long LastAttackTicks
        {
            get { return _LastAttackTicks; }
            set { _LastAttackTicks = value; }
        }

        public override bool IsDeath
        {
            get;
            set;
        }

        private string _VSName;
        public override string VSName
        {
            get { return _VSName; }
            set { _VSName = value; }
        }

        private UnityEngine.Animation mAnimation;
        public override UnityEngine.Animation Animation
        {
            get
            {
                return mAnimation;
            }
            set
            {
                mAnimation = value;
            }
        }

        /// <summary>
        /// Starts at -1 while MagicID starts at 0. Setting CurrentMagic also writes MagicID, so the
        /// two match after any such assignment, but MagicID can still be set on its own and then
        /// differ.
        /// </summary>
        private int _CurrentMagic = -1;
        public override int CurrentMagic
        {
            get { return _CurrentMagic; }
            set
            {
                _CurrentMagic = value;
                MagicID = value;
            }
        }

        private int mMagicID;
        public override int MagicID
        {
            get { return mMagicID; }
            set { mMagicID = value; }
        }

        private GSkillMoveType _skillMoveType;
        public override GSkillMoveType SkillMoveType
        {
            get
            {
                return _skillMoveType;
            }
            set
            {
                _skillMoveType = value;
            }
        }

        private UnityEngine.GameObject _WeaponEffect;
        public UnityEngine.GameObject WeaponEffect
        {
            get { return _WeaponEffect; }
            private set { _WeaponEffect = value; }
        }

        /// <summary>
        /// 敌方的目标玩家ID
        /// </summary>
        public override int TargetSpriteID
        {
            get;
            set;
        }

        /// <summary>
        ///敌方的目标位置
        /// </summary>
        private Point mEnemyTarget;
        public override Point EnemyTarget
        {
            get { return mEnemyTarget; }
            set { mEnemyTarget = value; }
        }

        public override bool IsMagicMove
        {
            get;
            set;
        }

        /// <summary>
        /// Holds at most one GameObject per id. AddChild releases and replaces an earlier object
        /// under the same id, and RemoveChild releases and drops it.
        /// </summary>
        private Dictionary<string, UnityEngine.GameObject> mChildGameObjects = new Dictionary<string, UnityEngine.GameObject>();

        /// <summary>
        /// Read from the role data on each access, with no cached copy.
        /// </summary>
        public int MasterRoleID
        {
            get
            {
                return mRoleData.HuangDiRoleID;
            }
        }

        /// <summary>
        /// Peeks at the next combo number for action 3 by calling GetAttackNum and then putting
        /// AttackNum back. Example: AttackNum 2 and the last attack 500 ms ago gives 3, and
        /// AttackNum returns to 2. LastAttackTicks is not restored, so the read still counts as an
        /// attack time for the next call.
        /// </summary>
        public override int DirectGetAttackNum
        {
            get
            {
                int savedAttackNum = AttackNum;
                int ret = GetAttackNum(3);
                AttackNum = savedAttackNum;
                return ret;
            }
        }

        private Point mCoordinate;
        public override Point Coordinate
        {
            get
            {
                return mCoordinate;
            }
            set
            {
                // Assigning the same point again skips both the ground-height work and the
                // CoordinateChanged event.
                if (mCoordinate == value)
                {
                    return;
                }
                mCoordinate = value;
                ChangeCoordinateProperty();
            }
        }

        private int _Direction;
        public override int Direction
        {
            get
            {
                return this._Direction;
            }
            set
            {
                int src_dir = this._Direction;
                // Clamps to the eight directions 0..7, so 9 becomes 7 and -1 becomes 0. The
                // rotation is recomputed only when the clamped value actually changes.
                this._Direction = (int)UnityEngine.Mathf.Clamp(value, 0, 7);
                if (src_dir != this._Direction)
                {
                    this.mRotation = GSprite.GetQuaternionByDir(Direction);
                }
            }
        }

        public override int YAngle
        {
            get
            {
                return GSprite.GetYAngle(Rotation);
            }
            set
            {
                if (value >= 0) // 负数的时候没有必要更新
                {
                    // Any angle of 0 or more is turned straight into Rotation; _Direction is not
                    // changed by this setter.
                    Rotation = GSprite.GetRotaionByAngle(value);
                }
            }
        }

        private long mMovingSpeedStartTicks;
        public override long MovingSpeedStartTicks
        {
            get { return mMovingSpeedStartTicks; }
            set { mMovingSpeedStartTicks = value; }
        }

        private int mMovingSpeedSeconds;
        public override int MovingSpeedSeconds
        {
            get { return mMovingSpeedSeconds; }
            set { mMovingSpeedSeconds = value; }
        }

        /// <summary>
        /// A speed of 1 means no temporary speed change is active.
        /// </summary>
        double _MovingSpeed = 1;
        public override double MoveSpeed
        {
            get
            {
                // When no start time is set, the stored speed is returned with no expiry.
                // Otherwise the change lasts MovingSpeedSeconds * 1000 time units from the start.
                // Example: start 10000 and 3 seconds expire at 13000, so a read at 12999 returns
                // the set speed and a read at 13000 returns 1.
                if (MovingSpeedStartTicks <= 0)
                {
                    return _MovingSpeed;
                }
                long ticks = MovingSpeedStartTicks + MovingSpeedSeconds * 1000;
                if (Global.GetCorrectLocalTime() >= ticks)
                {
                    // Reading the property has side effects: once the window has passed, the timer
                    // and speed are reset, so later reads skip the time check.
                    MovingSpeedStartTicks = 0;
                    _MovingSpeed = 1;
                    return _MovingSpeed;
                }
                return _MovingSpeed;
            }
            set
            {
                _MovingSpeed = value;
            }
        }

        public override Point Destination
        {
            get;
            set;
        }

        public override ExtActionTypes ExtAction
        {
            get;
            set;
        }

        /// <summary>
        /// Passes straight through to the role data, so a set replaces the list held by mRoleData.
        /// </summary>
        public override List<int> EnmityList
        {
            get { return mRoleData.EnmityList; }
            set { mRoleData.EnmityList = value; }
        }

        public override GActions Action
        {
            get
            {
                if (RoleAction == null)
                    return base.Action;

                return base.Action;
            }

            set
            {
                // Without a RoleAction, every assignment is dropped, Death included.
                if (RoleAction == null)
                    return;

                // Only in the YongZheShiLian scene class does death destroy the pet and disable
                // the root collider before the base setter runs, so the body stops taking part in
                // collider hits. In other scenes the pet and collider are left as they are.
                if (value == GActions.Death)
                {
                    if (Global.GetMapSceneUIClass(-1) == SceneUIClasses.YongZheShiLian)
                    {
                        if (Pet != null)
                        {
                            Pet.Destroy();
                            Pet = null;
                        }
                        if (mRoleRoot != null && mRoleRoot.collider)
                        {
                            mRoleRoot.collider.enabled = false;
                        }
                    }
                }

                base.Action = value;
            }
        }

        private bool mStarted = false;
        public override void Start()
        {
            // Guarded so that a second Start does not load a second root or register twice with
            // RenderManager.
            if (mStarted)
            {
                return;
            }
            mStarted = true;

            // mVisible is cleared so the first ShowObject passes its guard and loads the body.
            mVisible = false;
            IsInSafeRegion = Global.Data.GameScene.InSafeRegion(this);

            // This must come first: it assigns mRootTrans and mRootObject, which
            // ChangeCoordinateProperty and the layer assignment below both use.
            LoadRoleRoot();

            // Places the new root at the coordinate that may have been set before Start, because
            // earlier Coordinate sets found no transform.
            ChangeCoordinateProperty();

            mRootObject.layer = UnityEngine.LayerMask.NameToLayer("Sprites");
            RenderManager.AddObject(this);
        }

        bool mDestroyed = false;
        /// <summary>
        /// Guarded so that a repeated Destroy cannot decrement the visible-role count or remove the
        /// info entry twice.
        /// </summary>
        public override void Destroy()
        {
            if (mDestroyed)
            {
                return;
            }
            mDestroyed = true;

            UnloadRoleBody();

            NewBuffManager.RemoveAllBuffEffect(this);

            // The shadow loader is stopped and dropped before the loaded shadow object is
            // released.
            if (mShadowLoader != null)
            {
                mShadowLoader.Stop();
                mShadowLoader = null;
            }
            if (null != mShadowObject)
            {
                ManagedObject.RemoveObject(mShadowObject);
                mShadowObject = null;
            }
            if (null != TargetDecoLoader)
            {
                TargetDecoLoader.Stop();
            }
            if (Pet != null)
            {
                Pet.Destroy();
                Pet = null;
            }
            // With a RoleRoot, base.Destroy handles the root. Without one, any root object is
            // released from cache and destroyed here. Both references are cleared either way.
            if (mRoleRoot != null)
            {
                base.Destroy();
            }
            else if (null != mRootObject)
            {
                ManualReleaseAllCache(mRootObject);
                UnityEngine.Object.Destroy(mRootObject);
            }
            mRootObject = null;
            mRootTrans = null;

            // Only a sprite still visible at this point lowers the scene's visible-role count and
            // asks for a visibility refresh.
            if (Visible)
            {
                GameEngine.Scene.GScene.VisibleOtherRoleCount--;
                GameEngine.Scene.GScene.mUpdateRoleVisible = true;
            }

            // Matches LoadRoleRoot, which only registers non-fake roles with RoleInfoManager.
            if (!IsFakeRole)
            {
                RoleInfoManager.Instance.DeleteSprite(this);
            }

            RenderManager.RemoveObject(this);
        }

        /// <summary>
        /// Set only by the constructor. A fake role never adds or removes a RoleInfoManager entry.
        /// </summary>
        bool IsFakeRole = false;

        public override void OnFrameRender()
        {
            base.OnFrameRender();

            // Once IsDeath is set, ProcessDead returns true on every frame, and it raises
            // SpriteDead once the dying time has passed.
            if (ProcessDead())
            {
                return;
            }
        }

        public override void ExternalDeath()
        {
            // Assigns Death only when it is not already set, so the setter's Death handling does
            // not run a second time.
            if (Action != GActions.Death)
            {
                Action = GActions.Death;
            }
            NewBuffManager.RemoveAllBuffEffect(this);
            // Runs the death check at once instead of waiting for the next rendered frame.
            ProcessDead();
        }

        /// <summary>
        /// Combo counter in the range 1..5, advanced only by GetAttackNum for action 3.
        /// </summary>
        private int AttackNum = 1;
        /// <summary>
        /// Other actions return the current combo unchanged. For action 3, an attack within 900 ms
        /// of the previous one steps the count, wrapping from 5 to 1, and a longer gap resets it to
        /// 1. Example: hits at 0, 500, 1000, 1500, 2000 and 2500 ms after an idle spell give 1, 2,
        /// 3, 4, 5, 1.
        /// </summary>
        public override int GetAttackNum(int action)
        {
            if (action != 3)
                return AttackNum;

            bool attackedContinuous = TimeManager.GetCorrectLocalTime() - LastAttackTicks < 900;
            // Updated on every action-3 call before the branch, so each hit is measured against
            // the one just before it.
            LastAttackTicks = TimeManager.GetCorrectLocalTime();
            if (attackedContinuous)
            {
                AttackNum++;
                if (AttackNum > 5)
                {
                    AttackNum = 1;
                }

                return AttackNum;
            }
            else
            {
                AttackNum = 1;
                return AttackNum;
            }
        }

        public override void AddHeadText(string text, DmgInfoType textType = DmgInfoType.Normal)
        {
            // Unity's bool test also fails for destroyed objects, so text is only added while both
            // root references are alive. It is queued at the root transform's position.
            if (mRootObject && mRootTrans)
            {
                var point = mRootTrans.position;
                point.y += Global.GetYOffset(mRootObject) * 0.5f;
                DamageInfoManager.Instance.AddDmgInfo(mRootTrans.position, textType, text);
            }
        }
        #region 3d对象操作

        public override void Add(GDecoration deco)
        {
            // Decorations are keyed by name. A duplicate name raises an assertion and is refused,
            // except "UpLevel", which overwrites the stored entry without destroying the earlier
            // decoration.
            if (ChildrenObjectsDict.ContainsKey(deco.Name) && deco.Name != "UpLevel")
            {
                GameEngine.Logic.Global.AssertException(false, Global.GetLang("GSprite.Add 函数执行重复的对象添加!"));
                return;
            }
            ChildrenObjectsDict[deco.Name] = deco;
            // Parents the decoration under the role root so it follows the sprite, and tags it
            // with this sprite as owner.
            deco.Parent = mRootTrans;
            deco.Tag = this;
        }

        public override void Remove(GDecoration deco)
        {
            // The entry is found by name only. An unknown name leaves the passed decoration
            // undestroyed, and a known name destroys the argument rather than the stored value.
            if (!ChildrenObjectsDict.ContainsKey(deco.Name))
                return;
            ChildrenObjectsDict.Remove(deco.Name);
            deco.Destroy();
            deco = null;
        }

        public override void Remove(string fuzzyName)
        {
            // A null or empty pattern removes nothing; an empty pattern would otherwise match
            // every key.
            if (string.IsNullOrEmpty(fuzzyName))
                return;
            string key = null;
            DictionaryView<string, GDecoration>.Enumerator it = ChildrenObjectsDict.GetEnumerator();
            while (it.MoveNext())
            {
                GDecoration deco = it.Current.Value;
                // A match on the name of the first child of a decoration's 3D object records its
                // key but keeps scanning, so a later match can replace it.
                if (deco.The3DGameObject && deco.The3DGameObject.transform.childCount > 0)
                {
                    if (deco.The3DGameObject.transform.GetChild(0).name.Contains(fuzzyName))
                    {
                        key = it.Current.Key;
                    }
                }

                // A match on the dictionary key stops the scan at once. At most one entry is
                // removed per call. Example: searching "buff" with a first-child match under key
                // "A", followed by key "B_buff", removes "B_buff".
                if (it.Current.Key.Contains(fuzzyName))
                {
                    key = it.Current.Key;
                    break;
                }
            }
            if (key != null && ChildrenObjectsDict.ContainsKey(key))
            {
                ChildrenObjectsDict[key].Destroy();
                ChildrenObjectsDict.Remove(key);
            }
        }

        public override IObject FindName(string name)
        {
            if (ChildrenObjectsDict.ContainsKey(name))
            {
                return ChildrenObjectsDict[name];
            }
            return null;
        }

        public override UnityEngine.Transform FindChild(string name)
        {
            // Returns null while the root transform is missing or destroyed. Otherwise Unity's
            // Transform.Find looks up a child by name or slash-separated path.
            if (!mRootTrans)
            {
                return null;
            }
            return mRootTrans.Find(name);
        }

        public override void AddChild(string id, UnityEngine.GameObject obj)
        {
            UnityEngine.GameObject go = null;
            // Each id holds at most one object, so an earlier object under the same id is handled
            // first.
            if (mChildGameObjects.TryGetValue(id, out go))
            {
                // Only an earlier object that is still alive, active and different from the new
                // one is released. Inactive objects, and the same object added again, are simply
                // dropped from the map.
                if (go && go.activeSelf && go != obj)
                {
                    var fx = go.GetComponent<FxPlayController>();
                    if (fx)
                    {
                        // Clears the effect's end callback before release, so the replaced effect
                        // does not call back into code that expects the old object.
                        fx.onEnd = null;
                    }
                    var mgd = go.GetComponent<ManagedObject>();
                    if (mgd)
                    {
                        // Managed objects go back through ManagedObject. Any other object is
                        // detached and deactivated rather than destroyed.
                        mgd.ManualRelease();
                    }
                    else
                    {
                        go.transform.SetParent(null);
                        go.SetActive(false);
                    }
                }
                mChildGameObjects.Remove(id);
            }
            // Safe to Add here because any earlier entry for this id was removed above, and
            // Dictionary.Add throws on a duplicate key.
            mChildGameObjects.Add(id, obj);
        }

        public override void RemoveChild(string id)
        {
            UnityEngine.GameObject go;
            if (mChildGameObjects != null && mChildGameObjects.TryGetValue(id, out go))
            {
                // An unknown id does nothing. A known one is released through
                // ManagedObject.RemoveObject and dropped from the map.
                ManagedObject.RemoveObject(go);
                mChildGameObjects.Remove(id);
            }
        }
        #endregion


        public override bool HasWeapons()
        {
            return mHasWeapon;
        }

        public override void SetRoleInfoChengHaoVisble(bool visible)
        {
        }

        public override void SetRoleHeadVisble(bool show)
        {
        }

        public void SetOtherRoleName()
        {
            var scene = Global.GetMapSceneUIClass(-1);

            bool inCopyTeam = TeamUIManager.IsPlayerInCopyTeam(mRoleData.RoleID);
            // In LostTower, roles outside the local player's copy team show a localized
            // placeholder name and an empty gang name, so the real role name and gang are not
            // displayed. Teammates, and every role in other scenes, get the display and gang names
            // from the role data.
            if (scene == SceneUIClasses.LostTower && !inCopyTeam)
            {
                ShowName = Localization.Get("STR_SHENMIYONGSHI1785");
                GangName = string.Empty;
                return;
            }

            ShowName = RoleDataHelper.GetRoleDisplayName(mRoleData);
            GangName = RoleDataHelper.GetBangHuiName(mRoleData);
        }

        public void UpdateLifeBarStyle(bool forceUpdate)
        {
            // Does nothing unless forceUpdate is true.
            if (forceUpdate)
            {
                BloodColor = GetLifeBarStyle();
                // Flags the info display for refresh so the new BloodColor is drawn.
                RoleInfoBasicUpdated = true;
                // 生命条颜色改变，同步更新归属于该角色的怪物生命条颜色
                var monsterDicts = Global.Data.SystemMonsters.GetEnumerator();
                while (monsterDicts.MoveNext())
                {
                    var monsterData = monsterDicts.Current.Value;
                    // Matches every system monster whose MasterRoleID is this RoleID. A monster
                    // whose sprite is not found, or is not a MonsterSprite, is skipped.
                    if (monsterData.MasterRoleID != RoleID)
                    {
                        continue;
                    }
                    var monster = ObjectsManager.FindSprite(monsterData.RoleID) as MonsterSprite;
                    if (monster != null)
                    {
                        monster.UpdateLifeBarStyle(true);
                    }
                }
            }
        }

        private BloodColorStyle GetLifeBarStyle()
        {
            // 其他队员的的默认为和平
            BloodColorStyle style = BloodColorStyle.Peace;

            SceneUIClasses scene = Global.GetMapSceneUIClass(-1);
            // An enemy guild check comes before any scene rule. It needs an enemy guild,
            // CanDeclareWar and CanShowBaoHuiEmemyFlag to be true together, and it returns Enemy
            // at once.
            bool needShowEnemyIcon = Global.Data.IsBangHuiEnemy(mRoleData.Faction, mRoleData.ZoneID);
            if (needShowEnemyIcon && FightTeamListUILogic.CanDeclareWar)
            {
                bool enemyFlag = Global.Data.CanShowBaoHuiEmemyFlag();
                if (enemyFlag)
                {
                    style = BloodColorStyle.Enemy;
                    return style;
                }
            }

            // Scene classes not listed here keep the default Peace.
            switch (scene)
            {
                case SceneUIClasses.WangZheXiaGu:
                case SceneUIClasses.DragonBattle:
                case SceneUIClasses.TieXueLuJing:
                case SceneUIClasses.HuanYingSiYuan:
                    {
                        // Compares the leader's Character with this role's TargetCharacter. That
                        // Character was copied from the role data at construction, so later
                        // changes to level, camps or PK mode in mRoleData are not seen here.
                        if (Global.Data.GameScene.Leader.TargetCharacter.TargetIsFriend(TargetCharacter))
                        {
                            style = BloodColorStyle.Teamate;
                        }
                        else
                        {
                            style = BloodColorStyle.Enemy;
                        }
                        break;
                    }
                case SceneUIClasses.JingJiChang:
                case SceneUIClasses.KuaFuJingJiChang:
                case SceneUIClasses.Challenge_KF:
                case SceneUIClasses.PKKing:
                case SceneUIClasses.Challenge:
                    {
                        style = BloodColorStyle.Enemy;
                        break;
                    }
                case SceneUIClasses.Demon:
                case SceneUIClasses.BloodCastle:
                case SceneUIClasses.KaLiMaTemple:
                case SceneUIClasses.KFMiJiShouHuFuBen:
                    {
                        if (TeamUIManager.IsPlayerInCopyTeam(RoleID))
                        {
                            style = BloodColorStyle.Teamate;
                        }
                        else
                        {
                            style = BloodColorStyle.Peace;
                        }
                        break;
                    }
                case SceneUIClasses.Normal:
                case SceneUIClasses.BossFamily:
                case SceneUIClasses.CoupleCultivateFlower:
                    {
                        // Switches on the local player's PK mode (Global.Data.roleData), not on
                        // this role's own PKMode.
                        switch ((GPKModes)Global.Data.roleData.PKMode)
                        {
                            //温和模式:默认不攻击任何玩家
                            case GPKModes.Normal:
                                if (TeamUIManager.IsPlayerInCopyTeam(RoleID))
                                {
                                    style = BloodColorStyle.Teamate;
                                }
                                else
                                {
                                    style = BloodColorStyle.Peace;
                                }
                                break;
                            //全体攻击:带刺激玩法，谁都攻击
                            case GPKModes.Whole:
                                style = BloodColorStyle.Enemy;
                                break;
                            //善恶模式 红名X 紫名O  怒气减半
                            case GPKModes.Kind:
                                //优先判断是不是红名(怒气减半)
                                bool IsRedName = Global.GetNameColorIndexByPKPoints(mRoleData.PKPoint) >= 2;
                                //优先判断是不是紫名(可PK可不PK)
                                if (IsRedName)
                                {
                                    style = BloodColorStyle.Enemy;
                                }
                                else if (Global.IsPurpleName(mRoleData))
                                {
                                    style = BloodColorStyle.Enemy;
                                }
                                else
                                {
                                    if (TeamUIManager.IsPlayerInCopyTeam(RoleID))
                                    {
                                        style = BloodColorStyle.Teamate;
                                    }
                                    else
                                    {
                                        style = BloodColorStyle.Peace;
                                    }
                                }
                                break;
                            //组队模式
                            case GPKModes.Team:
                                if (TeamUIManager.IsPlayerInCopyTeam(RoleID))
                                {
                                    style = BloodColorStyle.Teamate;
                                }
                                else
                                {
                                    style = BloodColorStyle.Enemy;
                                }
                                break;
                            //阵营模式
                            case GPKModes.Faction:
                                // 自己不攻击自己
                                if (Global.Data.roleData.Faction != 0 && Global.Data.roleData.Faction == mRoleData.Faction)
                                {
                                    style = BloodColorStyle.Peace;
                                }
                                else
                                {
                                    style = BloodColorStyle.Enemy;
                                }
                                break;
                            //杀戮模式
                            case GPKModes.Enemy:
                                // The order sets priority: red name, purple name, then
                                // PKModeManager's enemy list all win over the team check, so a
                                // red-named teammate still shows Enemy.
                                bool IsRedNameEx = Global.GetNameColorIndexByPKPoints(mRoleData.PKPoint) >= 2;
                                if (IsRedNameEx)
                                {
                                    style = BloodColorStyle.Enemy;
                                }
                                else if (Global.IsPurpleName(mRoleData))
                                {
                                    style = BloodColorStyle.Enemy;
                                }
                                else if (PKModeManager.IsEnemy(RoleID))
                                {
                                    style = BloodColorStyle.Enemy;
                                }
                                else if (TeamUIManager.IsPlayerInCopyTeam(RoleID))
                                {
                                    style = BloodColorStyle.Teamate;
                                }
                                else
                                {
                                    style = BloodColorStyle.Peace;
                                }
                                break;
                        }

                        break;
                    }
                case SceneUIClasses.ZhanMengZhanChang:
                case SceneUIClasses.LuoLanChengZhan:
                    {
                        // Same faction rule as Faction mode: only a matching non-zero faction
                        // shows Peace.
                        if (Global.Data.roleData.Faction != 0 && Global.Data.roleData.Faction == mRoleData.Faction)
                        {
                            style = BloodColorStyle.Peace;
                        }
                        else
                        {
                            style = BloodColorStyle.Enemy;
                        }
                        break;
                    }
                case SceneUIClasses.LostTower:
                case SceneUIClasses.YongZheShiLian:
                    {
                        // Here anyone outside the copy team is shown as an enemy rather than at
                        // peace.
                        if (TeamUIManager.IsPlayerInCopyTeam(RoleID))
                        {
                            style = BloodColorStyle.Teamate;
                        }
                        else
                        {
                            style = BloodColorStyle.Enemy;
                        }
                        break;
                    }
                case SceneUIClasses.LostCity:
                case SceneUIClasses.LostCity1:
                case SceneUIClasses.LostCity2:
                case SceneUIClasses.LostCity3:
                case SceneUIClasses.LostCity4:
                    {
                        GPKModes pkMode = (GPKModes)Global.Data.roleData.PKMode;
                        // In every LostCity variant, Normal mode shows everyone at Peace, and any
                        // other mode falls back to the faction rule.
                        switch (pkMode)
                        {
                            case GPKModes.Normal:
                                style = BloodColorStyle.Peace;
                                break;
                            default:
                                {
                                    if (Global.Data.roleData.Faction != 0 && Global.Data.roleData.Faction == mRoleData.Faction)
                                    {
                                        style = BloodColorStyle.Peace;
                                    }
                                    else
                                    {
                                        style = BloodColorStyle.Enemy;
                                    }
                                    break;
                                }
                        }

                        break;
                    }
            }

            return style;
        }

        private void ChangeCoordinateProperty()
        {
            if (null != mRootTrans)
            {
                // Coordinates are scaled by 0.01 into scene units and the current height is kept.
                // Example: (1250, 830) becomes x 12.5 and z 8.3.
                Vector3 position = new Vector3(mCoordinate.X * 0.01f, mRootTrans.localPosition.y, mCoordinate.Y * 0.01f);
                mRootTrans.localPosition = position;

                float threshold = 0.2f;

                {
                    Vector3 pos = mRootTrans.localPosition;
                    // Ground height is sampled again only after a move of 0.2 or more on x or z
                    // since the last successful sample. This early return also skips the
                    // CoordinateChanged event below. Because the last sample starts at (0, 0), a
                    // role placed within 0.2 of the origin is not sampled until it moves away.
                    if (  Mathf.Abs(pos.x - mLastCheckHeightPosX) < threshold &&
                        Mathf.Abs(pos.z - mLastCheckHeightPosY) < threshold)
                    {
                        return;
                    }
                    else
                    {
                        //位置要修改到建筑上层。调用Raycast来修改位置。
                        {
                            // Samples at the root's world position. A zero vector is taken as no
                            // ground found: the height stays as it was and the last-check position
                            // is not updated, so the next call tries again.
                            Vector3 groundPosition = Global.GetGroundPos(mRootTrans.position.x, mRootTrans.position.z);
                            if (groundPosition != Vector3.zero)
                            {
                                mRootTrans.localPosition = new Vector3(mRootTrans.localPosition.x, groundPosition.y, mRootTrans.localPosition.z);

                                mLastCheckHeightPosY = mRootTrans.localPosition.z;
                                mLastCheckHeightPosX = mRootTrans.localPosition.x;
                            }
                        }
                    }

                }
            }

            // Also raised when the root transform does not exist yet, so listeners can hear of a
            // coordinate that has not been placed.
            if (CoordinateChanged != null)
            {
                CoordinateChanged(this);
            }
        }


        /// <summary>
        /// A linear search of the current copy team's members. It returns false when there is no
        /// copy team data.
        /// </summary>
        private bool InSameTeam(int roleId)
        {
            bool ret = false;
            if (Global.Data.CurrentCopyTeamData != null)
            {
                CopyTeamMemberData targetData = Global.Data.CurrentCopyTeamData.TeamRoles.Find(
                                                      (a) => { return roleId == a.RoleID; });

                ret = targetData != null;
            }

            return ret;
        }

        /// <summary>
        /// Local x and z of the last successful ground sample; the field named Y holds the z
        /// coordinate.
        /// </summary>
        float mLastCheckHeightPosX = 0;
        float mLastCheckHeightPosY = 0;

        /// <summary>
        /// Compared with Time.time in ProcessDead. While it is 0, a dead sprite passes the time
        /// check at once.
        /// </summary>
        private float mDyingEndTime = 0;

        private bool ProcessDead()
        {
            if (IsDeath)
            {
                // Nothing here clears IsDeath, so after the time passes SpriteDead is raised on
                // every call, which means once per rendered frame. Handlers must allow for
                // repeats.
                if (Time.time >= mDyingEndTime)
                {
                    if (null != SpriteDead)
                    {
                        SpriteDead(this, EventArgs.Empty);
                    }
                }

                return true;
            }

            return false;
        }

        #region IOtherRole 的成员

        public override GSpriteTypes SpriteType
        {
            get { return GSpriteTypes.Other; }
        }

        public override int RoleID
        {
            get { return mRoleData.RoleID; }
        }

        public override double VLife
        {
            get { return mRoleData.NewLifeV; }
        }

        public override double VLifeMax
        {
            get { return mRoleData.NewMaxLifeV; }
        }

        public override double VShield
        {
            get
            {
                return mRoleData.HolyShieldHP;
            }
        }

        public override double VShieldMax
        {
            get
            {
                int HolyShieldHPMax = mRoleData.HolyShieldHPMax;
                // A stored maximum of 0 or less with a shield ID above 0 falls back to the
                // HolyShieldData table. Without a shield ID, the stored value, possibly 0, is
                // returned.
                if (HolyShieldHPMax <= 0 && mRoleData.HolyShieldID > 0)
                    HolyShieldHPMax = HolyShieldData.GetHolyShieldHPMax(mRoleData.HolyShieldID);

                return HolyShieldHPMax;
            }
        }

        public override int Occupation
        {
            get { return mRoleData.Occupation; }
        }

        public override int RoleSex
        {
            get { return mRoleData.RoleSex; }
        }

        public override int BattleWhichSide
        {
            get { return mRoleData.BattleWhichSide; }
        }

        public override int FactionID
        {
            get { return mRoleData.Faction; }
        }

        public override GPKModes PKMode
        {
            // This role's own mode, cast from the int stored in the role data.
            get { return (GPKModes)mRoleData.PKMode; }
        }

        private Character _targetCharacter;
        public override Character TargetCharacter
        {
            get { return _targetCharacter; }
        }

        /// <summary>
        /// Copies the role's ID, level, camps and PK mode once. Later changes to mRoleData do not
        /// reach this Character unless it is built again.
        /// </summary>
        private void CreateChatacter()
        {
            _targetCharacter = new Character();
            _targetCharacter.RoleID = mRoleData.RoleID;
            _targetCharacter.Level = mRoleData.Level;
            _targetCharacter.TempCamp = mRoleData.TempCamp;
            _targetCharacter.Camp = mRoleData.Camp;
            _targetCharacter.PKModeID = (PKModeID)mRoleData.PKMode;
        }
        #endregion

        public override LeaderMove MoveScript
        {
            get
            {
                // Null until LoadRoleRoot has created the RoleRoot, so callers before Start get no
                // move script.
                if (mRoleRoot == null)
                    return null;

                return mRoleRoot.MoveScript;
            }
        }

        /// <summary>
        /// data must not be null, because CreateChatacter reads mRoleData.RoleID straight away.
        /// </summary>
        public OtherRoleSprite(RoleData data, bool isFakeRole = false)
        {
            this.mRoleData = data;
            this.IsFakeRole = isFakeRole;

            CreateChatacter();
        }

        public override void PlaySpriteSound(String playingMusicFile)
        {
            // Empty names are ignored. Sounds play at a fixed volume of 0.2.
            if (!String.IsNullOrEmpty(playingMusicFile))
            {
                RalroTiaManager.Instance.PlaySound(playingMusicFile, 0.2f);
            }
        }

        public override void ShowObject()
        {
            // Guarded by mVisible, which Start clears, so repeated calls do not load the body
            // twice.
            if (mVisible)
            {
                return;
            }

            mVisible = true;

            LoadRoleBody();
            SetFakeShadowEnable(true);

            var mapSceneClass = Global.GetMapSceneUIClass(-1);
            // The life bar is shown here only in these combat scene classes. In other scenes it
            // depends on the withLifeBar choice made in LoadRoleRoot.
            if (mapSceneClass == SceneUIClasses.WangZheXiaGu
                || mapSceneClass == SceneUIClasses.DragonBattle
                || mapSceneClass == SceneUIClasses.TieXueLuJing
                || mapSceneClass == SceneUIClasses.JingJiChang
                || mapSceneClass == SceneUIClasses.KuaFuJingJiChang
                || mapSceneClass == SceneUIClasses.Challenge_KF
                || mapSceneClass == SceneUIClasses.HuanYingSiYuan
                || mapSceneClass == SceneUIClasses.Challenge)
            {
                ShowLifeBar();
            }
        }

        public void ChangePet()
        {
            // The pet is created on first use and then reused, and each call shows it with the
            // current PetDbID.
            if (Pet == null)
            {
                Pet = new PetSprite(mRoleData.PetDbID, RoleID);
            }
            Pet.ShowPet((mRoleData.PetDbID));
        }

        public override void HideObject()
        {
            if (!mVisible)
            {
                return;
            }

            // Only the body is unloaded and the pet hidden. The root, shadow and info entry stay,
            // so ShowObject can bring the sprite back.
            mVisible = false;

            UnloadRoleBody();
            if (Pet != null)
            {
                Pet.HidePet();
            }
        }


        public override void ShowLifeBar()
        {
            // Passes true so RoleInfoManager shows the life bar for this sprite.
            RoleInfoManager.Instance.UpdateRoleLife(this, true);
        }

        public override void HideLifeBar()
        {
            // 人物模型删除的时候 人物信息会被删除
        }

        public override void ShowHolyShieldBar()
        {
            RoleInfoManager.Instance.UpdateRoleHolyShield(this, true);
        }

        public override void HideHolyShieldBar()
        {
            // 人物模型删除的时候 人物信息会被删除
        }

        protected override void LoadRoleRoot()
        {
            // GetRoleRoot must return a RoleRoot, because its rootObj and collider are used right
            // away.
            mRoleRoot = GetRoleRoot();
            mRootTrans = mRoleRoot.rootObj.transform;
            mRootObject = mRoleRoot.rootObj;
            // A box 2.4 high centred 1.2 above the root runs from 0 to 2.4, so its bottom sits at
            // the root's origin.
            mRoleRoot.collider.center = new Vector3(0, 1.2f, 0);
            mRoleRoot.collider.size = new Vector3(0.5f, 2.4f, 0.5f);
            mRoleRoot.typeManager.OwnerObject = this;

            var shadowBundleID = MuAssetManager.GetBundleID("Decoration", "yingzi");
            var loaderData = new ChildResLoaderData();
            loaderData.assetName = "yingzi";
            // The shadow is loaded as a child of the root, raised 0.05 above its origin, and
            // OnFakeShadowLoadComplete receives it when loading finishes.
            loaderData.localPosition = new Vector3(0, 0.05f, 0);
            loaderData.parent = mRootObject;
            loaderData.bundleID = shadowBundleID;
            loaderData.scale = 1;
            loaderData.layer = -1;
            mShadowLoader = new ChildResLoader(loaderData, OnFakeShadowLoadComplete);

            if (mRoleData != null)
            {
                SetOtherRoleName();
                ZhenYingName = Global.FormatZhenYingName(mRoleData);
                // A role in an enemy guild gets a fixed name colour, but only when the enemy flag
                // may be shown.
                bool needShowEnemyIcon = Global.Data.CanShowBaoHuiEmemyFlag()
                    && Global.Data.IsBangHuiEnemy(mRoleData.Faction, mRoleData.ZoneID);
                if (needShowEnemyIcon)
                {
                    NameColor = NGUIText.ParseColor("f94f4f");
                }
                LuoLanCampFlag = mRoleData.LuoLanCampFlag;
                HasCityLordIcon = RoleDataHelper.IsCityLord(mRoleData);
                TeamIcon = RoleDataHelper.GetTeamFlag(mRoleData);
                TitleID1 = mRoleData.TitleID1;
                TitleID2 = mRoleData.TitleID2;
                GodHead = mRoleData.GodHeadLevel;
                RoleBossBelongState = mRoleData.FirstAttackerType;
            }

            RoleInfoUpdated = true;

            // Runs after the fields above are set, so the first bar colour uses the full role
            // data.
            UpdateLifeBarStyle(true);

            if (!IsFakeRole)
            {
                // Any earlier entry for this sprite is removed before ShowRoleInfo creates a new
                // one.
                RoleInfoManager.Instance.DeleteSprite(this);

                // The life bar shows in TieXueLuJing and DragonBattle, or for a member of the
                // local player's team. The TeamID > 0 check keeps two roles without a team from
                // counting as teammates.
                bool withLifeBar = Global.GetMapSceneUIClass(-1) == SceneUIClasses.TieXueLuJing ||
                                       Global.GetMapSceneUIClass(-1) == SceneUIClasses.DragonBattle ||
                                       (CurRoleData.TeamID == Global.Data.roleData.TeamID && Global.Data.roleData.TeamID > 0);


                RoleInfoManager.Instance.ShowRoleInfo(this, withLifeBar);
            }
        }

        protected override void OnRoleLoadCompleted(RoleLoaderData data, UnityEngine.GameObject go)
        {
            // The base load handling runs first so the body exists before the action and effects
            // below are applied.
            base.OnRoleLoadCompleted(data, go);

            if (null != mRoleData && mRoleData.ChuanGongData != null) // 显示传功信息
            {
                Action = GActions.ChuanGong;
            }

            // Re-enables a collider that the Death setter may have turned off, since each loaded
            // body becomes hittable again.
            mRoleRoot.collider.enabled = true;

            if (null != mRoleData)
            {
                // Buff effects are applied each time a body finishes loading, including after a
                // HideObject and ShowObject cycle.
                NewBuffManager.ProcessEffects(RoleID, mRoleData.BuffEffects, 0);
            }
        }
    }
}
