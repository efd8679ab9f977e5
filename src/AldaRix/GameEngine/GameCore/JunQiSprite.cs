/*
 * Client-side sprite for a JunQi entity, built from server-side JunQiData. The constructor stores
 * that data and derives a Character from it. Start loads the 3D model once and registers the
 * sprite for rendering. JunQiLoaderComplete then sets up components, colliders, ground height,
 * faction colours and the info display. Each frame, OnFrameRender eases the model toward the
 * target rotation, runs the death countdown, and otherwise drives the current animation clip. The
 * Action setter decides which action changes are accepted and hands them to ChangeAction and
 * ChangeAnimation, which only record the clip; UpdateAnimation plays it and reports clip ends
 * through EndAnimation. Decorations and extra child objects live in two name-keyed dictionaries
 * that Destroy tears down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Render;
using AldaRix.GameEngine.AssetManagement;
using Server.Data;
using GameServer.Logic;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.Interface;
using AldaRix.Drawing;
using AldaRix.Common;

namespace AldaRix.GameEngine.GameCore
{
    /// <summary>
    /// Most combat-related GSprite members here return constants and ignore writes. The state that
    /// matters is the action and animation state, the target rotation, the coordinate, and the
    /// loaded 3D object.
    /// </summary>
    public class JunQiSprite : GSprite
    {
        /// <summary>
        /// The data must be stored before CreateChatacter runs, because that method reads it
        /// through mData.
        /// </summary>
        public JunQiSprite(Server.Data.JunQiData data)
        {
            _mJunQiData = data;
            CreateChatacter();
        }

        //attribute
        private string _name;
        /// <summary>
        /// This value also becomes the name of the loaded GameObject in JunQiLoaderComplete, so set
        /// it before the load finishes.
        /// </summary>
        public override string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        public override int RoleID 
        {
            get;
            set;
        }

        /// <summary>
        /// This is the key into ConfigVO&lt;JunQiVO&gt; for both the resource name and the extra
        /// collider. It must be set before Start, otherwise the config lookup finds nothing and no
        /// model is loaded.
        /// </summary>
        private int _ExtensionID;
        public override int ExtensionID 
        {
            get
            {
                return this._ExtensionID;
            }
            set
            {
                this._ExtensionID = value;
            }
        }

        public override GSpriteTypes SpriteType
        {
            get;
            set;
        }

        private int _OldGridX = -1;
        public override int OldGridX 
        {
            get
            {
                return this._OldGridX;
            }
            set
            {
                this._OldGridX = value;
            }
        }

        private int _OldGridY = -1;
        public override int OldGridY
        {
            get
            {
                return this._OldGridY;
            }
            set
            {
                this._OldGridY = value;
            }
        }

        public override bool IsDeath 
        {
            get;
            set;
        }

        /// <summary>
        /// Returns false until the model has loaded. After that it reflects the GameObject's
        /// activeSelf, so it follows ShowObject and HideObject.
        /// </summary>
        public override bool Visible
        {
            get
            {
                if (null == _the3DGameObject)
                {
                    return false;
                }

                return _the3DGameObject.activeSelf;
            }
        }

        private string _VSName;
        /// <summary>
        /// Animation资源名字
        /// </summary>
        public override string VSName
        {
            get
            {
                return _VSName;
            }
            set
            {
                _VSName = value;
            }
        }

        /// <summary>
        /// Set to true only at the end of JunQiLoaderComplete, after every setup step has run.
        /// </summary>
        private bool LoadReal3DResOK = false;    //为了判断CastleNPC是否加载完毕而且成功
        private Animation mAnimation = null;
        /// <summary>
        /// Caches the Animation component on first access, once the model exists. Before loading it
        /// returns null, and every animation method checks this and returns early.
        /// </summary>
        public override Animation Animation
        {
            get
            {
                if (!mAnimation && _the3DGameObject)
                {
                    mAnimation = _the3DGameObject.GetComponent<Animation>();
                }

                return mAnimation;
            }
        }

        /// <summary>
        /// 是否显示名字
        /// </summary>
        public override bool SNameVisibile
        {
            get;
            set;
        }

        private Point mCoordinate = new Point();
        /// <summary>
        /// While IsFixedPosition is set, the incoming value is ignored in favour of FixedPosition.
        /// Either way ChangeCoordinateProperty runs on every assignment, even an unchanged one, so
        /// the transform moves and CoordinateChanged is raised.
        /// </summary>
        public override Point Coordinate
        {
            get
            {
                return mCoordinate;
            }

            set
            {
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

        private int _Direction = 0;
        /// <summary>
        /// 控制身体动作
        /// </summary>
        public override int Direction
        {
            get
            {
                return _Direction;
            }
            set
            {
                int oldDirection = _Direction;
                if (IsFixedDirection)
                {
                    _Direction = FixedDirection;
                    // Direction already returns FixedDirection at this point, so FixedRotation
                    // matches the fixed facing.
                    FixedRotation = GetQuaternionByDir(Direction);
                }
                else
                {
                    _Direction = Mathf.Clamp(value, 0, 7);
                }

                //确保 _Direction值是有变化的
                if (oldDirection != _Direction)
                {
                    _Rotation = GetQuaternionByDir(Direction);
                }
            }
        }

        private Quaternion _Rotation = Quaternion.identity;
        /// <summary>
        /// 控制朝向角度
        /// </summary>
        public override Quaternion Rotation
        {
            get
            {
                return _Rotation;
            }

            set
            {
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
        /// Negative angles are ignored. Non-negative ones go through Rotation, so a fixed direction
        /// still overrides them.
        /// </summary>
        public override int YAngle
        {
            get
            {
                return GetYAngle(this.Rotation);
            }
            set
            {

                if (value >= 0)
                {
                    this.Rotation = GetRotaionByAngle(value);
                }
            }
        }

        private double _MovingSpeed = 1.0;

        /// <summary>
        /// A temporary speed lasts MovingSpeedSeconds from MovingSpeedStartTicks, in milliseconds.
        /// For example, a start of 10000 with 3 seconds expires at 13000. The getter has a side
        /// effect: once that time passes it clears the start tick and resets the speed to 1.0.
        /// </summary>
        public override double MoveSpeed
        {
            get
            {
                if (this.MovingSpeedStartTicks <= 0)
                {
                    return this._MovingSpeed;
                }

                long tickCount = this.MovingSpeedStartTicks + (this.MovingSpeedSeconds * 1000);
                long currTick = Global.GetCorrectLocalTime();

                if (currTick >= tickCount)
                {
                    // 闪避时间到，恢复正常速度
                    this.MovingSpeedStartTicks = 0;
                    this._MovingSpeed = 1.0;
                    return this._MovingSpeed;
                }

                return this._MovingSpeed;
            }
            set
            {
                _MovingSpeed = value;
            }
        }

        private Server.Data.JunQiData _mJunQiData;
        /// <summary>
        /// Life values and loading choices (group index, faction, level, camps) are all read from
        /// this object.
        /// </summary>
        public Server.Data.JunQiData mData
        {
            get
            {
                return _mJunQiData;
            }
        }

        /// <summary>
        /// Always reads 0. Because of this, ChangeAction always takes its skill-animation branch
        /// for the Magic action.
        /// </summary>
        public override int CurrentMagic 
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public override void CheckAttackAction() { }

        /// <summary>
        /// Life-bar display goes through MonsterInfoManager's JunQi handling rather than any bar
        /// owned by this class.
        /// </summary>
        public override void ShowLifeBar()
        {
            MonsterInfoManager.Instance.UpdateJunQiLife(this, true);
        }

        public override void HideLifeBar()
        {
        }

        public override void RandomPlaySpriteSound(bool isFirstPlay = false) { }

        private GameServer.Logic.Character _targetCharacter = null;

        public override void InvokeBodyFlash() { }

        /// <summary>
        /// Always reads 0. The Action setter compares MagicID with -1, so with this getter every
        /// change to Injured is dropped there.
        /// </summary>
        public override int MagicID 
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Reports true regardless of state, and assignments are discarded.
        /// </summary>
        public override bool IsFighting 
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public override Point EnemyTarget
        {
            get
            {
                return Point.Empty;
            }
            set
            {
            }
        }

        public override double SpriteMoveSpeed
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public override int LockedSpriteID
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Monster 类型
        /// </summary>
        public override MonsterTypes MonsterType
        {
            get
            {
                return MonsterTypes.JunQi;
            }
        }

        /// <summary>
        /// 当前生命值
        /// </summary>
        public override double VLife
        {
            get
            {
                return mData.NewCurrentLifeV;
            }
        }

        /// <summary>
        /// 最大生命值
        /// </summary>
        public override double VLifeMax
        {
            get
            {
                return mData.NewMaxLifeV;
            }
        }

        public override GameServer.Logic.Character TargetCharacter
        {
            get
            {
                return _targetCharacter;
            }
        }

        /// <summary>
        /// Builds the Character returned by TargetCharacter, copying ID, level, TempCamp and Camp
        /// once. Later changes to mData are not mirrored into it.
        /// </summary>
        private void CreateChatacter()
        {
            _targetCharacter = new GameServer.Logic.Character();

            _targetCharacter.RoleID = mData.JunQiID;
            _targetCharacter.Level = mData.JunQiLevel;
            _targetCharacter.TempCamp = mData.TempCamp;
            _targetCharacter.Camp = mData.Camp;
        }

        private GActions _Action;
        /// <summary>
        /// /控制动作
        /// </summary>
        public override GActions Action
        {
            get
            {
                return this._Action;
            }
            set
            {
                if (this._Action != value)
                {
                    if (this._Action == GActions.Death)
                    {
                        //critical
                        //could not replace death
                        //this is very important 
                        return;
                    }

                    if (value == GActions.Injured)
                    {
                        if (MagicID != -1)
                        {
                            //如果在魔法施放的阶段是收不到 Injured 受伤的事件的            
                            return;
                        }
                    }

                    /// 如果前一个动作是受击动作，并且当前正在播放受击动作中，当前角色的移动动作将会被无视
                    if (_Action == GActions.Magic)
                    {
                        if (value == GActions.Walk || value == GActions.Run)
                        {
                            return;
                        }
                    }

                    // 只有死亡是一个特例
                    // 在死亡时会缓存之前的GActions状态
                    // 然后会影响Visible属性
                    GActions store = this._Action;
                    if (store == GActions.Death)
                    {
                        return;
                    }
                    // The new value is stored before ChangeAction runs, because ChangeAction
                    // chooses its clip from this.Action.
                    this._Action = value;
                    this.ChangeAction(store);
                }
                else
                {
                    // This same-value path lets EndAnimation re-assert PreAttack and restart its
                    // clip. For other sprite types or other actions, a repeated value does
                    // nothing.
                    if (SpriteType == GSpriteTypes.Monster && value == GActions.PreAttack)
                    {
                        if (this._Action == GActions.Death) //web_End 无法减生命 hack 
                        {
                            //critical
                            //could not replace death
                            //this is very important 
                            return;
                        }

                        GActions store = this._Action;
                        if (store == GActions.Death)
                        {
                            return;
                        }
                        this._Action = value;
                        this.ChangeAction(store);
                    }
                }
            }
        }

        /// <summary>
        /// Stays null until JunQiLoaderComplete runs, and is set back to null in Destroy. Most
        /// methods check it first.
        /// </summary>
        private GameObject _the3DGameObject = null;
        /// <summary>
        /// 与3DGameObject相关联
        /// 用来表现
        /// 一些显示
        /// 比如buff显示
        /// 玩家用脚行走转身
        /// 玩家节能行走转身
        /// 玩家播放动作
        /// </summary>
        public override GameObject The3DGameObject
        {
            get
            {
                return this._the3DGameObject;
            }
        }

        private Transform _Trans = null;
        private Rigidbody _RB = null;
        /// <summary>
        /// Decorations are keyed by their Name, while mChildGameObjects is keyed by the id passed
        /// to AddChild. The two collections are managed separately.
        /// </summary>
        private DictionaryView<string, GDecoration> ChildrenObjectsDict = new DictionaryView<string, GDecoration>();

        private Dictionary<string, GameObject> mChildGameObjects = new Dictionary<string, GameObject>();

        /// <summary>
        /// Stays at zero until the model loads, so GetOrigMeshSize returns Vector3.zero before
        /// then.
        /// </summary>
        private Vector3 MeshSize = Vector3.zero;

        /// <summary>
        /// 更新显示
        /// </summary>
        public override void Start()
        {
            if (this._Started)
            {
                return;
            }

            this._Started = true;
            Load3DRes();
            RenderManager.AddObject(this);
        }

        private bool _Started = false;

        /// <summary>
        /// Both flags start false. While they stay false, Coordinate, Direction and Rotation take
        /// the values assigned to them.
        /// </summary>
        private bool IsFixedPosition = false;   //是否固定位置
        private bool IsFixedDirection = false;  //是否固定朝向

        private Point FixedPosition = new Point();
        private int FixedDirection = 0;
        private Quaternion FixedRotation = Quaternion.identity;

        private int _VLevel;

        private RoleInfoDisplay mHiddenRoleInfoDisplay;

        private RoleInfoDisplay mRoleInfoDisplay;

        private MonsterInfoDisplay _MonsterInfoDisplay;

        /// <summary>
        /// Acts only on a loaded, inactive object. ShowObjectUpdateAnimation then disables the
        /// Animation component, and UpdateAnimation re-enables it on the next rendered frame.
        /// </summary>
        public override void ShowObject()
        {
            if (!this._the3DGameObject)
            {
                return;
            }

            if (this._the3DGameObject.activeSelf)
            {
                return;
            }

            this._the3DGameObject.SetActive(true);
            _Visiblity = true;

            ShowObjectUpdateAnimation();
        }

        private bool _Visiblity = true;

        /// <summary>
        /// Does nothing if nothing is loaded or the object is already hidden. It also clears
        /// _Visiblity.
        /// </summary>
        public override void HideObject()
        {
            if (!this._the3DGameObject)
            {
                return;
            }

            if (!this._the3DGameObject.activeSelf)
            {
                return;
            }

            this._the3DGameObject.SetActive(false);
            _Visiblity = false;
        }

        /// <summary>
        /// 玩家无通知之下突然被释放，
        /// 这时候怎么办
        /// </summary>
        public override void Destroy()
        {
            RemoveAllChild();

            RenderManager.RemoveObject(this);

            _Destroyed = true;
            if (null != currentLoader)
            {
                currentLoader.Stop();
            }

            if (mHiddenRoleInfoDisplay)
            {
                GameObject.Destroy(mHiddenRoleInfoDisplay.gameObject);
            }

            MonsterInfoManager.Instance.RemoveJunQiInfo(this);

            ClearAllNoParentChildrenObjects();

            if(null != _the3DGameObject)
            {
                GameObject.Destroy(_the3DGameObject);
                _the3DGameObject = null;
                _Trans = null;
            }
        }

        /// <summary>
        /// Slerp with t = deltaTime * 15 covers a fixed share of the remaining angle each frame. At
        /// 60 fps t is about 0.25, a quarter per frame. While the sprite is dead, ProcessDead
        /// returns true and animation updates stop.
        /// </summary>
        public override void OnFrameRender()
        {
            if (null != _Trans)
            {
                if (_Rotation != _Trans.rotation)
                {
                    _Trans.rotation = Quaternion.Slerp(_Trans.rotation, _Rotation,
                        Time.deltaTime * 15f);
                }
            }

            //处理死亡动作
            if (ProcessDead())
            {
                return;
            }

            UpdateAnimation();
        }

        private string _DefaultLayerName = "Sprites";

        /// <summary>
        /// The layer name is stored so that a model loading later also gets this layer in
        /// JunQiLoaderComplete. An already loaded model is updated right away.
        /// </summary>
        public override void ModifyLayers(string layerName, string[] ignoreList = null)
        {
            _DefaultLayerName = layerName;

            if (null != _the3DGameObject)
            {
                U3DUtils.ReplaceLayerInChildren(_the3DGameObject,
                    LayerMask.NameToLayer(_DefaultLayerName), ignoreList);
            }
        }

        public override Vector3 GetOrigMeshSize()
        {
            return MeshSize;
        }

        /// <summary>
        /// deathDelay is stamped only on the first transition to dead, so repeated calls do not
        /// push back the removal time. ProcessDead runs immediately rather than waiting for the
        /// next frame.
        /// </summary>
        public override void ExternalDeath()
        {
            if (Action != GActions.Death)
            {
                this.Action = GActions.Death;
            }
            if (!IsDeath)
            {
                deathDelay = Global.GetMyTimer();
            }
            IsDeath = true;
            ProcessDead();
        }

        /// <summary>
        /// Text appears at the model's world position. Calls made before the model has loaded are
        /// dropped.
        /// </summary>
        public override void AddHeadText(string text, DmgInfoType textType = DmgInfoType.Normal)
        {
            if (null != _the3DGameObject)
            {
                DamageInfoManager.Instance.AddDmgInfo(_the3DGameObject.transform.position,
                    textType, text);
            }
        }

        /// <summary>
        /// IsContinuePlay 函数
        /// 判断当前角色是否可以连续 攻击或者施法
        /// </summary>
        public override bool IsContinuePlay(GActions gActions)
        {
            if (!this.Animation)
            {
                return false;
            }

            if (gActions == GActions.Attack)
            {
                AnimationState attackState = this.Animation[mCurrentClipName];

                // The cast makes the null check use Unity's TrackedReference equality, which also
                // treats a missing clip state as null.
                if (null != (TrackedReference)attackState)
                {
                    return !this.Animation.IsPlaying(mCurrentClipName)              //已结束
                        || attackState.length - attackState.time <= attackState.length * 0.5f; //或即将结束
                }
            }
            else if (gActions == GActions.Magic)
            {
                AnimationState magicState = this.Animation[mCurrentClipName];

                if (null != (TrackedReference)magicState)
                {
                    return !this.Animation.IsPlaying(mCurrentClipName)            //已结束
                        || magicState.length - magicState.time <= magicState.length * 0.05f; //或即将结束
                }
            }

            return true;
        }

        /// <summary>
        /// A duplicate name is rejected with an assertion, except "UpLevel", whose dictionary entry
        /// is simply replaced. The parent is _Trans, which is null before loading. SetParentAgain
        /// re-parents these decorations once the model exists.
        /// </summary>
        public override void Add(GDecoration deco)
        {
            if (ChildrenObjectsDict.ContainsKey(deco.Name) && deco.Name != "UpLevel")
            {
                Global.AssertException(false, string.Format(Global.GetLang("GSprite.Add 函数执行重复的对象添加!")));
                return;
            }

            ChildrenObjectsDict[deco.Name] = deco;
            deco.Parent = this._Trans;
            deco.Tag = this;
        }

        /// <summary>
        /// The lookup uses the name only, but the decoration that was passed in is the one
        /// destroyed. Setting deco to null affects only the local parameter.
        /// </summary>
        public override void Remove(GDecoration deco)
        {
            if (!ChildrenObjectsDict.ContainsKey(deco.Name))
            {
                return;
            }

            ChildrenObjectsDict.Remove(deco.Name);
            deco.Destroy();
            deco = null;
        }

        /// <summary>
        /// Removes at most one decoration. A key containing fuzzyName wins immediately and stops
        /// the scan. A match on the name of the decoration's first child is remembered, but the
        /// scan keeps going, so a later match of either kind replaces it.
        /// </summary>
        public override void Remove(string fuzzyName)
        {
            if (string.IsNullOrEmpty(fuzzyName))
            {
                return;
            }

            string strFind = null;

            var enumerator = ChildrenObjectsDict.GetEnumerator();
            while (enumerator.MoveNext())
            {
                GDecoration deco = enumerator.Current.Value;

                if (deco.The3DGameObject
                    && deco.The3DGameObject.transform.childCount > 0
                    && deco.The3DGameObject.transform.GetChild(0).name.Contains(fuzzyName))
                {
                    strFind = enumerator.Current.Key;
                }

                if (enumerator.Current.Key.Contains(fuzzyName))
                {
                    strFind = enumerator.Current.Key;
                    break;
                }
            }

            if (strFind != null && ChildrenObjectsDict.ContainsKey(strFind))
            {
                ((GDecoration)ChildrenObjectsDict[strFind]).Destroy();
                ChildrenObjectsDict.Remove(strFind);
            }
        }

        public override IObject FindName(string name)
        {
            if (ChildrenObjectsDict.ContainsKey(name))
            {
                return (IObject)ChildrenObjectsDict[name];
            }

            return null;
        }

        /// <summary>
        /// An existing entry under the same id is replaced. The old object is deactivated if it is
        /// active and different from the new one, but it is not destroyed here.
        /// </summary>
        public override void AddChild(string id, GameObject obj)
        {
            GameObject chd = null;
            //是否已经存在
            if (mChildGameObjects.TryGetValue(id, out chd))
            {
                if (chd && (bool)chd.activeSelf && (GameObject)chd != (GameObject)obj)
                {
                    chd.SetActive(false);
                }
                mChildGameObjects.Remove(id);
            }

            mChildGameObjects.Add(id, obj);
        }

        /// <summary>
        /// The object is released through ManagedObject.RemoveObject rather than destroyed
        /// directly, and then forgotten. Unknown ids are ignored.
        /// </summary>
        public override void RemoveChild(string id)
        {
            GameObject go;
            if (mChildGameObjects.TryGetValue(id, out go))
            {
                ManagedObject.RemoveObject(go);
                mChildGameObjects.Remove(id);
            }
        }

        /// <summary>
        /// Only children whose names contain one of these substrings are detached from the parent
        /// and deactivated. Detaching them keeps Unity from destroying them along with the model.
        /// The dictionary itself is left unchanged.
        /// </summary>
        private void RemoveAllChild()
        {
            Dictionary<string, GameObject>.Enumerator iter = mChildGameObjects.GetEnumerator();
            while (iter.MoveNext())
            {
                string strName = iter.Current.Key;
                GameObject childObject = mChildGameObjects[strName];
                if(null != childObject)
                {
                    if (childObject.name.Contains("yingzi") || childObject.name.Contains("JDGQ") || childObject.name.Contains("SDMB_effect"))
                    {
                        childObject.transform.parent = null;
                        childObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// 称号visible
        /// </summary>
        /// <param name="visible"></param>
        public override void SetRoleInfoChengHaoVisble(bool visible)
        {
            if (mRoleInfoDisplay)
            {
                mRoleInfoDisplay.SetImgVisibility(visible);
            }
        }

        public override void SetRoleHeadVisble(bool show)
        {
            if (mRoleInfoDisplay)
            {
                mRoleInfoDisplay.SetImgVisble(show);
            }
        }

        /// <summary>
        /// Map coordinates are scaled by 0.01 into x and z, and the current height is kept. For
        /// example, (500, 300) becomes (5, y, 3). Move3D then corrects the height.
        /// CoordinateChanged is raised even before the model has loaded.
        /// </summary>
        private void ChangeCoordinateProperty()
        {
            if (null != _Trans)
            {
                Vector3 newPos = new Vector3(mCoordinate.X * 0.01f, _Trans.localPosition.y, mCoordinate.Y * 0.01f);
                Move3D(newPos - _Trans.localPosition, newPos);
            }

            if (CoordinateChanged != null)
            {
                CoordinateChanged(this);
            }
        }

        /// <summary>
        /// For ordinary actions, the clip name and wrap mode come from SpriteBodyManager, which
        /// uses the safe-region flag. Passing this as gSprite enables the Monster-only timing rules
        /// in ChangeAnimation. The Magic action uses the skill clip with ClampForever, so
        /// UpdateAnimation treats it as a one-shot clip.
        /// </summary>
        private void ChangeAction(GActions oldAction)
        {
            if (this.Animation)
            {
                if (this.Action != GActions.Magic || this.CurrentMagic < 0)
                {
                    WrapMode wrapMode = WrapMode.Loop;
                    string strAction = SpriteBodyManager.GetActionName(this, this.Action,
                        this.IsInSafeRegion, out wrapMode);
                    bool OnlyPlayOnce = false;

                    ChangeAnimation(strAction, wrapMode, OnlyPlayOnce, this);

                }
                else
                {
                    WrapMode wrapMode = WrapMode.ClampForever;
                    string skillAction = MagicInfoVO.GetSkillActionName(this.CurrentMagic);

                    ChangeAnimation(skillAction, wrapMode, false);
                }
            }
        }

        /// <summary>
        /// Called once the transform exists, so decorations added earlier with a null parent get
        /// attached to the model.
        /// </summary>
        private void SetParentAgain(Transform parent)
        {
            var enumerator = ChildrenObjectsDict.GetEnumerator();
            while (enumerator.MoveNext())
            {
                GDecoration chd = enumerator.Current.Value;
                if (chd != null)
                {
                    chd.Parent = parent;
                    chd.Tag = this;
                }
            }
        }

        /// <summary>
        /// Destroys every decoration and empties the dictionary. Destroy relies on this so that no
        /// decoration outlives the sprite.
        /// </summary>
        private void ClearAllNoParentChildrenObjects()
        {
            var enumerator = ChildrenObjectsDict.GetEnumerator();
            while (enumerator.MoveNext())
            {
                GDecoration childDecoration = enumerator.Current.Value;
                if (childDecoration != null)
                {
                    childDecoration.Destroy();
                }
            }
            ChildrenObjectsDict.Clear();
        }


        private bool IsGround = false;

        private float tempX = 0.0f;
        private float tempY = 0.0f;
        /// <summary>
        /// The offset is applied first. The ground is sampled again only after the sprite moves at
        /// least 0.2 on x or z from the last snapped point. For example, with a last snapped x of
        /// 3.0, a move to 3.15 is skipped and a move to 3.25 resamples. A result of Vector3.zero
        /// counts as no ground found, so the height and the snapped point are left unchanged.
        /// </summary>
        private void Move3D(Vector3 offset, Vector3 newPos)
        {
            if (null == _Trans)
            {
                return;
            }

            _Trans.localPosition += offset;

            float range = 0.2f;
            //人物没有移动超过）

            Vector3 newVec = Vector3.zero;

            if (Mathf.Abs(_Trans.localPosition.x - tempX) < range && Mathf.Abs(_Trans.localPosition.z - tempY) < range)
            {
                return;
            }

            Vector3 vec = _Trans.position;
            //获取一个具有一定高度的 待测世界坐标点，并通知引擎的底层来获取这个坐标点所处的世界坐标点
            newVec = Global.GetGroundPos(vec.x, _Trans.position.z, 50f);

            if (newVec != Vector3.zero)
            {
                //重置精灵的位置
                _Trans.localPosition = new Vector3(_Trans.localPosition.x, newVec.y, _Trans.localPosition.z);

                tempY = _Trans.localPosition.z;
                tempX = _Trans.localPosition.x;
            }
        }

        /// <summary>
        /// 强制到快速下落
        /// </summary>
        private void ForceToQuickFall()
        {
            if (null == _Trans)
            {
                return;
            }

            if (!Global.CurrentMapData.OnObstruction(this.Coordinate))
            {
                return;
            }

            _Trans.localPosition = new Vector3(_Trans.localPosition.x,
                _Trans.localPosition.y - Time.deltaTime * 5, _Trans.localPosition.z);
        }

        private int deathDelay = 0;
        /// <summary>
        /// Returns true for the whole time the sprite is dead, which blocks animation updates. Once
        /// 3000 ms have passed since deathDelay, it removes the lock decoration, raises SpriteDead
        /// and asks SpriteBodyManager to remove the sprite. For example, with a delay stamp of
        /// 10000, nothing happens at 12999 and this runs at 13000.
        /// </summary>
        private bool ProcessDead()
        {
            if (this.IsDeath)
            {
                int IDeathInterval = 3000;

                int ticks = Global.GetMyTimer() - deathDelay;
                if (ticks >= IDeathInterval)
                {
                    SetLockedDeco(false);

                    if (SpriteDead != null)
                        SpriteDead(this, new EventArgs());

                    SpriteBodyManager.RemoveObject(this, true);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Locking adds one "lockedDeco", chosen between two decoration ids by Global.IsOpposition
        /// against the leader and the map's PK mode. It is skipped if one already exists. Unlocking
        /// hands that decoration to SpriteBodyManager for removal.
        /// </summary>
        private void SetLockedDeco(Boolean locked)
        {
            if (locked)
            {
                if (FindName("lockedDeco") == null)
                {
                    int locked_Deco = !Global.IsOpposition(Global.Data.GameScene.Leader, this,
                        false, Global.Data.GameScene.CurrentMapData.PKMode) ? 30 : 31;
                    GDecoration deco = Global.GetDecoration(locked_Deco, new Point());
                    if (deco != null)
                    {
                        deco.Name = "lockedDeco";
                        this.Add(deco);
                    }
                }
            }
            else
            {
                GDecoration deco = FindName("lockedDeco") as GDecoration;
                if (deco != null)
                {
                    SpriteBodyManager.RemoveObject(deco, true);
                }
            }
        }

        /// <summary>
        /// A null result is ignored. Otherwise the effect is stored under its asset name, so a
        /// later load with the same name replaces it through AddChild.
        /// </summary>
        private void OnQiZhiEffectLoadComplete(ChildResLoaderData data, GameObject g)
        {
            if (null == g)
            {
                return;
            }
            AddChild(data.assetName, g);
        }

        private JunQiResLoader currentLoader = null;
        private bool _Destroyed = false;

        private void Load3DRes()
        {
            ComposeJunQi();
        }

        private void DisplayAnimationComponent()
        {
            Animation animation = _the3DGameObject.GetComponent<Animation>();
            if (null != animation)
            {
                if (!animation.enabled)
                {
                    animation.enabled = true;
                }
            }
        }
        /// <summary>
        /// ResName holds variants separated by '|', and JunQiGroupIndex picks one. With "a|b|c",
        /// index 1 gives "b", while index 5 is out of range and falls back to "a". With no config
        /// entry for ExtensionID, nothing is loaded.
        /// </summary>
        private void ComposeJunQi()
        {
            GameObject goJunQiLoader = new GameObject("TempJunQiLoader");

            if (null != goJunQiLoader)
            {
                JunQiVO data = ConfigVO<JunQiVO>.Instance.GetData(ExtensionID);
                if(data != null)
                {
                    string[] reses = data.ResName.Split('|');
                    string resname = string.Empty;
                    if(reses.Length > mData.JunQiGroupIndex)
                    {
                        resname = reses[mData.JunQiGroupIndex];
                    }
                    else
                    {
                        resname = reses[0];
                    }
                    U3DUtils.LoadJunQiRes(goJunQiLoader, resname, this.JunQiLoaderComplete);
                }
            }
        }

        public override GameObject BodyObject
        {
            get
            {
                return _the3DGameObject;
            }
        }

        /// <summary>
        /// A null result leaves the sprite without a model. If Destroy already ran, the new object
        /// is destroyed straight away.
        /// </summary>
        private void JunQiLoaderComplete(JunQiLoaderData data, GameObject go)
        {
            if (null == go)
            {
                return;
            }

            if (_Destroyed)
            {
                GameObject.Destroy(go);
                return;
            }

            _the3DGameObject = go;

            string bundleID = MuAssetManager.GetBundleID("Decoration", "yingzi");
            U3DUtils.LoadChildRes("yingzi", bundleID, go, new Vector3(0, 0.05f, 0), 1, -1, null);

            OwnerTypeManager ownerTypeMgr = null;

            ownerTypeMgr = _the3DGameObject.AddComponent<OwnerTypeManager>();
            ownerTypeMgr.OwnerObject = this;
            _Trans = _the3DGameObject.transform;
            // The Rigidbody is kinematic, so physics never moves the model; position comes only
            // from Coordinate and Move3D.
            _RB = _the3DGameObject.AddComponent<Rigidbody>();
            _RB.isKinematic = true;

            //精灵碰撞盒
            U3DUtils.AddBoxCollider(_the3DGameObject, new Vector3(0, 1.2f, 0), new Vector3(0.75f, 2.4f, 0.75f), true);

            //加载碰撞盒
            string strCollide = string.Empty;
            // Besides the default box, the config can add a second box given as "x,y,z;x,y,z". Its
            // two vectors are passed in the same positions as the default box's two vectors. Any
            // string that does not split into exactly two parts is ignored.
            JunQiVO vo = ConfigVO<JunQiVO>.Instance.GetData(ExtensionID);
            if(vo != null)
            {
                strCollide = vo.Collide;
            }
            if (!string.IsNullOrEmpty(strCollide))
            {
                string[] param = strCollide.Split(';');
                if (param.Length == 2)
                {
                    string[] firstParam = param[0].Split(',');
                    Vector3 pos1 = new Vector3(Convert.ToSingle(firstParam[0]), Convert.ToSingle(firstParam[1]), Convert.ToSingle(firstParam[2]));

                    string[] secondParam = param[1].Split(',');
                    Vector3 pos2 = new Vector3(Convert.ToSingle(secondParam[0]), Convert.ToSingle(secondParam[1]), Convert.ToSingle(secondParam[2]));

                    //精灵碰撞盒
                    U3DUtils.AddBoxCollider(_the3DGameObject, pos1, pos2, true);
                }
            }

            // The initial placement uses ground height at the scaled coordinate. Later moves go
            // through Move3D instead.
            Vector3 vec = Global.GetGroundPos(mCoordinate.X * 0.01f, mCoordinate.Y * 0.01f, 0);
            _Trans.localPosition = vec;
            go.name = this.Name;

            // Sprites whose BHID matches the player's faction get a green name and the teammate
            // blood style; all others get the enemy style.
            if(mData.BHID == Global.Data.roleData.Faction)
            {
                NameColor = Color.green;
                BloodColor = BloodColorStyle.Teamate;
            }
            else
            {
                NameColor = Color.red;
                BloodColor = BloodColorStyle.Enemy;
            }

            MonsterInfoManager.Instance.ShowJunQiInfo(this);

            U3DUtils.ReplaceLayerInChildren(go,
                LayerMask.NameToLayer(_DefaultLayerName));

            MeshSize = U3DUtils.GetMeshSize(go.transform);

            // The rotation is set directly here so the model does not visibly turn from identity
            // on its first frames.
            Quaternion quat = GSprite.GetQuaternionByDir(Direction);
            _Trans.rotation = quat;
            LoadReal3DResOK = true;

            // Must come after _Trans is assigned, because decorations added before loading were
            // parented to null.
            SetParentAgain(this._Trans);

            //加载色调
            U3DUtils.LoadRoleShaderAgain(go);
        }

        /// <summary>
        /// Acts only for Monster-type sprites, and only for the two ExtensionID checks below. It
        /// deactivates a scene object found by path, if one exists.
        /// </summary>
        private void HandleSpriteResComplete(GameObject go)
        {
            if (SpriteType == GSpriteTypes.Monster)
            {
                if (Global.IsBloodCastleChengMen(ExtensionID))
                {
                    GameObject chenMenGameObject = U3DUtils.FindGameObjectByName(null, "/Sprites/Monster_chenbaomen");
                    if (null != chenMenGameObject)
                    {
                        chenMenGameObject.SetActive(false);
                    }
                }
                else if (Global.IsBloodCastleLingGuan(ExtensionID))
                {
                    GameObject lingGuanGameObject = U3DUtils.FindGameObjectByName(null, "/Sprites/19_xscb_common_shuijinguancai_001");
                    if (null != lingGuanGameObject)
                    {
                        lingGuanGameObject.SetActive(false);
                    }
                }
            }
        }
        //animation优化

        public float CrossFadeTime = 0.15f;

        /// <summary>
        /// This is the clip that UpdateAnimation plays and IsContinuePlay inspects. ChangeAnimation
        /// sets it to "Stand" when the requested clip does not exist.
        /// </summary>
        private string mCurrentClipName;
        private string NpcNextAnim = "Stand";
        private WrapMode NpcTempWrapMode = WrapMode.Loop;
        private int TotalAnimationCount = 0;
        private bool OnceLoop = false;
        private bool IsNpc = false;
        private bool NpcTempOnceLoop = false;

        /// <summary>
        /// Does not play anything. It records the clip, sets the wrap mode, resets the play counter
        /// and stores OnceLoop, and UpdateAnimation does the playing. For a Monster attack,
        /// animTime is the fraction to start from: length 1.2 with 0.5 starts at 0.6 and stops the
        /// previous clip. A non-boss Injured clip is capped at half its length.
        /// </summary>
        private void ChangeAnimation(string animationName,
            WrapMode wrapMode = WrapMode.Loop,
            bool onceLoop = false,
            GSprite gSprite = null,
            float animTime = 0
            )
        {
            if (!this.Animation)
            {
                return;
            }

            AnimationState newClip = this.Animation[animationName];
            if (null != gSprite
                && null != (TrackedReference)newClip
                && gSprite.SpriteType == GSpriteTypes.Monster)
            {
                if (gSprite.Action == GActions.Death)
                {
                    CrossFadeTime = 0.0f;
                }
                else if (gSprite.Action == GActions.Attack)
                {
                    newClip.time = animTime != 0
                            ?
                            newClip.length * animTime
                            : 0;
                    if (newClip.time > 0)
                    {
                        this.Animation.Stop(mCurrentClipName);
                    }
                }
                else if (gSprite.Action == GActions.Injured)
                {
                    // Boss Monster 受击的时候将不中断攻击动作
                    if (!gSprite.IsBossType)
                    {
                        float r = newClip.length * 0.5f;
                        if (newClip.time >= r)
                        {
                            newClip.time = r;
                        }
                    }
                }
            }

            mCurrentClipName = null == (TrackedReference)newClip ? "Stand" : animationName;
            this.Animation.wrapMode = wrapMode;
            this.TotalAnimationCount = 0;
            this.OnceLoop = onceLoop;
        }

        /// <summary>
        /// Reads the component into the cache again and crossfades to the recorded clip, if one
        /// exists.
        /// </summary>
        private void InitAnimation()
        {
            if (!this._the3DGameObject)
            {
                return;
            }

            mAnimation = _the3DGameObject.GetComponent<Animation>();
            if (this.Animation == null)
            {
                return;
            }

            this.Animation.wrapMode = WrapMode.Loop;
            if (string.IsNullOrEmpty(mCurrentClipName))
            {
                return;
            }

            if (null != (TrackedReference)this.Animation[mCurrentClipName])
            {
                this.Animation.CrossFade(mCurrentClipName);
            }
        }

        /// <summary>
        /// Disabling the component here lets UpdateAnimation re-enable it and restart playback
        /// after the object is shown again.
        /// </summary>
        public void ShowObjectUpdateAnimation()
        {
            if (!this.Animation)
            {
                return;
            }

            if (string.IsNullOrEmpty(mCurrentClipName))
            {
                //关键数据没有找到
                return;
            }

            this.Animation.enabled = false;
        }

        /// <summary>
        /// Acts when the clip has stopped or has reached its end window. A ClampForever clip counts
        /// plays: the first trigger prepares it and crossfades, the next one fires EndAnimation
        /// once and sets the counter to int.MaxValue, and after that it returns. A looping clip
        /// with OnceLoop fires EndAnimation and re-prepares it on every frame that falls inside the
        /// end window.
        /// </summary>
        private void UpdateAnimation()
        {
            if (string.IsNullOrEmpty(mCurrentClipName) || !this.Animation)
            {
                //关键数据没有找到
                return;
            }

            AnimationState animState = this.Animation[mCurrentClipName];
            if (null == (TrackedReference)animState)
            {
                //关键数据没有找到
                return;
            }

            if (!this.Animation.enabled)
            {
                this.Animation.enabled = true;
            }
            if (!this.Animation.IsPlaying(mCurrentClipName) || animState.length - animState.time <= animState.length * CrossFadeTime)
            {
                if (this.Animation.wrapMode == WrapMode.ClampForever)
                {
                    //只进行一次的切换状态
                    if (this.TotalAnimationCount > 0)
                    {
                        if (TotalAnimationCount == 1)  //不是每帧来一次
                        {
                            this.TotalAnimationCount = int.MaxValue;
                            this.EndAnimation(this, new EventArgs());
                        }

                        return;
                    }
                    this.PrepareAnimation(this, new EventArgs());
                    this.PlayingAnimation(this, new EventArgs());
                }
                else if (OnceLoop)
                {
                    this.PrepareAnimation(this, new EventArgs());
                    this.PlayingAnimation(this, new EventArgs());
                }

                this.TotalAnimationCount += 1;
                if (null != (TrackedReference)this.Animation[mCurrentClipName])
                {
                    //如果不存在这个动画剪辑就不需要播放了
                    this.Animation.CrossFade(mCurrentClipName, 0.15f);
                }
            }
            else
            {
                if (OnceLoop && animState.length - animState.time <= animState.length * CrossFadeTime)
                {
                    //关键帧
                    EndAnimation(this, new EventArgs());
                    PrepareAnimation(this, new EventArgs());
                    PlayingAnimation(this, new EventArgs());
                }
            }
        }

        private void PrepareAnimation(object sender, EventArgs args)
        {
            switch (this._Action)
            {
                case GActions.Attack:
                    break;

                case GActions.Magic:
                    break;

                case GActions.Injured:
                    break;

                case GActions.Death:
                    break;
            }
        }

        private void PlayingAnimation(object sender, EventArgs args)
        {
            switch (this._Action)
            {
                case GActions.Attack:
                    break;

                case GActions.Magic:
                    break;

                case GActions.Injured:
                    break;

                case GActions.Death:
                    break;
            }
        }

        /// <summary>
        /// Turns a finished clip into a follow-up. IdleStand and Injured return to Stand. PreAttack
        /// re-asserts itself, which restarts only for Monster sprites, and notifies. Attack, Magic
        /// and the listed gesture actions raise SpriteChangeAction. Death stamps the timer once so
        /// that ProcessDead starts its countdown.
        /// </summary>
        private void EndAnimation(object sender, EventArgs args)
        {
            switch (this._Action)
            {
                // 点击产生的动作
                // 非战斗状态下按下鼠标左键是移动，否则将会有一个攻击动作
                case GActions.PreAttack:
                    {
                        this.Action = GActions.PreAttack;

                        //切换动作状态 （新的需要优化的地方）
                        if (SpriteChangeAction != null)
                            SpriteChangeAction(this, new SpriteChangeActionEventArgs() { Action = (int)GActions.PreAttack });
                    }
                    break;

                // 待机动作
                case GActions.IdleStand:
                    {
                        this.Action = GActions.Stand;
                    }
                    break;

                // 攻击动作
                case GActions.Attack:
                    {
                        //切换动作状态 （新的需要优化的地方）
                        if (SpriteChangeAction != null)
                            SpriteChangeAction(this, new SpriteChangeActionEventArgs() { Action = (int)GActions.Attack });
                    }
                    break;

                // 魔法动作
                case GActions.Magic:
                    {
                        //切换动作状态 （新的需要优化的地方）
                        if (SpriteChangeAction != null)
                            SpriteChangeAction(this, new SpriteChangeActionEventArgs() { Action = (int)GActions.Magic });
                    }
                    break;

                // 受击动作
                case GActions.Injured:
                    {
                        this.Action = GActions.Stand;
                    }
                    break;

                // 死亡
                case GActions.Death:
                    {
                        // The check prevents a second end-of-clip event from restarting the 3000
                        // ms removal delay set by ExternalDeath or by an earlier pass.
                        if (!this.IsDeath)
                        {
                            this.IsDeath = true;
                            deathDelay = Global.GetMyTimer();
                        }
                    }
                    break;

                case GActions.Collect:
                case GActions.Wenhao:
                case GActions.Genwolai:
                case GActions.Guzhang:
                case GActions.Huanhu:
                case GActions.Jushang:
                case GActions.Xingli:
                case GActions.Chongfeng:
                case GActions.Mobai:
                case GActions.Tiaoxin:
                case GActions.Zuoxia:
                case GActions.Shuijiao:
                case GActions.Plant:
                    {
                        //切换动作状态 （新的需要优化的地方）
                        if (SpriteChangeAction != null)
                            SpriteChangeAction(this, new SpriteChangeActionEventArgs() { Action = (int)_Action });
                    }
                    break;

                case GActions.Italic:
                case GActions.ZS_Orz:
                case GActions.GS_Orz:
                case GActions.FS_Orz:
                case GActions.MJ_Orz:
                case GActions.ChuanGong:
                    break;

                default:
                    break;
            }
        }
    }
}
