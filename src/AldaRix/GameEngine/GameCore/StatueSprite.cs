/*
 * Shows a statue in the game scene, built from a StatueRoleData given to the constructor. Start
 * runs once: it loads a skeleton chosen by occupation, fills RoleLoaderData from the matching
 * Global.Data.StatueRoles entry, and starts a RoleResLoader. OnRoleLoadCompleted then swaps the
 * skeleton for the loaded model, adds a collider, a kinematic rigidbody, the shadow and the head
 * info, and starts loaders for wings, MoHun, HunQi, an optional pet and weapons. Each of those
 * callbacks attaches its result to a hang point or follows the model. Coordinate and Direction
 * place the model's transform, and Destroy stops pending loaders and releases the model.
 */
using System.Collections.Generic;

using UnityEngine;

using Server.Data;

using AldaRix.Common;
using AldaRix.Drawing;
using AldaRix.Tools;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Render;
using AldaRix.GameFramework.Logic;
using GameServer.Logic;


namespace AldaRix.GameEngine.GameCore
{
    /// <summary>
    /// 雕像精灵
    /// </summary>
    public class StatueSprite : RoleSpriteBase
    {
        #region 属性访问器

        /// <summary>
        /// Backing field for Name. OnRoleLoadCompleted copies it onto the loaded model's GameObject
        /// name, so set it before loading finishes.
        /// </summary>
        private string _name;
        /// <summary>
        /// 精灵的名字
        /// </summary>
        public override string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// 显示或者隐藏
        /// </summary>
        public override bool Visible
        {
            // Uses activeSelf, which ignores parent objects, so a model under an inactive parent
            // still reports true. Returns false while no model exists yet.
            get
            {
                if (null == _the3DGameObject)
                {
                    return false;
                }
                else
                {
                    return _the3DGameObject.activeSelf;
                }
            }
        }

        private string _VSName;
        /// <summary>
        /// 精灵的外派名字
        /// </summary>
        public override string VSName
        {
            get { return _VSName; }
            set { _VSName = value; }
        }

        private Animation mAnimation;

        public override Animation Animation
        {
            get
            {
                // Unity's bool test on Object is false for destroyed objects, so the lookup runs
                // again after the model is replaced, and the component is cached once found.
                if (!mAnimation && _the3DGameObject)
                {
                    mAnimation = _the3DGameObject.GetComponent<Animation>();
                }

                return mAnimation;
            }
        }

        private ShouHuChongController mPetController;

        public override ShouHuChongController shouHuChongController
        {
            get { return mPetController; }
            set { mPetController = value; }
        }

        public override bool InWater
        {
                get
                {
                    //获得地图数据
                    SettingMapVO settingMapData = ConfigVO<SettingMapVO>.Instance.GetData(Global.Data.roleData.MapCode);
                    // The map is looked up by the local player's MapCode, not by anything stored
                    // on the statue. A map with no settings entry means not in water.
                    if (null == settingMapData)
                    {
                        return false;
                    }

                    // For this class SpriteType returns Statue, so this check passes and the
                    // result comes from the map settings alone.
                    if (SpriteType != GSpriteTypes.Role &&
                        SpriteType != GSpriteTypes.Other &&
                        SpriteType != GSpriteTypes.FakeRole &&
                        SpriteType != GSpriteTypes.Statue)
                    {
                        return false;
                    }

                    // In water only when the map's MoveType is 1 and the sprite is outside a safe
                    // region.
                    return settingMapData.MoveType == 1 &&
                           !IsInSafeRegion;
                }
        }

        public override bool IsFlying
        {
            get;
            set;
        }

        /// <summary>
        /// 是否在坐骑上
        /// 该属性是只读属性
        /// </summary>
        public override bool OnHorse
        {
            get;
            protected set;
        }

        public override FakeRoleTypes FakeRoleType
        {
            get;
            set;
        }

        private PetSprite _Pet;

        /// <summary>
        /// 玩家所持有的宠物
        /// </summary>
        public override PetSprite Pet
        {
            get { return _Pet; }
            set { _Pet = value; }
        }

        /// <summary>
        /// 销毁守护宠物
        /// </summary>
        public override void DestroyShouHuChong()
        {
        }

        /// <summary>
        /// Start sets this from the system parameter StatueSpriteIsShowPet before loading begins.
        /// OnRoleLoadCompleted reads it to decide whether to load the pet model.
        /// </summary>
        public bool IS_SHOW_PET_SPRITE = false;

        /// <summary>
        /// Logic coordinate. ChangeCoordinateProperty multiplies it by 0.01 to get the world x and
        /// z.
        /// </summary>
        private Point mCoordinate = new Point();

        /// <summary>
        /// 逻辑坐标
        /// </summary>
        public override Point Coordinate
        {
            get
            {
                return mCoordinate;
            }
            set
            {
                // With IsFixedPosition set, the incoming value is ignored and FixedPosition is
                // kept. In both cases the transform is placed again, without forcing the
                // ground-height check.
                if (IsFixedPosition)
                {
                    mCoordinate = FixedPosition;
                }
                else
                {
                    mCoordinate = value;
                }

                ChangeCoordinateProperty(false);
            }
        }

