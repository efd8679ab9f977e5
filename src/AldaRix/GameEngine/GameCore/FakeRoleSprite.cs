/*
 * Builds and drives the scene model of a fake role, a player-like figure whose look comes from
 * FakeRoleData and the global FakeRoles table. Start loads the body once and registers with
 * RenderManager; Load3DRes then loads either an NPC statue model or a role skeleton whose full
 * equipped body arrives later through RoleResLoader. Each load callback takes over the finished
 * GameObject, adds collider, kinematic Rigidbody, shadow and name display, then reparents earlier
 * decorations through SetParentAgain. The role callback also chains async loads of wings, MoHun,
 * guardian pet and weapons, each attached to a hang point on arrival. Destroy stops the kept
 * loaders and tears the model down.
 */
#region 使用空间
using System;
using System.Collections.Generic;
using UnityEngine;
using Server.Tools;
using Server.Data;
using GameServer.Logic;
using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Render;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Interface;
using AldaRix.GameFramework.Logic;

#endregion

namespace AldaRix.GameEngine.GameCore
{
    /// <summary>
    /// 虚拟角色精灵类
    /// </summary>
    public class FakeRoleSprite : GSprite
    {
        #region 私有变量

        private string _name;
        /// <summary>
        /// Set true once a loaded body, NPC or role, has been set up; the NPC path also sets
        /// LoadReal3DWeaponOk because that model gets no separate weapon load.
        /// </summary>
        private bool LoadReal3DResOK;
        private string _VSName;
        /// <summary>
        /// Cached Animation of the body; the Animation getter fetches it again whenever Unity
        /// reports it missing or destroyed.
        /// </summary>
        private Animation mAnimation;
        private ShouHuChongController mPetController;
        private WeaponStates mWeaponState;
        private PetSprite _Pet;
        /// <summary>
        /// Logical direction, kept within the Direction8 range by the Direction setter; a change of
        /// it recomputes _Rotation.
        /// </summary>
        private int _Direction;
        /// <summary>
        /// Data given at construction; RoleID, Occupation, RoleSex and FactionID are read straight
        /// from it.
        /// </summary>
        private FakeRoleData mData;
        private Character _targetCharacter;
        /// <summary>
        /// Current body: first the skeleton placeholder or NPC model, then the loaded role model;
        /// set to null by Destroy.
        /// </summary>
        private GameObject _the3DGameObject;
        private Transform _Trans;
        private Rigidbody _RB;
        /// <summary>
        /// When true, the Coordinate setter ignores the assigned value and stores FixedPosition
        /// instead.
        /// </summary>
        private bool IsFixedPosition;
        /// <summary>
        /// When true, the Direction and Rotation setters ignore incoming values and use
        /// FixedDirection and FixedRotation.
        /// </summary>
        private bool IsFixedDirection;
        private Point FixedPosition;
        private int FixedDirection;
        private Quaternion FixedRotation;
        /// <summary>
        /// Guards Start so the body is loaded and the sprite registered with RenderManager at most
        /// once.
        /// </summary>
        private bool _Started;
        private RoleInfoDisplay mRoleInfoDisplay;
        private bool LoadReal3DWeaponOk;
        /// <summary>
        /// Kept so Destroy can stop a role load still in flight; moHunLoader is kept for the MoHun
        /// load in the same way.
        /// </summary>
        private RoleResLoader currentLoader;
        private MoHunResLoader moHunLoader;
        private Point mCoordinate = default(Point);
        private Quaternion _Rotation = Quaternion.identity;
        /// <summary>
        /// Requested visibility; OnRoleLoadCompleted reads it to re-hide the loaded body when the
        /// placeholder had been hidden.
        /// </summary>
        private bool _Visiblity = true;
        /// <summary>
        /// Decorations keyed by name, each parented to _Trans; SetParentAgain moves them onto a
        /// newly loaded body.
        /// </summary>
        private DictionaryView<string, GDecoration> ChildrenObjectsDict = new DictionaryView<string, GDecoration>();
        /// <summary>
        /// Plain child GameObjects such as the shadow, keyed by id; AddChild replaces an earlier
        /// entry with the same id.
        /// </summary>
        private Dictionary<string, GameObject> mChildGameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// Layer name applied to the body and to every attached part loaded by this class.
        /// </summary>
        private string _DefaultLayerName = "Sprites";

        #endregion 私有变量

        #region 构造函数

        /// <summary>
        /// 生成构造函数
        /// </summary>
        /// <param name="data">数据</param>
        public FakeRoleSprite(FakeRoleData data)
        {
            mData = data;
        }
        #endregion 构造函数

        #region 属性声明

        /// <summary>
        /// 角色名称
        /// </summary>
        public override string Name
        {
            get { return _name; }

            set { _name = value; }
        }

        /// <summary>
        /// 当前角色身体对象是否可见
        /// </summary>
        public override bool Visible
        {
            get
            {
                if (null == _the3DGameObject)
                {
                    return false;
                }

                // Reports the body's own active flag rather than _Visiblity, so it stays false
                // until a body exists.
                return _the3DGameObject.activeSelf;
            }
        }

        /// <summary>
        /// 角色游戏对象
        /// </summary>
        public override string VSName
        {
            get { return _VSName; }

            set { _VSName = value; }
        }

        /// <summary>
        /// 获取动画播放组件
        /// </summary>
        public override Animation Animation
        {
            get
            {
                // Unity's object test is false for a destroyed component too, so after the body is
                // swapped the component is fetched again from the current body.
                if (!mAnimation && _the3DGameObject)
                {
                    mAnimation = (Animation)_the3DGameObject.GetComponent<Animation>();
                }

                return mAnimation;
            }
        }