        private int _Direction;
        /// <summary>
        /// 方向
        /// </summary>
        public override int Direction
        {
            get
            {
                return _Direction;
            }
            set
            {
                // The old value is kept so that _Rotation is only rebuilt when the direction
                // really changes.
                int oldDir = _Direction;

                if (IsFixedDirection)
                {
                    // With a fixed direction, FixedRotation is refreshed here too, so the Rotation
                    // setter pins to the same facing.
                    _Direction = FixedDirection;
                    FixedRotation = GSprite.GetQuaternionByDir(Direction);
                }
                else
                {
                    // Limits the direction to the eight values 0 to 7. For example, 9 becomes 7
                    // and -1 becomes 0.
                    _Direction = Mathf.Clamp(value, 0, 7);
                }

                // Assigning the current direction again leaves _Rotation as it is, so a rotation
                // set through Rotation or YAngle is not overwritten.
                if (oldDir != _Direction)
                {
                    _Rotation = GSprite.GetQuaternionByDir(Direction);
                }
            }
        }

        /// <summary>
        /// 朝向
        /// </summary>
        private Quaternion _Rotation = Quaternion.identity;

        public override Quaternion Rotation
        {
            get
            {
                return _Rotation;
            }
            set
            {
                // With a fixed direction, any assigned rotation is replaced by FixedRotation,
                // which only the Direction setter updates.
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

        public override int YAngle
        {
            get
            {
                return GetYAngle(Rotation);
            }
            set
            {
                // Negative angles are ignored and leave the rotation unchanged.
                if (value >= 0)
                {
                    Rotation = GetRotaionByAngle(value);
                }
            }
        }

        /// <summary>
        /// 精灵类型，唯一确定对象身份，用于分支判断（性能提升）
        /// </summary>
        public override GSpriteTypes SpriteType
        {
            get
            {
                return GSpriteTypes.Statue;
            }
        }

        /// <summary>
        /// 角色ID
        /// (精灵类型为"角色"或"宠物"时才有效)
        /// </summary>
        public override int RoleID
        {
            get
            {
                // StatueID doubles as RoleID and is the key into Global.Data.StatueRoles. It is 0
                // when there is no data.
                return null != mData ? mData.StatueID : 0;
            }
        }

        /// <summary>
        /// 玩家职业
        /// </summary>
        public override int Occupation
        {
            get
            {
                // Occupation, RoleSex, FactionID and the life values read mData.MyRoleDataMini
                // with no null check, so they need constructor data that includes MyRoleDataMini.
                return mData.MyRoleDataMini.Occupation;
            }
        }

        /// <summary>
        /// 角色性别
        /// </summary>
        public override int RoleSex
        {
            get
            {
                return mData.MyRoleDataMini.RoleSex;
            }
        }

        /// <summary>
        /// 帮派ID
        /// </summary>
        public override int FactionID
        {
            get { return mData.MyRoleDataMini.Faction; }
        }

        /// <summary>
        /// 当前血量（服务器最新发过来的）
        /// </summary>
        public override double VLife
        {
            get { return mData.MyRoleDataMini.NewLifeV; }
        }

        /// <summary>
        /// 角色血量上限（服务器最新发过来的）
        /// </summary>
        public override double VLifeMax
        {
            get { return mData.MyRoleDataMini.NewMaxLifeV; }
        }

        /// <summary>
        /// 玩家职业等级(单位是阶)
        /// </summary>
        public override int ZhuanZhiLv
        {
            get
            {
                return mData.MyRoleDataMini.ZhuanZhiLv;
            }
            set
            {
                // Writes into the StatueRoleData object passed to the constructor, then raises
                // RoleInfoUpdated.
                mData.MyRoleDataMini.ZhuanZhiLv = value;
                RoleInfoUpdated = true;
            }
        }

        /// <summary>
        /// 玩家当前使用BUFF特效ID（为0则不显示）,当Role数据包包含此属性时，需要赋值
        /// </summary>
        public override int ExtensionID
        {
            get { return mData.ToExtensionID; }
            set { mData.ToExtensionID = value; }
        }

        /// <summary>
        /// 成就的ID 以前的enum值
        /// </summary>
        public override int TitleID1
        {
            get { return mData != null ? mData.MyRoleDataMini.TitleID1 : 0; }
            set
            {
                // When mData is null the value is dropped, but RoleInfoUpdated is still raised.
                if (mData != null)
                    mData.MyRoleDataMini.TitleID1 = value;

                RoleInfoUpdated = true;
            }
        }

        /// <summary>
        /// 官职ID
        /// </summary>
        public override int TitleID2
        {
            get { return mData != null ? mData.MyRoleDataMini.TitleID2 : 0; }
            set
            {
                if (mData != null)
                    mData.MyRoleDataMini.TitleID2 = value;

                RoleInfoUpdated = true;
            }
        }

        /// <summary>
        /// -1 means no previous grid X has been stored; the same holds for _OldGridY below.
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

        public override bool IsDeath
        {
            get;
            set;
        }

        private StatueRoleTypes _statueType;
        public StatueRoleTypes StatueType
        {
            get
            {
                return _statueType;
            }

            set
            {
                _statueType = value;
            }
        }

        private Character _targetCharacter;
        public override Character TargetCharacter
        {
            get { return _targetCharacter; }
        }

        #endregion

        // 是否显示精灵的内部属性
        private bool _Visiblity = true;

        public override void SetRoleHeadVisble(bool show)
        {
        }

        /// <summary>
        /// The statue's own data from the constructor. Most property getters read it, and RoleID
        /// taken from it selects the StatueRoles entry that drives the model's equipment.
        /// </summary>
        private StatueRoleData mData;

        /// <summary>
        /// Only stores the data. Nothing is loaded until Start is called.
        /// </summary>
        public StatueSprite(StatueRoleData data)
        {
            mData = data;
        }

        /// <summary>
        /// First holds the skeleton from ComposeGameObject, then the model delivered to
        /// OnRoleLoadCompleted.
        /// </summary>
        private GameObject _the3DGameObject;

        public override GameObject BodyObject
        {
            get
            {
                return _the3DGameObject;
            }
        }

        /// <summary>
        /// Stops Start from loading and registering with RenderManager more than once.
        /// </summary>
        private bool _Started = false;

        /// <summary>
        /// Kept so that Destroy can stop a MoHun load still in progress.
        /// </summary>
        private MoHunResLoader moHunLoader;

        /// 角色资源加载完成时的回调函数
        private void OnRoleLoadCompleted(RoleLoaderData data, GameObject go)
        {
            // Destroys the current object (the skeleton placeholder on first load) and adopts go
            // as the model. Unity runs Object.Destroy at the end of the frame.
            Object.Destroy(_the3DGameObject);
            _the3DGameObject = null;
            _the3DGameObject = go;
            // When StatueSpriteNBIsClose is 0 or less, the new model is destroyed and setup stops
            // if Global.Data is missing, or if it has no roleData and isInScene is false.
            if (ConfigSystemParam.GetSystemParamIntNumByName("StatueSpriteNBIsClose") <= 0)
            {
                if (Global.Data == null || (Global.Data.roleData == null && !Global.Data.isInScene))
                {
                    if (null != _the3DGameObject)
                    {
                        Object.Destroy(_the3DGameObject);
                        _the3DGameObject = null;
                    }
                    return;
                }
            }
            // The collider is centred 1.2 up with height 2.4, so it spans local y from 0 to 2.4
            // with a 0.5 by 0.5 footprint.
            U3DUtils.AddBoxCollider(_the3DGameObject, new Vector3(0, 1.2f, 0), new Vector3(0.5f, 2.4f, 0.5f));

            // Links the GameObject back to this sprite through OwnerTypeManager.OwnerObject.
            OwnerTypeManager comp = _the3DGameObject.AddComponent<OwnerTypeManager>();
            comp.OwnerObject = this;
            _Trans = _the3DGameObject.transform;
            // The rigidbody is added again because the skeleton that held the earlier one has been
            // destroyed. Kinematic means physics does not move the statue.
            _RB = _the3DGameObject.AddComponent<Rigidbody>();
            _RB.isKinematic = true;

            string fakeShadowBundleName = MuAssetManager.GetBundleID("Decoration", "yingzi");
            // Loads the shadow child 0.05 above the model's origin. OnFakeShadowLoadComplete
            // registers it under the id "yingzi".
            U3DUtils.LoadChildRes("yingzi", fakeShadowBundleName, _the3DGameObject, new Vector3(0, 0.05f, 0), 1, -1, OnFakeShadowLoadComplete);
            go.name = Name;
            IsFlying = false;
            RoleDataMini mini = mData.MyRoleDataMini;
            TitleID1 = mini.TitleID1;
            TitleID2 = mini.TitleID2;
            this.GodHead = mini.ShengeLevel;
            GangNameColor = NGUIText.ParseColor("7ae47a");
            // BHZhiWu values 1 to 3 append a separator and the position text from GetBHZhiWu to
            // the guild name. Any other value shows BHName alone.
            if (mini.BHZhiWu > 0 && mini.BHZhiWu < 4)
                GangName = TMTools.GetString(mini.BHName, Global.GetLang("•"), Global.GetBHZhiWu(mini.BHZhiWu));
            else
                GangName = mini.BHName;
            ShowName = mini.RoleName;
            // Deletes the head info entry and then shows it again, so it is rebuilt against the
            // new model.
            RoleInfoManager.Instance.DeleteSprite(this);
            RoleInfoManager.Instance.ShowRoleInfo(this, false);

            StatueRoleData targetData = null;
            // Extras come from the StatueRoles entry under RoleID, which is not necessarily the
            // mData object. With no entry, no wings, MoHun or HunQi are loaded.
            if (Global.Data.StatueRoles.TryGetValue(RoleID, out targetData))
            {
                //加载翅膀
                WingData wingData = null;
                MohunProperty mohunData = null;
                if (targetData.MyRoleDataMini != null)
                {
                    wingData = targetData.MyRoleDataMini.MyWingData;
                    mohunData = targetData.MyRoleDataMini.mohunData;
                }
               
                if (wingData != null)
                {
                    WingsLoadData wings = new WingsLoadData();
                    int key = (int)RoleDataMini.TagIsLuoLanFashion.wing;
                    int value = 0;
                    // A positive value under the wing key selects a fashion wing, and its GoodsID
                    // is replaced through GetLuolanFashionWingID. Otherwise the first wing surface
                    // entry from surfaceList is passed in.
                    if (targetData.MyRoleDataMini.RoleOtherCommonUseIntPamams.ContainsKey(key))
                    {
                        value = targetData.MyRoleDataMini.RoleOtherCommonUseIntPamams[key];
                    }
                    
                    if (value > 0)
                    {
                        wings.SetWingData(wingData, targetData.MyRoleDataMini.Occupation, true, 0, null, targetData.MyRoleDataMini.ExteriorGoodsList);
                        if (wings.data != null)
                        {
                            wings.data.GoodsID = Global.GetLuolanFashionWingID(value);
                        }
                    }
                    else
                    {
                        wings.SetWingData(wingData, targetData.MyRoleDataMini.Occupation, false, 0, Global.Data.GetFirstSurfaceData(targetData.MyRoleDataMini.surfaceList, OutFitTypeEnum.Wing), targetData.MyRoleDataMini.ExteriorGoodsList);
                    }
                     
                    // The wing loader starts only when SetWingData produced data.
                    // OnWingsLoadCompleted attaches the result to its hang point on go.
                    if (wings.data != null)
                    {
                        wings.parent = go;
                        wings.HideGameEffect = false;
                        new WingsResLoader(wings, OnWingsLoadCompleted);
                    }
                }

                //魔魂
                if (mohunData != null)
                {
                    MoHunLoaderData mh = new MoHunLoaderData();
                    // The MoHun loader starts only when InitLoaderData accepts the data. Its
                    // reference is kept in moHunLoader so Destroy can stop it.
                    if (mh.InitLoaderData(mohunData))
                    {
                        mh.parent = go;
                        moHunLoader = new MoHunResLoader(mh, OnMoHunLoadCompleted);
                    }
                }

                // ShowHunQi returns at once unless isOpenHunQi is set.
                ShowHunQi();
            }
            if (IS_SHOW_PET_SPRITE)
            {
                DestroyShouHuChong();
                ShouHuChongLoadData pet = new ShouHuChongLoadData();
                // The pet comes from the goods list of the loaded RoleLoaderData.
                // ComposeGameObject filled that list from the battle goods, the WangZheXiaGu goods
                // or the statue's own goods.
                if (pet.SetShouHuChongGoodsData(data.goodsDataList, 0))
                {
                    pet.HideGameEffect = false;
                    pet.parent = go;
                    new ShouHuChongResLoader(pet, OnShouHuChongLoadCompleted);
                }
            }
            // The weapons use the same loader data. WeaponState is computed right away, before the
            // weapon models exist.
            WeaponLoadData weapon = new WeaponLoadData();
            weapon.occupation = Occupation;
            weapon.roleSex = data.roleSex;
            weapon.roleEquipData = data.RoleEquipDir;
            weapon.parent = go;
            weapon.surfaceList = data.surefaceList;
            weapon.InitWeaponDataAndHangPoints(data.goodsDataList);
            this.WeaponState = weapon.CalcWeaponState();
            new WeaponResLoader(weapon, OnWeaponLoadCompleted);


            // Moves the whole model onto the Sprites layer.
            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));

            // The new model gets the current facing. ChangeCoordinateProperty(true) forces a
            // ground-height lookup so it stands on the terrain.
            Quaternion rotation = GSprite.GetQuaternionByDir(Direction);
            _Trans.rotation = rotation;
            ChangeCoordinateProperty(true);
            // Uniform scale taken from data.scale, which ComposeGameObject set to
            // Global.Data.StatueSpriteScale.
            _Trans.localScale = new Vector3(data.scale, data.scale, data.scale);

            // 设置可视性
            if (!_Visiblity)
            {
                // HideObject can only clear _Visiblity while a model exists. This re-applies a
                // hide made on the skeleton before loading finished.
                HideObject();
            }

            //如果有预加载的chldren则需要重新嵌入大的SPRITE节点中
            SetParentAgain(_Trans);
            // Scene decorations for the statue are created once the transform is placed and
            // parented.
            AldaRix.GameEngine.Logic.Global.Data.GameScene.InitStatueRoleDec(this);

            // The Animator comes from the loaded model, not from the skeleton.
            mAnimator = go.GetComponent<Animator>();

            //绑定动作状态
            global::RoleActionCtl actionCtl = null;
            if (actionCtl == null)
            {
                // Starts a new action controller for this sprite in the Idle state.
                actionCtl = new global::RoleActionCtl(this);
                actionCtl.SetSpriteState(ActionState.Idle);
            }
            else
            {
                actionCtl.SetRoleAnimation(this);
                actionCtl.Update();
            }
        }

        private void OnMoHunLoadCompleted(MoHunLoaderData data, GameObject go)
        {
            // The MoHun object goes on the named hang point of the parent model and takes the
            // parent's layer. Without that hang point it is destroyed.
            if (!go)
            {
                return;
            }

            GameObject hangingObject = U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
            if (null == hangingObject)
            {
                Object.Destroy(go);
                return;
            }

            U3DUtils.ReplaceLayerInChildren(go, data.parent.layer);
            U3DUtils.AddChild(hangingObject, go);
        }

        /// 魂器资源加载完成
        private void OnHunQiLoadCompleted(HunQiLoaderData data, GameObject go)
        {
            // Clears the loader reference first, so a later HideHunQi does not stop a load that
            // has already finished.
            mHunQiResLoader = null;
            if (!go)
            {
                return;
            }

            // If the statue's model is gone, the HunQi object is handed back through
            // ManagedObject.RemoveObject instead of being kept.
            if (!The3DGameObject)
            {
                ManagedObject.RemoveObject(go);
                return;
            }

            go.name = Localization.Get("STR_DIAOXIANG69") + RoleID;
            mHunQiObject = go;
            U3DUtils.ReplaceLayerInChildren(go, data.parent.layer);

            // data.scale is 0.6 times StatueSpriteScale, set in ShowHunQi. The object is not added
            // as a child; OnFrameRender moves it each frame.
            go.transform.localScale = Vector3.one * data.scale;
            mHunQiObject.GetComponent<ManagedObject>().HideHunQiEffect();
        }