        /// <summary>
        /// 取得或设置该角色拥有的宠物
        /// </summary>
        public override ShouHuChongController shouHuChongController
        {
            get
            {
                return mPetController;
            }
            set
            {
                mPetController = value;
            }
        }

        /// <summary>
        /// 是否在水中
        /// </summary>
        public override bool InWater
        {
            get
            {
                // Looks up the map setting by the local player's map code, not by anything stored
                // on this sprite; a missing setting means not in water.
                SettingMapVO _SetMapCode = ConfigVO<SettingMapVO>.Instance.GetData(Global.Data.roleData.MapCode);

                if (_SetMapCode == null) return false;

                // SpriteType here always returns FakeRole, so the type test passes and the result
                // rests on the map's MoveType being 1 and the sprite lying outside a safe region.
                return (SpriteType == GSpriteTypes.Role || SpriteType == GSpriteTypes.Other || SpriteType == GSpriteTypes.FakeRole || SpriteType == GSpriteTypes.Statue) && (_SetMapCode.MoveType == 1) && !IsInSafeRegion;
            }
        }

        /// <summary>
        /// 是否飞行中
        /// </summary>
        public override bool IsFlying
        {
            get;
            set;
        }

        /// <summary>
        /// 是否骑乘状态
        /// </summary>
        public override bool OnHorse
        {
            get;
            protected set;
        }

        /// <summary>
        /// 武器状态
        /// </summary>
        public override WeaponStates WeaponState
        {
            get
            {
                return mWeaponState;
            }
            set
            {
                mWeaponState = value;
            }
        }

        //虚拟角色的类型
        public override Logic.FakeRoleTypes FakeRoleType 
        { 
            get; 
            set;
        }

        /// <summary>
        /// 取得或设置该角色拥有的宠物
        /// </summary>
        public override PetSprite Pet
        {
            get
            {
                return _Pet;
            }
            set
            {
                _Pet = value;
            }
        }

        /// <summary>
        /// 坐标
        /// </summary>
        public override Point Coordinate
        {
            get
            {
                return mCoordinate;
            }
            set
            {
                // A fixed position wins over the assigned value; CoordinateChanged is raised on
                // every set, even when the stored value does not change.
                if (IsFixedPosition)
                {
                    mCoordinate = FixedPosition;
                }
                else
                {
                    mCoordinate = value;
                }
                ChangeCoordinateProperty();
            }
        }


        /// <summary>
        /// 取得或设置该角色的方向
        /// </summary>
        public override int Direction
        {
            get
            {
                return _Direction;

            }

            set
            {
                // The old value is kept so the rotation is recomputed only when the logical
                // direction actually changes.
                int oldValue = _Direction;

                // Outside fixed mode the value is clamped between Up and UpLeft, so an
                // out-of-range 9 is stored as UpLeft and a value below Up is stored as Up.
                if (IsFixedDirection)
                {
                    // In fixed mode the fixed direction is reapplied and FixedRotation refreshed
                    // from it, so a later Rotation set also lands on the fixed facing.
                    _Direction = FixedDirection;
                    FixedRotation = GetQuaternionByDir(Direction);
                }
                else
                {
                    //防止出现大于7的方向越界现象
                    _Direction = Mathf.Clamp(value, (int)Direction8.Up, (int)Direction8.UpLeft);
                }

                //如果逻辑方向发生变化，需要更新旋转
                if (oldValue != _Direction)
                {
                    // Only a change of direction overwrites _Rotation, so a rotation set directly
                    // through Rotation survives a Direction set to the same value.
                    _Rotation = GetQuaternionByDir(Direction);
                }



            }

        }

        /// <summary>
        /// 取得或设置该角色的旋转角度
        /// </summary>
        public override Quaternion Rotation
        {
            get
            {
                return _Rotation;
            }
            set
            {

                // Fixed direction forces the stored FixedRotation whatever value is assigned.
                if (IsFixedDirection)
                {
                    _Rotation = FixedRotation;
                }
                else
                {
                    _Rotation = value;
                }
            }
        }

        /// <summary>
        /// Y轴朝向角度
        /// </summary>
        public override Int32 YAngle
        {
            get
            {
                return GetYAngle(Rotation);
            }

            set
            {
                // Negative angles are ignored and leave the rotation untouched.
                if (value >= 0)
                {
                    Rotation = GetRotaionByAngle(value);
                }
            }
        }

        /// <summary>
        /// 返回当前角色类型：虚拟角色
        /// </summary>
        public override GSpriteTypes SpriteType
        {
            get { return GSpriteTypes.FakeRole; }
        }

        /// <summary>
        /// 取得当前精灵的角色ID
        /// </summary>
        public override Int32 RoleID
        {
            // ComposeGameObject and OnRoleLoadCompleted use this ID to find the matching entry in
            // Global.Data.FakeRoles.
            get { return (Int32)mData.FakeRoleID; }
        }

        /// <summary>
        /// 取得当前精灵的职业
        /// </summary>
        public override int Occupation
        {
            get { return (int)mData.MyRoleDataMini.Occupation; }
        }

        /// <summary>
        /// 取得当前精灵的性别
        /// </summary>
        public override int RoleSex
        {
            get { return (int)mData.MyRoleDataMini.RoleSex; }
        }

        /// <summary>
        /// 取得当前精灵的帮派ID
        /// </summary>
        public override int FactionID
        {
            get { return (Int32)mData.MyRoleDataMini.Faction; }
        }

        /// <summary>
        /// 取得该角色所对应的角色类
        /// </summary>
        public override Character TargetCharacter
        {
            get { return _targetCharacter; }
        }
        #endregion 属性声明

        #region 方法声明

        /// <summary>
        /// 设置头像显示状态
        /// </summary>
        /// <param name="show"></param>
        public override void SetRoleHeadVisble(bool show)
        {

        }

        /// <summary>
        /// 身体部分的游戏对象
        /// </summary>
        public override GameObject The3DGameObject
        {
            get { return _the3DGameObject;}

        }

        /// <summary>
        /// 角色显示
        /// </summary>
        public override void Start()
        {
            // Repeated calls return here, so loading and registration happen only once.
            if (_Started)
            {
                return;
            }
            _Started = true;

            // Load3DRes only starts async loads, so the body can still be the placeholder or null
            // when the sprite is registered.
            Load3DRes();

            RenderManager.AddObject(this);
        }

        /// <summary>
        /// 显示角色对象
        /// </summary>
        public override void ShowObject()
        {
            // Nothing happens without a body or when it is already active; _Visiblity is then left
            // unchanged.
            if (null == _the3DGameObject || _the3DGameObject.activeSelf)
            {
                return;
            }

            _the3DGameObject.SetActive(true);

            _Visiblity = true;

            //如果角色自身有宠物，显示出来
            if (this.shouHuChongController != null && this.shouHuChongController.gameObject != null)
            {
                this.shouHuChongController.gameObject.SetActive(true);
            }

            if (null != The3DGameObject)
            {
                // Re-enables cached parts under the body; HideObject has no matching call, while
                // Destroy releases them through ManualReleaseAllCache.
                ManualEnableAllCache(The3DGameObject);
            }
        }