        private void OnCloakLoadCompleted(CloakLoaderData data, GameObject go)
        {
            if (!go)
            {
                return;
            }

            // Only sets the cloak's layer to match its parent; nothing is attached here.
            U3DUtils.ReplaceLayerInChildren(go, data.parent.layer);
        }

        private void OnWingsLoadCompleted(WingsLoadData data, GameObject go)
        {
            if (!go)
            {
                return;
            }
            // Wings without the named hang point on the parent are destroyed. Otherwise they join
            // the Sprites layer and become a child of that point.
            GameObject hangingObject = U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
            if (null == hangingObject)
            {
                Object.Destroy(go);
                return;
            }

            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));
            U3DUtils.AddChild(hangingObject, go);

            IsFlying = false;
        }

        private void OnShieldLoadCompleted(ShieldLoaderData data, GameObject go)
        {
            if (!go)
            {
                return;
            }
            // Same hang point rule as the wings: shields with no matching point are destroyed.
            GameObject hangingObject = U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
            if (null == hangingObject)
            {
                Object.Destroy(go);
                return;
            }

            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));
            U3DUtils.AddChild(hangingObject, go);
        }

        //守护宠物资源加载完成
        private void OnShouHuChongLoadCompleted(ShouHuChongLoadData data, GameObject go)
        {
            if (null == go)
            {
                return;
            }
            DestroyShouHuChong();
            // If the model has been destroyed meanwhile, the pet is discarded.
            if (null == The3DGameObject)
            {
                Object.Destroy(go);
                return;
            }

            // The controller is given the model's transform as the object the pet follows.
            shouHuChongController = go.AddComponent<ShouHuChongController>();
            shouHuChongController.InitController(go, The3DGameObject.transform);

            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));
            string fakeShadowBundleName = MuAssetManager.GetBundleID("Decoration", "yingzi");

            ItemCategories categoriy = (ItemCategories)GoodVOLogic.GetCategoriyByGoodsID(data.data.GoodsID);
            Vector3 targetPos = Vector3.zero;
            // The shadow offset depends on the item category: 0.05 for ChongWu, -1.95 for
            // ShouHuChong and 0 for any other category.
            if (categoriy == ItemCategories.ChongWu)
            {
                targetPos = new Vector3(0, 0.05f, 0);
            }
            else if (categoriy == ItemCategories.ShouHuChong)
            {
                targetPos = new Vector3(0, -1.95f, 0);
            }

            U3DUtils.LoadChildRes("yingzi", fakeShadowBundleName, go, targetPos, 1, -1, null);

            PetFollow multiController = go.GetComponent<PetFollow>();
            if (multiController != null)
            {
                // A ChongWu sits 0.5 behind and 0.5 to the right of the target. With the target at
                // the origin facing +z, that is (0.5, 0, -0.5).
                if (categoriy == ItemCategories.ChongWu)
                {
                    multiController.offsetX = 0;
                    multiController.offsetY = 0;
                    multiController.offsetZ = 0;
                    go.transform.localPosition = multiController.target.localPosition + (multiController.target.forward * -0.5f) + (multiController.target.up * 0) + (multiController.target.right * 0.5f);
                }
                else if (categoriy == ItemCategories.ShouHuChong)
                {
                    // offsetX is applied along forward, offsetY along up and offsetZ along right.
                    // With the target at the origin facing +z, this gives (-0.5, 2, 0).
                    multiController.offsetX = 0;
                    multiController.offsetY = 2;
                    multiController.offsetZ = -0.5f;
                    go.transform.localPosition = multiController.target.localPosition + (multiController.target.forward * multiController.offsetX) + (multiController.target.up * multiController.offsetY) + (multiController.target.right * multiController.offsetZ);
                }

                //跟随角色Transform目标
                multiController.ActionRange = 1f;
                multiController.stopRange = 1f;
                multiController.PetItemEvent = new PetItemEventHandler(shouHuChongController.HandlePetItemEvent);
            }

            // When the pet model carries UIModelDestroyEffect, its DestroyEffect is called.
            UIModelDestroyEffect destroyUIModle = go.GetComponent<UIModelDestroyEffect>();
            if (destroyUIModle != null)
            {
                destroyUIModle.DestroyEffect();
            }
        }

        private void OnWeaponLoadCompleted(WeaponLoadData data, List<GameObject> gameObjectList)
        {
            // An empty or null list still marks the weapon load as done.
            if (gameObjectList == null || gameObjectList.Count <= 0)
            {
                LoadReal3DWeaponOk = true;
                return;
            }

            int sLayer = LayerMask.NameToLayer(_DefaultLayerName);
            for (int i = 0; i < gameObjectList.Count; i++)
            {
                // hangPointList and weaponList are indexed in step with gameObjectList, so all
                // three must line up. A weapon whose hang point is missing is destroyed.
                GameObject hangingObject = U3DUtils.FindGameObjectByName(data.parent, data.hangPointList[i]);
                if (null == hangingObject)
                {
                    Object.Destroy(gameObjectList[i]);
                }
                else
                {
                    //男性武器需要缩小
                    if (data.roleSex == 1)
                    {
                        // When roleSex is 1, the weapon is scaled on all axes by the item's
                        // ScaleRate; for example, 0.8 gives (0.8, 0.8, 0.8).
                        GoodVO goodVo = ConfigVO<GoodVO>.Instance.GetData(data.weaponList[i].GoodsID);
                        gameObjectList[i].transform.localScale = new Vector3(goodVo.ScaleRate, goodVo.ScaleRate, goodVo.ScaleRate);
                    }

                    U3DUtils.ReplaceLayerInChildren(gameObjectList[i], sLayer);
                    U3DUtils.AddChild(hangingObject, gameObjectList[i], true, true);
                    gameObjectList[i].SetActive(true);
                }
            }
            // Set even when some weapons were destroyed for lack of a hang point.
            LoadReal3DWeaponOk = true;
        }

        /// <summary>
        /// 影子
        /// </summary>
        /// <param name="data"></param>
        /// <param name="g"></param>
        private void OnFakeShadowLoadComplete(ChildResLoaderData data, GameObject g)
        {
            if (!g)
            {
                return;
            }

            // Registering under "yingzi" replaces any earlier shadow entry and deactivates the old
            // one.
            AddChild("yingzi", g);
        }
				
        /// <summary>
        /// The pet flag is read before Load3DRes because the load callbacks use it. RenderManager
        /// registration makes OnFrameRender run.
        /// </summary>
        public override void Start()
        {
            if (_Started)
            {
                return;
            }

            _Started = true;

            IS_SHOW_PET_SPRITE = ConfigSystemParam.GetSystemParamIntNumByName("StatueSpriteIsShowPet") > 0;
            Load3DRes();
            RenderManager.AddObject(this);
        }

        /// <summary>
        /// 显示加载出来的模型
        /// </summary>
        public override void ShowObject()
        {
            // Does nothing when there is no model or it is already active. Otherwise it also
            // re-activates the pet and re-enables the model's caches.
            if (!_the3DGameObject || _the3DGameObject.activeSelf)
            {
                return;
            }

            _the3DGameObject.SetActive(true);
            _Visiblity = true;
            if (shouHuChongController != null && shouHuChongController.gameObject != null)
                shouHuChongController.gameObject.SetActive(true);
            if (null != The3DGameObject)
                ManualEnableAllCache(The3DGameObject);
        }

        /// <summary>
        /// 隐藏模型
        /// </summary>
        public override void HideObject()
        {
            // Does nothing when there is no model or it is already hidden, so _Visiblity stays
            // unchanged in that case.
            if (!_the3DGameObject || !_the3DGameObject.activeSelf)
            {
                return;
            }

            _the3DGameObject.SetActive(false);
            _Visiblity = false;
            if (shouHuChongController != null && shouHuChongController.gameObject != null)
                shouHuChongController.gameObject.SetActive(false);
        }

        public override bool ShowHunQi()
        {
            // Returns true only when a HunQi loader was started.
            if (!isOpenHunQi)
            {
                return false;
            }
            StatueRoleData targetData = null;
            if (Global.Data.StatueRoles.TryGetValue(RoleID, out targetData))
            {
                // The HunQi id comes from the common int params under the hunqi key. A missing key
                // or a value of 0 or less means no HunQi.
                int hunqiId = -1;
                int key = (int)RoleDataMini.TagIsLuoLanFashion.hunqi;
                if (targetData.MyRoleDataMini.RoleOtherCommonUseIntPamams.ContainsKey(key))
                {
                    hunqiId = targetData.MyRoleDataMini.RoleOtherCommonUseIntPamams[key];
                }

                if (hunqiId > 0)
                {
                    HunQiLoaderData data = new HunQiLoaderData();
                    if (data.InitLoaderData(hunqiId, Global.Data.GetFirstSurfaceData(targetData.MyRoleDataMini.surfaceList, OutFitTypeEnum.HunQi)))
                    {
                        data.parent = The3DGameObject;
                        // A StatueSpriteScale of 0 or less counts as 1. For example, 1.5 gives
                        // data.scale 0.6 × 1.5 = 0.9.
                        float scale1 = Global.Data.StatueSpriteScale;
                        if (scale1 <= 0)
                            scale1 = 1f;
                        data.scale = 0.6f * scale1;
                        data.cacheType = CacheType.CacheAutoRelease;
                        mHunQiResLoader = new HunQiResLoader(data, OnHunQiLoadCompleted);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Stops a pending HunQi load and hands a loaded HunQi object back through
        /// ManagedObject.RemoveObject. Does nothing unless isOpenHunQi is set.
        /// </summary>
        public override void HideHunQi()
        {
            if (!isOpenHunQi)
            {
                return;
            }
            if (mHunQiResLoader != null)
            {
                mHunQiResLoader.Stop();
                mHunQiResLoader = null;
            }
            if (mHunQiObject != null)
            {
                ManagedObject.RemoveObject(mHunQiObject);
                mHunQiObject = null;
            }
        }

        /// <summary>
        /// 销毁对象
        /// </summary>
        public override void Destroy()
        {
            // Pending loaders are stopped and the head info and render registration removed before
            // the model is released. This keeps late callbacks from building on a destroyed
            // sprite.
            if (moHunLoader != null)
            {
                moHunLoader.Stop();
            }
            RoleInfoManager.Instance.DeleteSprite(this);
            RenderManager.RemoveObject(this);
            if (currentLoader != null)
            {
                currentLoader.Stop();
            }

            DestroyShouHuChong();
            HideHunQi();
            mAnimator = null;
            // Caches are released while the model still exists. Only then is it destroyed and
            // _Trans cleared.
            if (null != The3DGameObject)
                ManualReleaseAllCache(The3DGameObject);
            if (null != _the3DGameObject)
            {
                Object.Destroy(_the3DGameObject);
                _the3DGameObject = null;
                _Trans = null;
            }
        }

        public override void OnFrameRender()
        {
            if (isOpenHunQi)
            {
                if (mHunQiObject != null)
                {
                    // A StatueSpriteScale of 0 or less counts as 1. With scale 2, ObjectFollow
                    // receives 1.6 and 2.
                    float scale = 1f;
                    if (Global.Data != null)
                    {
                        scale = Global.Data.StatueSpriteScale;
                        if (scale <= 0)
                            scale = 1f;
                    }
                    ObjectFollow(mHunQiObject, The3DGameObject, 0.8f * scale, 0, scale);
                }
            }
        }

        public override void ShowLifeBar()
        {
        }

        private void ChangeCoordinateProperty(bool isFocusUpdate = false)
        {
            // 根据瓦片坐标获取世界坐标中的位置
            if (null != _Trans)
            {
                // Logic units map to world units by a factor of 0.01 while y is kept. For example,
                // Coordinate (1250, 830) gives x 12.5 and z 8.3.
                Vector3 tempPos = new Vector3(mCoordinate.X * 0.01f, _Trans.localPosition.y, mCoordinate.Y * 0.01f);
                _Trans.localPosition = tempPos;

                float distLimit = 0.2f;

                if (!isFocusUpdate)
                {
                    // Unless forced, the ground lookup is skipped when both x and z are within 0.2
                    // of the last checked position. Moving from x 12.5 to 12.6 skips it; moving to
                    // 12.8 does not.
                    if (Mathf.Abs(_Trans.localPosition.x - mLastCheckHeightPosX) < distLimit &&
                            Mathf.Abs(_Trans.localPosition.z - mLastCheckHeightPosY) < distLimit)
                    {
                        return;
                    }
                }

                //如果是精灵移动那么就计算地形的高度
                Vector3 v3 = Global.GetGroundPos(_Trans.position.x, _Trans.position.z);
                // A zero vector from GetGroundPos means no ground was found. The height and the
                // last-check position then stay as they were.
                if (v3 != UnityEngine.Vector3.zero)
                {
                    _Trans.localPosition = new Vector3(_Trans.localPosition.x, v3.y, _Trans.localPosition.z);
                    mLastCheckHeightPosY = _Trans.localPosition.z;
                    mLastCheckHeightPosX = _Trans.localPosition.x;
                }
            }

            // Listeners are notified even when the transform does not exist yet.
            if (CoordinateChanged != null)
                CoordinateChanged(this);
        }

        private void ClearAllNoParentChildrenObjects()
        {
            // Destroys every non-null decoration and then empties the dictionary.
            DictionaryView<string, GDecoration>.Enumerator enumerator = ChildrenObjectsDict.GetEnumerator();
            GDecoration decoObject = null;
            while (enumerator.MoveNext())
            {
                decoObject = enumerator.Current.Value;
                if (decoObject == null)
                    continue;

                decoObject.Destroy();
                decoObject = null;
            }

            ChildrenObjectsDict.Clear();
        }

        /// <summary>
        /// 添加子装饰物
        /// </summary>
        /// <param name="deco">GDecoration子对象</param>
        public override void Add(GDecoration deco)
        {
            // A duplicate name raises an assertion and is ignored. The exception is "UpLevel",
            // which overwrites the stored entry without destroying it.
            if (ChildrenObjectsDict.ContainsKey(deco.Name) && deco.Name != "UpLevel")
            {
                Global.AssertException(false, string.Format(Global.GetLang("GSprite.Add 函数执行重复的对象添加!")));
                return;
            }

            ChildrenObjectsDict[deco.Name] = deco;
            // Decorations are parented to _Trans, which stays null until ComposeGameObject runs.
            deco.Parent = _Trans; //设置此物体为绘制本物体的P3D对象的子物体 
            deco.Tag = this;
        }

        public override void Remove(GDecoration deco)
        {
            // The entry is found by deco.Name, but the object destroyed is the one passed in, not
            // necessarily the stored one.
            if (!ChildrenObjectsDict.ContainsKey(deco.Name))
            {
                return;
            }
            ChildrenObjectsDict.Remove(deco.Name);
            deco.Destroy();
            deco = null;
        }

        public override void Remove(string fuzzyName)
        {
            if (string.IsNullOrEmpty(fuzzyName))
                return;

            string removeKey = null;
            DictionaryView<string, GDecoration>.Enumerator enumerator = ChildrenObjectsDict.GetEnumerator();
            // Two kinds of match: a key containing fuzzyName wins and ends the search, while a
            // first child name containing it is only noted, and a later noted match overwrites an
            // earlier one.
            while (enumerator.MoveNext())
            {
                var current = enumerator.Current.Value;
                if (current.The3DGameObject && current.The3DGameObject.transform.childCount > 0
                    && current.The3DGameObject.transform.GetChild(0).name.Contains(fuzzyName))
                    removeKey = enumerator.Current.Key;

                if (enumerator.Current.Key.Contains(fuzzyName))
                {
                    removeKey = enumerator.Current.Key;
                    break;
                }
            }

            if (removeKey != null && ChildrenObjectsDict.ContainsKey(removeKey))
            {
                ChildrenObjectsDict[removeKey].Destroy();
                ChildrenObjectsDict.Remove(removeKey);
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

        /// <summary>
        /// 添加子精灵
        /// </summary>
        /// <param name="obj">GameObject子对象</param>
        public override void AddChild(string id, GameObject obj)
        {
            GameObject oldChild = null;
            // Replacing an id deactivates the earlier object when it differs from obj and is
            // active; it is not destroyed.
            if (mChildGameObjects.TryGetValue(id, out oldChild))
            {
                if (oldChild && oldChild.activeSelf && oldChild != obj)
                {
                    oldChild.SetActive(false);
                }
                mChildGameObjects.Remove(id);
            }
            mChildGameObjects.Add(id, obj);
        }

        public override void RemoveChild(string id)
        {
            GameObject child;
            if (mChildGameObjects.TryGetValue(id, out child))
            {
                // The child is handed back through ManagedObject.RemoveObject before its entry is
                // removed.
                ManagedObject.RemoveObject(child);
                mChildGameObjects.Remove(id);
            }
        }

        /// <summary>
        /// 移除和本物身相关的所有物体
        /// </summary>
        private void RemoveAllChild()
        {
            // Detaches and deactivates children whose names contain yingzi, JDGQ or SDMB_effect.
            // Their entries stay in the dictionary.
            foreach (string key in mChildGameObjects.Keys)
            {
                GameObject value = mChildGameObjects[key];
                if (value != null)
                {
                    if (value.name.Contains("yingzi") || value.name.Contains("JDGQ") || value.name.Contains("SDMB_effect"))
                    {
                        value.transform.parent = null;
                        value.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Child objects attached by AddChild, keyed by id, such as the "yingzi" shadow.
        /// </summary>
        private Dictionary<string, GameObject> mChildGameObjects = new Dictionary<string, GameObject>();
        //记录最后一次检测地表碰撞的坐标
        private float mLastCheckHeightPosX = 0;
        /// <summary>
        /// The Y field holds the world z from the last ground check, matching how
        /// ChangeCoordinateProperty writes it.
        /// </summary>
        private float mLastCheckHeightPosY = 0;
        /// <summary>
        /// Set by OnWeaponLoadCompleted once weapon loading has finished, whether or not any weapon
        /// was attached.
        /// </summary>
        private bool LoadReal3DWeaponOk = false;

        #region 动画
        /// <summary>
        /// 显示对象引用
        /// </summary>
        private Transform _Trans;

        private Rigidbody _RB;

        /// <summary>
        /// 角色怪物精灵的默认层名
        /// </summary>
        private string _DefaultLayerName = "Sprites";

        /// <summary>
        /// These private flags start false and nothing in this class sets them to true, so the
        /// fixed branches in Coordinate, Direction and Rotation depend on them being changed here.
        /// </summary>
        private bool IsFixedPosition = false;
        private bool IsFixedDirection = false;

        private Point FixedPosition = new Point();
        private int FixedDirection = 0;
        private Quaternion FixedRotation = new Quaternion();

        /// <summary>
        /// Releases caches held by any current model before a new one is composed.
        /// </summary>
        private void Load3DRes()
        {
            if (null != The3DGameObject)
                ManualReleaseAllCache(The3DGameObject);
            ComposeGameObject();
        }

        private void ComposeGameObject()
        {
            // The skeleton is chosen by Occupation from mData. Without one, nothing is loaded,
            // though Start still registers with RenderManager.
            ManagedSkeleton bodySkeleton = AldaRix.GameEngine.Logic.RoleSkeletonManager.LoadSkeleton(Occupation);

            if (!bodySkeleton)
            {
                return;
            }

            _the3DGameObject = bodySkeleton.gameObject;
            _Trans = _the3DGameObject.transform;
            _RB = _the3DGameObject.AddComponent<Rigidbody>();
            _RB.isKinematic = true;

            // 根据玩家当前衣服情况，加载玩家对象
            RoleLoaderData data = new RoleLoaderData();
            data.parent = _the3DGameObject;
            data.hideEffect = false;
            data.occupation = Occupation;
            data.roleSex = RoleSex;
            // This scale is applied as the model's localScale in OnRoleLoadCompleted.
            data.scale = Global.Data.StatueSpriteScale;

            //使用雕像角色的数据，战场中使用战报装备
            StatueRoleData targetData = null;
            if (Global.Data.StatueRoles.TryGetValue(RoleID, out targetData))
            {
                data.occupation = targetData.MyRoleDataMini.Occupation;
                data.roleSex = targetData.MyRoleDataMini.RoleSex;
                // On a battle map where the local player has a side of 1 or more, the statue shows
                // battle goods for its own side. In the WangZheXiaGu scene it shows that scene's
                // goods, and elsewhere its own equipment and wings.
                if (Global.IsBattleMap() && Global.Data.roleData.BattleWhichSide >= 1)
                {
                    data.InitBattleGoodsList(targetData.MyRoleDataMini.BattleWhichSide);
                }
                else if (Global.GetMapSceneUIClass() == SceneUIClasses.WangZheXiaGu)
                {
                    data.InitWZXGGoodsList(targetData.MyRoleDataMini.BattleWhichSide);
                }
                else
                {
                    data.goodsDataList = targetData.MyRoleDataMini.GoodsDataList;
                    data.wingData = targetData.MyRoleDataMini.MyWingData;
                    data.RoleEquipDir = targetData.MyRoleDataMini.RoleEquipPartDataDic;
                }
                // The surface list is copied in every case where a StatueRoles entry exists.
                data.surefaceList = targetData.MyRoleDataMini.surfaceList;
            }

            U3DUtils.ReplaceLayerInChildren(_the3DGameObject, UnityEngine.LayerMask.NameToLayer(_DefaultLayerName));

            Quaternion rotation = GSprite.GetQuaternionByDir(Direction);
            _Trans.rotation = rotation;

            // Kept in currentLoader so Destroy can stop the load before OnRoleLoadCompleted runs.
            currentLoader = new RoleResLoader(data, OnRoleLoadCompleted);
        }

        private RoleResLoader currentLoader;

        #endregion

        #region "角色模型外观"

        /// <summary>
        /// Returns the same object as BodyObject: the skeleton before loading completes and the
        /// loaded model afterwards.
        /// </summary>
        public override UnityEngine.GameObject The3DGameObject
        {
            get
            {
                return _the3DGameObject;
            }
        }
        #endregion
    }
}