        /// <summary>
        /// 隐藏对象
        /// </summary>
        public override void HideObject()
        {
            // Returns early without a body or when it is already inactive, so _Visiblity only
            // records a hide that actually happens.
            if (null == _the3DGameObject || !_the3DGameObject.activeSelf)
            {
                return;
            }

            _the3DGameObject.SetActive(false);
            _Visiblity = false;

            //如果角色自身有宠物，隐藏掉
            if (this.shouHuChongController != null && this.shouHuChongController.gameObject != null)
            {
                this.shouHuChongController.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 释放该精灵对象
        /// </summary>
        public override void Destroy()
        {
            // Stops the kept MoHun and role loaders, then unregisters from RenderManager, drops
            // the pet and releases cached parts before the body itself is destroyed.
            if (moHunLoader != null)
            {
                moHunLoader.Stop();
            }

            RenderManager.RemoveObject(this);

            if (currentLoader!=null)
            {
                currentLoader.Stop();
            }

            DestroyShouHuChong();

            //强制回收所有已经缓存的对象
            if (null != The3DGameObject)
            {
                ManualReleaseAllCache(The3DGameObject);
            }
            if (null != _the3DGameObject)
            {
                UnityEngine.Object.Destroy(_the3DGameObject);
                // With body and transform cleared, Visible returns false and ShowObject and
                // HideObject return early.
                _the3DGameObject = null;
                _Trans = null;
            }
        }

        /// <summary>
        /// 每帧刷新回调函数
        /// </summary>
        public override void OnFrameRender()
        {
        }

        /// <summary>
        /// 添加装饰对象
        /// </summary>
        /// <param name="deco"></param>
        public override void Add(GDecoration deco)
        {
            // A name already present trips an assertion and is ignored, except "UpLevel", which
            // replaces the earlier entry.
            if (ChildrenObjectsDict.ContainsKey(deco.Name) && deco.Name != "UpLevel")
            {
                AldaRix.GameEngine.Logic.Global.AssertException(false, string.Format(Global.GetLang("GSprite.Add 函数执行重复的对象添加!")));
                return;
            }

            ChildrenObjectsDict[deco.Name] = deco;
            // _Trans is null until a body loads; SetParentAgain later reparents every stored
            // decoration onto the loaded body.
            deco.Parent = _Trans;
            deco.Tag = this;
        }

        /// <summary>
        /// 移除装饰对象
        /// </summary>
        /// <param name="deco"></param>
        public override void Remove(GDecoration deco)
        {
            // Only a decoration whose name is a key is removed, and the passed object, not the
            // stored one, is destroyed.
            if (!ChildrenObjectsDict.ContainsKey(deco.Name))
            {
                return;
            }

            ChildrenObjectsDict.Remove(deco.Name);

            deco.Destroy();
            deco = null;
        }

        /// <summary>
        /// Removes at most one decoration whose key, or whose model's first child name, contains
        /// fuzzyName. A key match ends the scan at once; a child-name match is only a candidate
        /// that a later match replaces. For example, with key "A" (first child "fx_ring") and key
        /// "ring_B", fuzzyName "ring" removes "ring_B" in either scan order.
        /// </summary>
        public override void Remove(string fuzzyName)
        {
            if (string.IsNullOrEmpty(fuzzyName))
            {
                return;
            }

            string needRemoveKey = null;

            DictionaryView<string, GDecoration>.Enumerator enumerator = ChildrenObjectsDict.GetEnumerator();
            while (enumerator.MoveNext())
            {
                GDecoration item = enumerator.Current.Value;
                if (item.The3DGameObject &&
                    item.The3DGameObject.transform.childCount > 0 &&
                    item.The3DGameObject.transform.GetChild(0).name.Contains(fuzzyName))
                {
                    needRemoveKey = enumerator.Current.Key;
                }

                if (enumerator.Current.Key.Contains(fuzzyName))
                {
                    needRemoveKey = enumerator.Current.Key;
                    break;
                }
            }

            if (needRemoveKey != null && ChildrenObjectsDict.ContainsKey(needRemoveKey))
            {
                ChildrenObjectsDict[needRemoveKey].Destroy();
                ChildrenObjectsDict.Remove(needRemoveKey);
            }
        }

        /// <summary>
        /// 根据名称取得子对象
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns></returns>
        public override IObject FindName(string name)
        {
            if (ChildrenObjectsDict.ContainsKey(name))
            {
                return ChildrenObjectsDict[name];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 通过名称加入子节点
        /// </summary>
        /// <param name="id"></param>
        /// <param name="obj"></param>
        public override void AddChild(string id, GameObject obj)
        {
            // An existing child with the same id is deactivated, unless it is the very object
            // passed, and dropped before the new one is stored, so Dictionary.Add never meets a
            // duplicate key.
            GameObject gameObject = null;
            if (mChildGameObjects.TryGetValue(id, out gameObject))
            {
                if (gameObject && gameObject.activeSelf && gameObject != obj)
                {
                    gameObject.SetActive(false);
                }

                mChildGameObjects.Remove(id);
            }

            mChildGameObjects.Add(id, obj);
        }

        /// <summary>
        /// 通过名称移除子节点
        /// </summary>
        /// <param name="id"></param>
        public override void RemoveChild(string id)
        {
            GameObject childObj = null;

            // Unknown ids are ignored; a found child is handed to ManagedObject.RemoveObject and
            // then forgotten.
            if (mChildGameObjects.TryGetValue(id, out childObj))
            {
                ManagedObject.RemoveObject(childObj);
                mChildGameObjects.Remove(id);
            }
        }

        /// <summary>
        /// 移除所有的孩子
        /// </summary>
        private void RemoveAllChild()
        {
            // Only children whose names contain one of the three listed fragments are detached
            // from their parent and deactivated; the dictionary keeps every entry.
            Dictionary<string, GameObject>.Enumerator enumerator = mChildGameObjects.GetEnumerator();
            while (enumerator.MoveNext())
            {
                string key = enumerator.Current.Key;
                GameObject mGameObject = mChildGameObjects[key];

                if (mGameObject != null)
                {
                    if (mGameObject.name.Contains("yingzi") ||
                        mGameObject.name.Contains("JDGQ") ||
                        mGameObject.name.Contains("SDMB_effect"))
                    {
                        mGameObject.transform.parent = null;
                        mGameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Raises CoordinateChanged with this sprite when any handler is attached.
        /// </summary>
        private void ChangeCoordinateProperty()
        {
            if (null != CoordinateChanged)
            {
                CoordinateChanged(this);
            }
        }

        /// <summary>
        /// Points every stored decoration at the given transform and tags it with this sprite; both
        /// load callbacks call it once the body is final.
        /// </summary>
        private void SetParentAgain(Transform parent)
        {
            DictionaryView<string, GDecoration>.Enumerator enumerator = ChildrenObjectsDict.GetEnumerator();
            while (enumerator.MoveNext())
            {
                GDecoration tempObject = enumerator.Current.Value;
                if (null != tempObject)
                {
                    tempObject.Parent = parent;
                    tempObject.Tag = this;
                }
            }
        }

        /// <summary>
        /// Destroys every stored decoration, skipping null entries, then empties the dictionary.
        /// </summary>
        private void ClearAllNoParentChildrenObjects()
        {
            DictionaryView<string, GDecoration>.Enumerator enumerator = ChildrenObjectsDict.GetEnumerator();
            while (enumerator.MoveNext())
            {
                GDecoration gd = enumerator.Current.Value;
                if (null != gd)
                {
                    gd.Destroy();
                }
            }
            ChildrenObjectsDict.Clear();
        }


        /// <summary>
        /// 连接上假人的阴影
        /// </summary>
        /// <param name="data"></param>
        /// <param name="g"></param>
        private void OnFakeShadowLoadComplete(ChildResLoaderData data, GameObject g)
        {
            // A failed shadow load is ignored; otherwise the shadow is stored under "yingzi",
            // replacing an earlier one.
            if (!g)
            {
                return;
            }

            AddChild("yingzi", g);
        }

        /// <summary>
        /// 人物身体读盘
        /// </summary>
        private void Load3DRes()
        {
            // Cached parts of a previous body are released before a new one is composed.
            if (null != The3DGameObject)
            {
                ManualReleaseAllCache(The3DGameObject);
            }

            // The DiaoXiang2 type loads an NPC statue model; every other type builds a role from
            // its occupation skeleton.
            if (FakeRoleType == Logic.FakeRoleTypes.DiaoXiang2)
            {
                ComposeNPC();
            }
            else
            {
                ComposeGameObject();
            }
        }

        /// <summary>
        /// 佩戴NPC的模型
        /// </summary>
        private void ComposeNPC()
        {
            MonsterNPCLoaderData loaderData = new MonsterNPCLoaderData();

            // ExtensionID 131 picks a statue by this role's sex and occupation through
            // GetMoBaiDiaoXiang; any other ID reads the NPC model name from config.
            if (ExtensionID == 131)
            {
                loaderData.resName = GetMoBaiDiaoXiang(this.RoleSex, this.Occupation);
            }
            else
            {
                loaderData.resName = NPCInfoVOLogic.GetNPC3DResNameByID(ExtensionID);
            }

            loaderData.typeID = ExtensionID;
            loaderData.spriteType = GSpriteTypes.NPC;
            loaderData.layer = LayerMask.NameToLayer(_DefaultLayerName);

            // Only the callback ties this load to the sprite; the loader object itself is not
            // stored.
            new MonsterNPCResLoader(loaderData, OnNPCLoadCompleted);
        }

        private void OnNPCLoadCompleted(MonsterNPCLoaderData data, GameObject go)
        {
            // A failed load leaves the sprite without a body.
            if (null == go)
            {
                return;
            }

            _the3DGameObject = go;
            string shadowBundleID = MuAssetManager.GetBundleID("Decoration", "yingzi");
            // The shadow loads asynchronously and is attached through OnFakeShadowLoadComplete,
            // placed 0.05 above the model's origin.
            U3DUtils.LoadChildRes("yingzi", shadowBundleID, go, new Vector3(0, 0.05f, 0), 1, -1, OnFakeShadowLoadComplete);
            
            // OwnerTypeManager links the scene object back to this sprite.
            OwnerTypeManager ownerType = _the3DGameObject.AddComponent<OwnerTypeManager>();
            ownerType.OwnerObject = this;

            _Trans = _the3DGameObject.transform;

            // A kinematic Rigidbody lets the trigger colliders report contacts without physics
            // moving the body.
            _RB = _the3DGameObject.AddComponent<Rigidbody>();
            _RB.isKinematic = true;

            // Type IDs 70000 to 70002 get a wide box collider and all others a narrow one, both
            // centred 1.2 up; an NPC config with IsCollide adds its own box as well.
            if (data.typeID == 70001 || data.typeID == 70002 || data.typeID == 70000)
            {
                U3DUtils.AddBoxCollider(_the3DGameObject, new Vector3 (0, 1.2f, 0), new Vector3 (2.85f,2.4f,7.44f), true);
            }
            else
            {
                U3DUtils.AddBoxCollider(_the3DGameObject, new Vector3(0, 1.2f, 0), new Vector3(0.75f, 2.4f, 0.75f), true);
            }

            NPCInfoVO npcVo = ConfigVO<NPCInfoVO>.Instance.GetData(ExtensionID);
            if (npcVo != null && npcVo.IsCollide)
            {
                U3DUtils.AddBoxCollider(_the3DGameObject, npcVo.CollideCenter, npcVo.CollideSize, true);
            }

            // Map coordinates are scaled by 0.01 into world units; for example (2500, 3000) is
            // passed to GetGroundPos as (25, 30).
            Vector3 groundPos = Global.GetGroundPos(mCoordinate.X * 0.01f, mCoordinate.Y * 0.01f);
            _Trans.localPosition = groundPos;

            U3DUtils.ReplaceMaterials4NPC(go, ExtensionID);

            if (FakeRoleType == Logic.FakeRoleTypes.DiaoXiang2)
            {
                RoleInfoDisplay roleInfoDisplay = go.AddComponent<RoleInfoDisplay>();
                mRoleInfoDisplay = roleInfoDisplay;

                // The guild name shows green only when this role shares the local player's
                // non-zero faction; faction 0 always gets the light blue colour.
                if (Global.Data.roleData.Faction == this.FactionID && this.FactionID != 0)
                {
                    roleInfoDisplay.GangNameColor = Color.green;
                }
                else
                {
                    roleInfoDisplay.GangNameColor = new Color(0.6f, 0.8f, 1.0f);
                }

                roleInfoDisplay.SetInitialYOffset(70);   
            }
            else
            {
                NPCInfoDisplay npcInfoDisplay = go.AddComponent<NPCInfoDisplay>();
                npcInfoDisplay.Target = go.transform;
                npcInfoDisplay.NPCNameText = this.VSName;

                // Only the model named NPC_049 gets a custom name display position.
                if (data.resName == "NPC_049")
                {
                    npcInfoDisplay.SetPostion(new Vector3(-22, 79.0f, 0));
                }
            }

            go.name = this.Name;
            
            // A scale of 1 or 0 leaves the model's own scale; any other value scales it uniformly,
            // so 1.5 gives (1.5, 1.5, 1.5).
            float UIModelRate = (float)NPCInfoVOLogic.GetNPC3DResScaleByID(ExtensionID);
            if (UIModelRate != 1.0f && UIModelRate != 0.0f)
            {
                go.transform.localScale = new Vector3(UIModelRate, UIModelRate, UIModelRate);
            }

            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));

            Quaternion actualRotaion = GetQuaternionByDir(Direction);
            _Trans.rotation = actualRotaion;

            // An NPC model gets no separate weapon load, so both flags are set here.
            LoadReal3DResOK = true;
            LoadReal3DWeaponOk = true;

            //设置子对象的父对象替换掉
            SetParentAgain(_Trans);
            U3DUtils.LoadRoleShaderAgain(go);
        }

        /// <summary>
        /// 佩戴成角色
        /// </summary>
        private void ComposeGameObject()
        {
            // The occupation skeleton serves as placeholder body until RoleResLoader finishes;
            // without a skeleton nothing is loaded.
            ManagedSkeleton skeleton = RoleSkeletonManager.LoadSkeleton(Occupation);
            if (!skeleton)
            {
                return;
            }

            _the3DGameObject = skeleton.gameObject;

            _Trans = _the3DGameObject.transform;

            _RB = _the3DGameObject.AddComponent<Rigidbody>();
            _RB.isKinematic = true;
            RoleLoaderData data = new RoleLoaderData();
            data.parent = _the3DGameObject;
            data.hideEffect = false;
            data.occupation = Occupation;
            data.roleSex = RoleSex;
            //查看是跨服还是本地的角色
            FakeRoleData fakerole = null;
            // A matching entry in Global.Data.FakeRoles supplies occupation, sex and equipment;
            // without one only occupation and sex from this sprite's data are used.
            if (Global.Data.FakeRoles.TryGetValue((int)RoleID, out fakerole))
            {
                data.occupation = (int)fakerole.MyRoleDataMini.Occupation;
                data.roleSex = (int)fakerole.MyRoleDataMini.RoleSex;
                //判断自己是否在战场地图中
                if (Global.IsBattleMap() && Global.Data.roleData.BattleWhichSide >= 1)
                {
                    // When the local player is on a battle side in a battle map, equipment is
                    // built from the fake role's side; WangZheXiaGu does the same through its own
                    // list; otherwise the role's own goods, wing and equip parts are used.
                    data.InitBattleGoodsList(fakerole.MyRoleDataMini.BattleWhichSide);
                }
                else if (Global.GetMapSceneUIClass() == SceneUIClasses.WangZheXiaGu)
                {
                    data.InitWZXGGoodsList(fakerole.MyRoleDataMini.BattleWhichSide);
                }
                else
                {
                    data.goodsDataList = fakerole.MyRoleDataMini.GoodsDataList;
                    data.wingData = fakerole.MyRoleDataMini.MyWingData;
                    data.RoleEquipDir = fakerole.MyRoleDataMini.RoleEquipPartDataDic;
                }
            }
            U3DUtils.ReplaceLayerInChildren(_the3DGameObject, LayerMask.NameToLayer(_DefaultLayerName));

            Quaternion actualRotaion = GetQuaternionByDir(Direction);
            _Trans.rotation = actualRotaion;

            // Kept so Destroy can stop it; OnRoleLoadCompleted runs when the full model is ready.
            currentLoader = new RoleResLoader(data, OnRoleLoadCompleted);
        }

        /// <summary>
        /// 身体游戏对象内容
        /// </summary>
        public override GameObject BodyObject
        {
            get { return _the3DGameObject; }
        }

        private void OnRoleLoadCompleted(RoleLoaderData data, GameObject go)
        {
            // The placeholder skeleton is destroyed and the loaded model takes its place, so every
            // component below goes onto the new body.
            UnityEngine.Object.Destroy(_the3DGameObject);
            _the3DGameObject = null;
            _the3DGameObject = go;

            U3DUtils.AddBoxCollider(_the3DGameObject, new Vector3(0, 1.2f, 0), new Vector3(0.5f, 2.4f, 0.5f), true);

            OwnerTypeManager ownerType = _the3DGameObject.AddComponent<OwnerTypeManager>();
            ownerType.OwnerObject = this;

            _Trans = _the3DGameObject.transform;

            _RB = _the3DGameObject.AddComponent<Rigidbody>();
            _RB.isKinematic = true;
            //阴影等资源加载完再挂上去
            string bundleid = MuAssetManager.GetBundleID("Decoration", "yingzi");
            U3DUtils.LoadChildRes("yingzi", bundleid, _the3DGameObject, new Vector3(0, 0.05f, 0), 1, -1, OnFakeShadowLoadComplete);

            RoleInfoDisplay roleInfoDisplay = go.AddComponent<RoleInfoDisplay>();
            mRoleInfoDisplay = roleInfoDisplay;
            if (Global.Data.roleData.Faction == this.FactionID && this.FactionID != 0)
            {
                roleInfoDisplay.GangNameColor = Color.green;
            }
            else
            {
                roleInfoDisplay.GangNameColor = new Color(0.6f, 0.8f, 1.0f);
            }

            int chengJiuLevel = 0;
            chengJiuLevel = Global.GetRoleCommonUseParamsValueForOtherRole(this.RoleID, RoleCommonUseIntParamsIndexs.ChengJiuLevel);

            roleInfoDisplay.UpdateLayout();
            go.name = Name;
            // Reset here; OnWingsLoadCompleted sets it once a wing model is attached.
            IsFlying = false;

            //先加载假人翅膀
            FakeRoleData fakeRoleData = null;
            // Wings and MoHun load only when this role has an entry in Global.Data.FakeRoles.
            if (Global.Data.FakeRoles.TryGetValue((int)RoleID, out fakeRoleData))
            {
                if (fakeRoleData.MyRoleDataMini.MyWingData != null)
                {
                    WingsLoadData wingsLoadData = new WingsLoadData();

                    if(fakeRoleData.FakeRoleType == (int)FakeRoleTypes.KingShop)
                    {
                        roleInfoDisplay.PKKingIcon = true;
                    }

                    // When the role's params hold the WingFashionID key, a City role forces value
                    // 1 and shows the city lord icon, others take the stored value; without the
                    // key it stays 0. A stored 3 loads the fashion wing from
                    // GetLuolanFashionWingID(3), while 0 uses the first wing surface in the role's
                    // surface list.
                    int wingFashionID = (int)RoleCommonUseIntParamsIndexs.WingFashionID;
                    int wingFashionValue = 0;
                    if (fakeRoleData.MyRoleDataMini.RoleOtherCommonUseIntPamams.ContainsKey(wingFashionID))
                    {
                        //是否是城主 
                        if (fakeRoleData.FakeRoleType == (int)FakeRoleTypes.City)
                        {
                            wingFashionValue = 1;
                            roleInfoDisplay.CityLordIcon = true;
                        }
                        else
                        {
                            wingFashionValue = fakeRoleData.MyRoleDataMini.RoleOtherCommonUseIntPamams[wingFashionID];
                        }
                    }

                    if (wingFashionValue > 0)
                    {
                        wingsLoadData.SetWingData(fakeRoleData.MyRoleDataMini.MyWingData, (int)fakeRoleData.MyRoleDataMini.Occupation, true);

                        if (wingsLoadData.data != null)
                        {
                            wingsLoadData.data.GoodsID = Global.GetLuolanFashionWingID(wingFashionValue);
                        }
                    }
                    else
                    {
                        wingsLoadData.SetWingData(fakeRoleData.MyRoleDataMini.MyWingData, (int)fakeRoleData.MyRoleDataMini.Occupation, false, 0,
                        Global.Data.GetFirstSurfaceData(fakeRoleData.MyRoleDataMini.surfaceList, OutFitTypeEnum.Wing, false), null);
                    }

                    // No wing load starts when SetWingData produced no data.
                    if (wingsLoadData.data != null)
                    {
                        wingsLoadData.parent = go;
                        wingsLoadData.HideGameEffect = false;

                        new WingsResLoader(wingsLoadData, OnWingsLoadCompleted);
                    }
                }

                MoHunLoaderData moHunLoaderData = new MoHunLoaderData();
                // MoHun loads only when InitLoaderData accepts the role's mohun data; the loader
                // is kept so Destroy can stop it.
                if (moHunLoaderData.InitLoaderData(fakeRoleData.MyRoleDataMini.mohunData))
                {
                    moHunLoaderData.parent = go;
                    moHunLoader = new MoHunResLoader(moHunLoaderData, OnMoHunLoadCompleted);
                }
            }

            // Any earlier pet is destroyed before the pet found in the goods list is requested.
            DestroyShouHuChong();
            ShouHuChongLoadData shouhuchongData = new ShouHuChongLoadData();
            if (shouhuchongData.SetShouHuChongGoodsData(data.goodsDataList, 0))
            {
                shouhuchongData.HideGameEffect = false;
                shouhuchongData.parent = go;
                new ShouHuChongResLoader(shouhuchongData, OnShouHuChongLoadCompleted);
            }

            WeaponLoadData weaponData = new WeaponLoadData();
            weaponData.occupation = Occupation;
            weaponData.roleSex = data.roleSex;
            weaponData.roleEquipData = data.RoleEquipDir;
            weaponData.parent = go;
            weaponData.surfaceList = data.surefaceList;
            weaponData.InitWeaponDataAndHangPoints(data.goodsDataList);

            // Weapon state is derived from the goods list before the weapon models load;
            // OnWeaponLoadCompleted sets LoadReal3DWeaponOk once they are attached or none came
            // back.
            WeaponState = weaponData.CalcWeaponState(null);
            new WeaponResLoader(weaponData, OnWeaponLoadCompleted);

            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));

            Quaternion actualRotaion = GetQuaternionByDir(Direction);
            //临时纠正朝向
            _Trans.rotation = actualRotaion;

            LoadReal3DResOK = true;

            // A hide applied to the placeholder skeleton is reapplied to the loaded body.
            if (false == _Visiblity)
            {
                HideObject();
            }

            //设置子对象的父对象替换掉
            SetParentAgain(_Trans);

            // Scene decorations for this fake role are set up only after the final body and its
            // reparenting are in place.
            Global.Data.GameScene.InitFakeRoleDec(this);
        }

        private void OnMoHunLoadCompleted(MoHunLoaderData data, GameObject go)
        {
            if (!go)
            {
                return;
            }

            // The MoHun model is attached under the hang point named in its data and takes the
            // parent's layer; it is destroyed when that hang point is missing.
            GameObject hangPoint = U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
            if (null == hangPoint)
            {
                UnityEngine.Object.Destroy(go);
                return;
            }

            U3DUtils.ReplaceLayerInChildren(go, data.parent.layer);
            U3DUtils.AddChild(hangPoint, go, true, false);
        }

        /// <summary>
        /// Only matches the model's layer to its parent's; the model is not attached here.
        /// </summary>
        private void OnCloakLoadCompleted(CloakLoaderData data, GameObject go)
        {
            if (!go)
            {
                return;
            }

            U3DUtils.ReplaceLayerInChildren(go, data.parent.layer);
        }

        /// <summary>
        /// 翅膀装载完成回调
        /// </summary>
        /// <param name="data"></param>
        /// <param name="go"></param>
        private void OnWingsLoadCompleted(WingsLoadData data, GameObject go)
        {
            if (!go)
            {
                return;
            }

            // Without the named hang point the wing model is destroyed and IsFlying keeps the
            // false set by OnRoleLoadCompleted.
            GameObject hangPoint = U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
            if (null == hangPoint)
            {
                UnityEngine.Object.Destroy(go);
                return;
            }

            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));
            U3DUtils.AddChild(hangPoint, go, true, false);

            IsFlying = true;
        }

        /// <summary>
        /// 盾牌装载完成回调
        /// </summary>
        /// <param name="data"></param>
        /// <param name="go"></param>
        private void OnShieldLoadCompleted(ShieldLoaderData data, GameObject go)
        {
            if (!go)
            {
                return;
            }

            // The shield follows the wing pattern: attached at its hang point on the sprite layer,
            // or destroyed when the hang point is missing.
            GameObject hangPoint = U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
            if (null == hangPoint)
            {
                UnityEngine.Object.Destroy(go);
                return;
            }

            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));
            U3DUtils.AddChild(hangPoint, go, true, false);
        }

        /// <summary>
        /// 守护宠装载完成回调
        /// </summary>
        /// <param name="data"></param>
        /// <param name="go"></param>
        private void OnShouHuChongLoadCompleted(ShouHuChongLoadData data, GameObject go)
        {
            if (null == go)
            {
                return;
            }

            // Clears any pet attached meanwhile; if the body was destroyed before the pet arrived,
            // the new pet is discarded.
            DestroyShouHuChong();

            if (null == The3DGameObject)
            {
                UnityEngine.Object.Destroy(go);
                return;
            }

            shouHuChongController = go.AddComponent<ShouHuChongController>();
            shouHuChongController.InitController(go, The3DGameObject.transform);

            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));

            string shadowBundleID = MuAssetManager.GetBundleID("Decoration", "yingzi");
            // Shadow height depends on the item category: a ChongWu pet gets y 0.05, a ShouHuChong
            // y -1.95, anything else 0.
            int categoriy = GoodVOLogic.GetCategoriyByGoodsID(data.data.GoodsID);

            Vector3 childPos = Vector3.zero;
            //坐骑和宠物，要把本身角色的高度算上。
            if (categoriy == (int)ItemCategories.ChongWu)
            {
                childPos = new Vector3(0, 0.05f, 0);
            }
            else if (categoriy == (int)ItemCategories.ShouHuChong)//如果是守护宠，则把本身的角色高度加上
            {
                childPos = new Vector3(0, -1.95f, 0);
            }
            U3DUtils.LoadChildRes("yingzi", shadowBundleID, go, childPos, 1f, -1, null);
            PetFollow fw = go.GetComponent<PetFollow>();
            if (fw != null)
            {
                // A ChongWu pet starts half a unit behind and half a unit right of its target; a
                // ShouHuChong sits 2 up and 0.5 left, since offsetY feeds the up vector and
                // offsetZ the right vector.
                if (categoriy == (int)ItemCategories.ChongWu)
                {
                    fw.offsetX = 0f;
                    fw.offsetY = 0f;
                    fw.offsetZ = 0f;
                    go.transform.localPosition = fw.target.localPosition + fw.target.forward * (-0.5f) + fw.target.up * 0f + fw.target.right * (+0.5f);
                }
                else if (categoriy== (int)ItemCategories.ShouHuChong)
                {
                    fw.offsetX = 0f;
                    fw.offsetY = 2f;
                    fw.offsetZ = -0.5f;
                    go.transform.localPosition = fw.target.localPosition + fw.target.forward * (fw.offsetX) + fw.target.up * (fw.offsetY) + fw.target.right * (fw.offsetZ);
                }
                fw.ActionRange = 1f;
                fw.stopRange = 1f;
                {
                    fw.PetItemEvent = new PetItemEventHandler(shouHuChongController.HandlePetItemEvent);
                }
            }
            UIModelDestroyEffect uiDestroyEf = go.GetComponent<UIModelDestroyEffect>();
            if (uiDestroyEf != null)
            {
                uiDestroyEf.DestroyEffect();
            }
        }

        /// <summary>
        /// 武器装载完成回调
        /// </summary>
        /// <param name="data"></param>
        private void OnWeaponLoadCompleted(WeaponLoadData data, List<GameObject> gameObjectList)
        {
            // An empty or missing list still marks the weapons as done.
            if (null == gameObjectList || gameObjectList.Count <= 0)
            {
                LoadReal3DWeaponOk = true;
                return;
            }

            int layer = LayerMask.NameToLayer(_DefaultLayerName);
            for (int i = 0; i < gameObjectList.Count; i++)
            {
                // hangPointList is indexed in step with gameObjectList; a model whose hang point
                // is missing is destroyed.
                GameObject parentHangPoint = U3DUtils.FindGameObjectByName(data.parent, data.hangPointList[i]);
                if (null == parentHangPoint)
                {
                    UnityEngine.Object.Destroy(gameObjectList[i]);
                }
                else
                {
                    
                    // When roleSex is 1, each weapon is scaled uniformly by its GoodVO ScaleRate.
                    if (data.roleSex == 1)
                    {
                        GoodVO goodVO = ConfigVO<GoodVO>.Instance.GetData(data.weaponList[i].GoodsID);
                        gameObjectList[i].transform.localScale = new Vector3(goodVO.ScaleRate, goodVO.ScaleRate, goodVO.ScaleRate);
                    }

                    U3DUtils.ReplaceLayerInChildren(gameObjectList[i], layer);

                    U3DUtils.AddChild(parentHangPoint, gameObjectList[i], true, true);
                    gameObjectList[i].SetActive(true);
                }
            }

            LoadReal3DWeaponOk = true;
        }

        private string GetMoBaiDiaoXiang(int xingBie = 0, int zhiYe = 0)
        {
            // Stays 131 for an occupation not matched below. Sex 0 maps Warrior, Magic, Archer to
            // 131, 129, 127; any other sex to 130, 128, 126, so a sex-1 Archer reads the model
            // name of NPC config 126.
            int noSH = 131;

            if (xingBie == 0)
            {
                switch (zhiYe)
                {
                    case (int)Occupations.Warrior:
                        noSH = 131;
                        break;
                    case (int)Occupations.Magic:
                        noSH = 129; 
                        break;
                    case (int)Occupations.Archer:
                        noSH = 127;
                        break;
                }
            }
            else
            {
                switch (zhiYe)
                {
                    case (int)Occupations.Warrior:
                        noSH = 130;
                        break;
                    case (int)Occupations.Magic:
                        noSH = 128;
                        break;
                    case (int)Occupations.Archer:
                        noSH = 126;
                        break;
                }
            }

            NPCInfoVO TemNPCData = ConfigVO<NPCInfoVO>.Instance.GetData (noSH);

            return TemNPCData.ResName;
        }

        #endregion 方法声明
    }
}
