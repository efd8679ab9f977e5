/*
 * Drives a non-player character in a Unity scene, from its root object and trigger collider to its
 * body model, which is loaded asynchronously from NPC configuration. Start builds the root through
 * CreateRootObject and then starts the body load in ComposeNPC. When the body arrives,
 * OnNPCLoadCompleted attaches it and adds the flag effect, the info-bar entry, the looping talk
 * sound and the wing. The root fields _the3DGameObject and _Trans, and the mVisible flag, are
 * shared by every load callback, so a model that arrives late still follows the current hidden
 * state. ExtensionID, Coordinate and Direction should be set before Start, because the root's
 * collider, ground position and rotation are read from them once. Each frame, OnFrameRender eases
 * the rotation, plays the timed sound and drops finished actions back to Stand.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.Render;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;

namespace AldaRix.GameEngine.GameCore
{
    //NPC精灵类
    public class NpcSprite : GSprite
    {
        public NpcSprite()
            : base()
        {

        }

        #region GSprite基类

        /// <summary>
        /// Layer that the body, the wing and the loader data are all moved to, looked up by name
        /// through LayerMask.NameToLayer.
        /// </summary>
        private static readonly string DefaultLayerName = "Sprites";
        private string _name;
        /// <summary>
        /// 精灵的名称
        /// </summary>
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
        /// 精灵ID
        /// </summary>
        public override int RoleID
        {
            get;
            set;
        }
        /// <summary>
        /// 精灵类型
        /// </summary>
        public override GSpriteTypes SpriteType
        {
            get
            {
                return GSpriteTypes.NPC;
            }
        }
        /// <summary>
        /// Starts at -1, a value no real grid cell uses, so the first grid update always counts as
        /// a change.
        /// </summary>
        private int _OldGridX = -1;
        /// <summary>
        /// 旧的格子坐标X
        /// </summary>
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
        /// <summary>
        /// 旧的格子坐标Y
        /// </summary>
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
        /// <summary>
        /// 是否死亡
        /// </summary>
        public override bool IsDeath
        {
            get;
            set;
        }

        /// <summary>
        /// NPC不支持
        /// </summary>
        public override GameServer.Logic.Character TargetCharacter
        {
            get;
            set;
        }
        /// <summary>
        /// Actual shown/hidden state. It starts false, and Start overwrites it with the scene's
        /// monster-visibility setting before the body load begins.
        /// </summary>
        private bool mVisible = false;
        private bool _Visiblity = true;
        /// <summary>
        /// 是否可显示
        /// </summary>
        public override bool Visible
        {
            get
            {
                return mVisible;
            }
        }
        private string _VSName;
        /// <summary>
        /// 逻辑数据的名称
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
        /// Cached Animator. The animator getter fills it lazily from the root, and
        /// OnNPCLoadCompleted later replaces it with the body model's Animator.
        /// </summary>
        private Animator mAnimator;
        /// <summary>
        /// Wrapper built around the body's Animator once the model loads. While it is null,
        /// ChangeAction and ProcessIdleAction do nothing.
        /// </summary>
        private TMAnimatorCtrl AnimatorCtl;
        public override Animator animator
        {
            get
            {
                // Fetches the component only once, on the first read after the root exists; a null
                // result is retried on the next read.
                if (null == mAnimator && null != _the3DGameObject)
                {
                    mAnimator = _the3DGameObject.GetComponent<Animator>();
                }
                return mAnimator;
            }
        }

        public override bool OnHorse
        {
            get
            {
                return false;
            }
        }

        private int _CurrentMagic = -1;
        /// <summary>
        /// NPC逻辑不需要当前的魔法ID
        /// </summary>
        public override int CurrentMagic
        {
            get
            {
                return _CurrentMagic;
            }
            set
            {
                _CurrentMagic = value;
            }
        }

        /// <summary>
        /// Lock flags set by the ExtensionID setter. While set, the Coordinate, Direction and
        /// Rotation setters ignore incoming values and reapply the fixed ones.
        /// </summary>
        private bool IsFixedPosition;
        private bool IsFixedDirection;
        private Drawing.Point FixedPosition;
        private int FixedDirection;
        private Quaternion FixedRotation;

        private int _ExtensionID = -1;
        /// <summary>
        /// 精灵的扩展ID
        /// </summary>
        public override int ExtensionID
        {
            get
            {
                return _ExtensionID;
            }
            set
            {
                _ExtensionID = value;
                // IDs 9000004 to 9000007 inclusive lock both position and direction. The position
                // comes from the HolyGrailVO entry whose MonsterID equals this ID.
                if(_ExtensionID >= 9000004 && _ExtensionID <= 9000007)
                {
                    // The flags are set before Direction is assigned below, so the Direction
                    // setter already takes its fixed branch and stores FixedDirection.
                    IsFixedDirection = true;
                    IsFixedPosition = true;
                    FixedDirection = 2;
                    DictionaryView<int, HolyGrailVO> dict = ConfigVO<HolyGrailVO>.Instance.GetData();
                    foreach (var vo in dict)
                    {
                        if (vo.Value.MonsterID == ExtensionID)
                        {
                            int x = dict[vo.Key].PosX;
                            int y = dict[vo.Key].PosY;
                            // Writes mCoordinate directly instead of using the Coordinate setter,
                            // so ChangeCoordinateProperty does not run here; the root, if already
                            // built, moves only on the next Coordinate assignment. If no entry
                            // matches, FixedPosition keeps its previous value.
                            mCoordinate = new Drawing.Point(x, y);
                            FixedPosition = mCoordinate;
                            Direction = FixedDirection;
                            break;
                        }
                    }
                }
                else if (Global.IsLangHunYaoSai(_ExtensionID))
                {
                    // This branch locks only the direction to 4; IsFixedPosition is left as it
                    // was.
                    IsFixedDirection = true;
                    FixedDirection = 4;
                    Direction = FixedDirection;
                }
                else
                {
                    IsFixedDirection = false;
                    IsFixedPosition = false;
                }
            }
        }
        private string _PlaySoundURL;
        /// <summary>
        /// 精灵时常播放的声音地址
        /// </summary>
        public override string PlaySoundURL
        {
            get
            {
                return _PlaySoundURL;
            }
            set
            {
                _PlaySoundURL = value;
            }
        }

        public override void SetRoleHeadVisble(bool show)
        {

        }

        /// <summary>
        /// NPC任务状态
        /// 由客户端自己管理
        /// </summary>
        public override NPCTaskStates NPCTaskState
        {
            get;
            set;
        }
        private string[] _PlayNpcTalkSoundURLs;
        /// <summary>
        /// NPC说话方块数组
        /// </summary>
        public override string[] PlayNpcTalkSoundURLs
        {
            get
            {
                return _PlayNpcTalkSoundURLs;
            }
            set
            {
                _PlayNpcTalkSoundURLs = value;
            }
        }
        private Drawing.Point mCoordinate = new Drawing.Point();
        /// <summary>
        /// NPC的坐标
        /// </summary>
        public override Drawing.Point Coordinate
        {
            get
            {
                return mCoordinate;
            }
            set
            {
                // With a fixed position, any assigned value is replaced by FixedPosition, and the
                // root is still re-grounded through ChangeCoordinateProperty.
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

        public byte initalDir = 0;
        private int _Direction;
        /// <summary>
        /// NPC的方向
        /// </summary>
        public override int Direction
        {
            get
            {
                return _Direction;
            }
            set
            {
                var oldDirection = _Direction;
                // Fixed direction: the stored value is forced to FixedDirection, and FixedRotation
                // is refreshed so the Rotation setter can return it.
                if (IsFixedDirection)
                {
                    _Direction = FixedDirection;
                    FixedRotation = GSprite.GetQuaternionByDir(Direction);
                }
                else
                {
                    // Free directions are limited to the eight values 0 to 7; for example, 9
                    // becomes 7 and -1 becomes 0.
                    _Direction = Mathf.Clamp(value, 0, 7);
                }

                // The target rotation is rebuilt only when the stored direction actually changed.
                // OnFrameRender then turns the transform toward it gradually.
                if (oldDirection != _Direction)
                {
                    _Rotation = GSprite.GetQuaternionByDir(Direction);
                }
            }
        }
        private Quaternion _Rotation = Quaternion.identity;
        /// <summary>
        /// NPC的旋转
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
        /// NPC的旋转角度
        /// </summary>
        public override int YAngle { get; set; }

        private GActions _Action;
        /// <summary>
        /// NPC动作状态
        /// </summary>
        public override GActions Action
        {
            get
            {
                return _Action;
            }
            set
            {
                // Only a real change replays a clip. Re-assigning the current action is ignored,
                // which is why OnNPCLoadCompleted calls ChangeAction directly.
                if (_Action != value)
                {
                    _Action = value;

                    ChangeAction(_Action);
                }
            }
        }
        private GameObject _the3DGameObject;
        private Transform _Trans;
        /// <summary>
        /// 精灵的3D对象
        /// </summary>
        public override GameObject The3DGameObject
        {
            get
            {
                return _the3DGameObject;
            }
        }

        private bool _Started;
        private float tempX;
        private float tempY;
        private MonsterNPCResLoader currentLoader;
        /// <summary>
        /// Decorations keyed by their Name. Add refuses duplicate keys except "UpLevel", which
        /// overwrites.
        /// </summary>
        private DictionaryView<string, GDecoration> ChildrenObjectsDict = new DictionaryView<string, GDecoration>();
        private Vector3 MeshSize = Vector3.zero;
        private long _LastPlaySpriteSoundTicks;
        /// <summary>
        /// Interval between timed talk sounds; -1 disables PlaySpriteSoundSlotTime until a sound
        /// URL is set at load time.
        /// </summary>
        private long _NpcSoundTicksSlot = -1;
        private string _NpcPlayingMusicFile = string.Empty;

        //---------在GSprite基类中增加的函数------在此实现-------
        /// <summary>
        /// 启动
        /// </summary>
        public override void Start()
        {
            // Guard so that repeated Start calls do not create a second root or start a second
            // body load.
            if (_Started)
            {
                return;
            }
            // The root must exist before ComposeNPC, because OnNPCLoadCompleted parents the body
            // under _the3DGameObject.
            CreateRootObject();
            _Started = true;

            // Read before the body load starts, so the load callbacks can disable renderers when
            // the NPC begins hidden.
            mVisible = Global.Data.GameScene.IsMonsterVisible;
            ComposeNPC();

            //添加阴影
            U3DUtils.LoadChildRes("yingzi", MuAssetManager.GetBundleID("Decoration", "yingzi"), _the3DGameObject, new Vector3(0f, 0.05f, 0f), 1f, -1, OnFakeShadowLoadComplete);
            // Registers the sprite with RenderManager; Destroy removes it again first thing.
            RenderManager.AddObject(this);
        }
        /// <summary>
        /// 重启NPC：技能动作结束后，调用
        /// </summary>
        public void RestartNPC()
        {
            // Stops any body load still pending, so that only the new load from ComposeNPC
            // attaches a model.
            if (currentLoader != null)
            {
                currentLoader.Stop();
            }
            ComposeNPC();
        }
        /// <summary>
        /// 显示
        /// </summary>
        public override void ShowObject()
        {
            if (mVisible)
            {
                return;
            }
            // The flag is flipped even when there is no root yet, so models that load later follow
            // it through the mVisible checks in the load callbacks.
            mVisible = true;
            if (null == _the3DGameObject)
            {
                return;
            }
            // Both renderers and animators under the root are re-enabled; HideObject disables the
            // same two sets.
            var renderers = _the3DGameObject.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; ++i)
            {
                renderers[i].enabled = true;
            }
            var animators = _the3DGameObject.GetComponentsInChildren<Animator>();
            for (int i = 0; i < animators.Length; ++i)
            {
                animators[i].enabled = true;
            }
        }
        /// <summary>
        /// 隐藏
        /// </summary>
        public override void HideObject()
        {
            if (!mVisible)
            {
                return;
            }
            mVisible = false;
            if (null == _the3DGameObject)
            {
                return;
            }
            var renderers = _the3DGameObject.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; ++i)
            {
                renderers[i].enabled = false;
            }
            var animators = _the3DGameObject.GetComponentsInChildren<Animator>();
            for (int i = 0; i < animators.Length; ++i)
            {
                animators[i].enabled = false;
            }
        }

        /// <summary>
        /// 销毁角色
        /// </summary>
        public override void Destroy()
        {
            // Removal from RenderManager comes first, then every pending loader is stopped and
            // references cleared, so no load is left pointing at a destroyed sprite.
            RenderManager.RemoveObject(this);
            if (currentLoader != null)
            {
                currentLoader.Stop();
                currentLoader = null;
            }
            if (mWingsLoader != null)
            {
                mWingsLoader.Stop();
                mWingsLoader = null;
            }
            if (TargetDecoLoader != null)
            {
                TargetDecoLoader.Stop();
            }
            if (mFakeShadowLoader != null)
            {
                mFakeShadowLoader.Stop();
            }
            if (null != mFakeShadowObj)
            {
                mFakeShadowObj.ManualRelease();
            }
            if (null != mBodyObject)
            {
                // The body is released through its cache and ManagedObject before the root
                // references are dropped.
                ManualReleaseAllCache(mBodyObject);
                ManagedObject.RemoveObject(mBodyObject);
                mBodyObject = null;
            }
            _the3DGameObject = null;
            _Trans = null;

            base.Destroy();
        }
        /// <summary>
        /// 响应帧显示函数
        /// </summary>
        public override void OnFrameRender()
        {
            if (null != _Trans)
            {
                if (_Rotation != _Trans.rotation)
                {
                    //旋转角色 使用渐变的方式，达到转身的效果
                    _Trans.rotation = Quaternion.Slerp(_Trans.rotation, _Rotation, Time.deltaTime * 15f);
                }
            }
            // The sound timer is checked only on every tenth frame.
            if (Time.frameCount % 10 == 0)
            {
                PlaySpriteSoundSlotTime();
            }

            UpdateAnimation();
        }
        /// <summary>
        /// 添加子物体
        /// </summary>
        /// <param name="deco"></param>
        public override void Add(GDecoration deco)
        {
            //防止出现对象名重复的现象
            if (ChildrenObjectsDict.ContainsKey(deco.Name) && deco.Name != "UpLevel")
            {
                Global.AssertException(false, string.Format(Global.GetLang("GSprite.Add 函数执行重复的对象添加!")));
                return;
            }
            ChildrenObjectsDict[deco.Name] = deco;
            // The decoration is parented to the root transform and tagged with this sprite.
            // SetParentAgain re-applies both to every stored decoration.
            deco.Parent = _Trans;

            deco.Tag = this;
        }

        /// <summary>
        /// 移除子物体
        /// </summary>
        /// <param name="deco"></param>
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
        /// 根据名称模糊移除子物体
        /// </summary>
        /// <param name="fuzzyName">名称包含即可移除-原来的Name是游戏对象名称 Effect对象最终名称的一部分</param>
        public override void Remove(string fuzzyName)
        {
            if (string.IsNullOrEmpty(fuzzyName))
            {
                return;
            }
            string searchName = null;
            var e = ChildrenObjectsDict.GetEnumerator();
            // A decoration matches when its key contains fuzzyName, or when the first child of its
            // object has a name containing it. A key match stops the search; a child-name match is
            // remembered, but later matches override it. Only one decoration is removed.
            while (e.MoveNext())
            {
                GDecoration deco;
                deco = e.Current.Value;
                if (deco.The3DGameObject && deco.The3DGameObject.transform.childCount > 0
                    && deco.The3DGameObject.transform.GetChild(0).name.Contains(fuzzyName))
                {
                    searchName = e.Current.Key;
                }
                if (e.Current.Key.Contains(fuzzyName))
                {
                    searchName = e.Current.Key;
                    break;
                }
            }
            if (null != searchName && ChildrenObjectsDict.ContainsKey(searchName))
            {
                ChildrenObjectsDict[searchName].Destroy();
                ChildrenObjectsDict.Remove(searchName);
            }
        }

        /// <summary>
        /// 查找指定的子对象
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public override IObject FindName(string name)
        {
            if (ChildrenObjectsDict.ContainsKey(name))
            {
                return ChildrenObjectsDict[name];
            }
            return null;
        }
        /// <summary>
        /// 玩家的子对象集合，以加载的资源名称为Key来索引，可以通过这个集合来管理加载的资源，如移除等
        /// </summary>
        Dictionary<string, GameObject> mChildGameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// 添加子对象
        /// </summary>
        /// <param name="id"></param>
        /// <param name="obj"></param>
        public override void AddChild(string id, GameObject obj)
        {
            GameObject child = null;
            if (mChildGameObjects.TryGetValue(id, out child))
            {
                //首先不是null 然后并没有销毁 然后是一个新的obj 
                if (null != child && child.activeSelf && child != obj)
                {
                    FxPlayController fxPlayController = child.GetComponent<FxPlayController>();
                    if (null != fxPlayController)
                    {
                        // Clears the end callback before release, so the released effect's onEnd
                        // callback can no longer run.
                        fxPlayController.onEnd = null;
                    }
                    ManagedObject managedObject = child.GetComponent<ManagedObject>();
                    if (null != managedObject)
                    {
                        managedObject.ManualRelease();
                    }
                    else
                    {
                        // Objects without ManagedObject are detached and deactivated instead of
                        // released.
                        child.transform.parent = null;
                        child.SetActive(false);
                    }
                }
                //之前已经存在了 就先移除了吧
                mChildGameObjects.Remove(id);
            }
            mChildGameObjects.Add(id, obj);
        }
        /// <summary>
        /// 移除子GameObject
        /// </summary>
        /// <param name="id"></param>
        public override void RemoveChild(string id)
        {
            GameObject child;
            if (mChildGameObjects.TryGetValue(id, out child))
            {
                ManagedObject.RemoveObject(child);
                mChildGameObjects.Remove(id);
            }
        }
        private void RemoveAllChild()
        {
            Dictionary<string, GameObject>.Enumerator enumeratorChildren = mChildGameObjects.GetEnumerator();
            while (enumeratorChildren.MoveNext())
            {
                string key = enumeratorChildren.Current.Key;
                GameObject gameObject = mChildGameObjects[key];
                if (gameObject != null)
                {
                    // Only children whose names contain one of these substrings are detached and
                    // deactivated. Entries stay in mChildGameObjects.
                    if (gameObject.name.Contains("yingzi") || gameObject.name.Contains("JDGQ") || gameObject.name.Contains("SDMB_effect"))
                    {
                        gameObject.transform.parent = null;
                        gameObject.SetActive(false);
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// 播放NPC说话声
        /// </summary>
        public override void PlayNpcTalkSound()
        {
            if (_PlayNpcTalkSoundURLs == null || _PlayNpcTalkSoundURLs.Length <= 0)
            {
                return;
            }

            // Picks one URL with MathUtils.GetRandomNumber over the range 0 to the array length.
            int index = MathUtils.GetRandomNumber(0, _PlayNpcTalkSoundURLs.Length);
            string soundUrl = _PlayNpcTalkSoundURLs[index];
            RalroTia.RalroTiaManager.Instance.PlayNPCTalkSound(soundUrl, string.Empty);
        }
        /// <summary>
        /// 更改坐标属性
        /// </summary>
        private void ChangeCoordinateProperty()
        {

            if (null == _Trans)
            {
                return;
            }
            // Map coordinates are scaled by 0.01; for example, (1000, 2000) becomes local x 10, z
            // 20, with the current height kept.
            Vector3 tempPos = new Vector3(
                mCoordinate.X * 0.01f,
                _Trans.localPosition.y,
                mCoordinate.Y * 0.01f);
            _Trans.localPosition = tempPos;
            float maxError = 0.2f;
            // The ground height is queried again only after moving at least 0.2 on x or z since
            // the last grounding. For example, if the last grounding was at (10.1, 20.1) and the
            // new point is (10, 20), both differences are 0.1, so the old height stays.
            if (Mathf.Abs(_Trans.localPosition.x - tempX) < maxError && Mathf.Abs(_Trans.localPosition.z - tempY) < maxError)
            {
                return;
            }
            Vector3 finalPos = Global.GetGroundPos(_Trans.position.x, _Trans.position.z, _Trans.position.y);
            _Trans.localPosition = finalPos;
            // Remembers where the ground was last sampled; this is the reference for the 0.2 check
            // above.
            tempX = finalPos.x;
            tempY = finalPos.z;
        }

        private string GetActionName()
        {
            // Actions not listed here, including Magic and Walk-style values, fall back to
            // "Stand".
            string action = "Stand";
            switch(_Action)
            {
                case GActions.Stand:
                    action = "Stand";
                    break;
                case GActions.Attack:
                    action = "Attack";
                    break;
                case GActions.IdleStand:
                    action = "Relax";
                    break;
                case GActions.PreAttack:
                    action = "Fight";
                    break;
                case GActions.Injured:
                    action = "Hit";
                    break;
                case GActions.Death:
                    // UnityEngine.Random.Range with int arguments excludes the upper bound, so
                    // index is 1 and the clip name is "Die01".
                    int index = UnityEngine.Random.Range(1, 2);
                    action = string.Format("Die{0:00}", index);
                    break;
            }
            return action;
        }

        /// <summary>
        /// 改变动作状态
        /// </summary>
        /// <param name="oldAction"></param>
        private void ChangeAction(GActions oldAction)
        {
            if (AnimatorCtl != null)
            {
                string strStatus;
                // Reads the Action property rather than the parameter. A Magic action with a skill
                // set plays that skill's clip; Magic with CurrentMagic below 0 goes through
                // GetActionName and plays "Stand".
                if (Action == GActions.Magic && CurrentMagic >= 0)
                {
                    strStatus = MagicInfoVO.GetSkillActionName(CurrentMagic);
                }
                else
                {
                    strStatus = GetActionName();
                }
                var clip = AnimatorCtl.GetClip(strStatus);
                if (null != clip)
                {
                    //播放动画
                    AnimatorCtl.PlayClip(strStatus);
                    // Records when the clip ends. For example, a 1.5 s clip started at time 10
                    // gives 11.5, after which UpdateAnimation resets the action to Stand. A
                    // missing clip leaves the old end time in place.
                    AnimEndTime = clip.length + Time.time;
                }
            }
        }

        //在设置父亲时，把子对象查找列表里的对象都重设父亲
        private void SetParentAgain(Transform parent)
        {
            // Re-points every stored decoration at the given parent and re-tags it with this
            // sprite.
            var e = ChildrenObjectsDict.GetEnumerator();
            while (e.MoveNext())
            {
                var deco = e.Current.Value;
                if (null != deco)
                {
                    deco.Parent = parent;
                    deco.Tag = this;
                }
            }
        }
        //清空所有没有父亲的子对象 
        //一般在摧毁时调用，防止没有父亲的子对象残留导致内存泄漏
        private void ClearAllNoParentChildrenObjects()
        {
            if (ChildrenObjectsDict == null)
            {
                return;
            }
            // Destroys every stored decoration, then empties the dictionary.
            var e = ChildrenObjectsDict.GetEnumerator();
            while (e.MoveNext())
            {
                var deco = e.Current.Value;
                if (null != deco)
                {
                    deco.Destroy();
                }
            }
            ChildrenObjectsDict.Clear();
        }



        private void OnFakeShadowLoadComplete(ChildResLoaderData data, GameObject g)
        {
            // The loader reference is cleared whether or not loading succeeded, so Destroy will
            // not try to stop a finished loader.
            mFakeShadowLoader = null;
            if (null == g)
            {
                return;
            }
            mFakeShadowObj = g.GetComponent<ManagedObject>();
        }

        #region 祈祉相关
        /// <summary>
        /// 同步第一打开祈祉UI时，加资源
        /// </summary>
        /// <param name="data"></param>
        /// <param name="g"></param>
        private void OnQiZhiEffectLoadComplete(ChildResLoaderData data, GameObject g)
        {
            if (null == g)
            {
                return;
            }
            // The effect is keyed by its asset name, so a repeat load of the same effect replaces
            // the earlier one through AddChild.
            AddChild(data.assetName, g);
        }
        #endregion
        /// <summary>
        /// 判断下限制动画吧
        /// 要不然会导致效果报错
        /// </summary>
        private void DisplayAnimationComponent()
        {
            // Turns back on an Animator on the root that was left disabled.
            Animator anim = _the3DGameObject.GetComponent<Animator>();
            if (anim != null && !anim.enabled)
            {
                anim.enabled = true;
            }
        }
        
        //获取膜拜对象
        private string GetMoBaiDiaoXiang(int xingBie = 0, int zhiYe = 0)
        {
            // Picks an NPC config ID from the two arguments. For example, xingBie 1 with zhiYe 2
            // gives 126, and unlisted zhiYe values keep 131. The method returns that entry's
            // ResName.
            int npcId = 131;
            if (xingBie == 0)
            {
                switch (zhiYe)
                {
                    case 0:
                        npcId = 131;
                        break;
                    case 1:
                        npcId = 129;
                        break;
                    case 2:
                        npcId = 127;
                        break;
                }
            }
            else
            {
                switch (zhiYe)
                {
                    case 0:
                        npcId = 130;
                        break;
                    case 1:
                        npcId = 128;
                        break;
                    case 2:
                        npcId = 126;
                        break;
                }
            }
            NPCInfoVO info = ConfigVO<NPCInfoVO>.Instance.GetData(npcId);
            return info.ResName;
        }

        //创建RootObject
        private void CreateRootObject()
        {
            // The root comes from GSprite.GetRoleRoot, together with its collider and type
            // manager. The owner is set so the type manager can lead back to this sprite.
            mRoleRoot = GSprite.GetRoleRoot();
            _the3DGameObject = mRoleRoot.rootObj;
            _Trans = _the3DGameObject.transform;
            mRoleRoot.collider.enabled = true;
            // Uses the config's collider box when IsCollide is set; otherwise it uses a 0.75 × 2.4
            // × 0.75 box centred 1.2 up. The collider is always a trigger.
            var info = ConfigVO<NPCInfoVO>.Instance.GetData(_ExtensionID);
            if (info != null && info.IsCollide)
            {
                mRoleRoot.collider.center = info.CollideCenter;
                mRoleRoot.collider.size = info.CollideSize;
            }
            else
            {
                mRoleRoot.collider.center = new Vector3(0f, 1.2f, 0f);
                mRoleRoot.collider.size = new Vector3(0.75f, 2.4f, 0.75f);
            }
            mRoleRoot.collider.isTrigger = true;
            mRoleRoot.typeManager.OwnerObject = this;

            //设置自身的地面位置
            Vector3 groundPos = Global.GetGroundPos(mCoordinate.X * 0.01f, mCoordinate.Y * 0.01f, 0f);
            _Trans.localPosition = groundPos;
            //设置自身方向
            _Trans.rotation = GSprite.GetQuaternionByDir(Direction);
        }
        //组装NPC
        private void ComposeNPC()
        {
            // Releases cached resources under the current root before a new body is requested, as
            // on a restart.
            if(null != _the3DGameObject)
            {
                ManualReleaseAllCache(_the3DGameObject);
            }


            MonsterNPCLoaderData data = new MonsterNPCLoaderData();
            // Resource choice, in order: ID 131 takes its model from GetMoBaiDiaoXiang using
            // RoleSex and Occupation. The gather state prefers the flag resource, then the third
            // field of GatherCondition. The ID named by ZhanMengQiZhiNPCID prefers the flag
            // resource, then the config default. Every other NPC uses the config default.
            if (ExtensionID == 131)
            {
                data.resName = GetMoBaiDiaoXiang(RoleSex, Occupation);
            }
            else if (IsGatherStateModel)
            {
                var npcInfo = ConfigVO<NPCInfoVO>.Instance.GetData(ExtensionID);
                var convertField = npcInfo.GatherCondition.Split(',');
                var qizhiRes = ProcessQiZhi();
                if (qizhiRes != null)
                {
                    data.resName = qizhiRes;
                }
                else if (convertField.Length >= 4)
                {
                    // For example, a GatherCondition of "a,b,c,d" yields "c". With fewer than four
                    // fields and no flag resource, resName is left unset.
                    data.resName = convertField[2];
                }
            }else if (ExtensionID == ConfigSystemParam.GetSystemParamIntNumByName("ZhanMengQiZhiNPCID"))
            {
                var qizhiRes = ProcessQiZhi();
                if (qizhiRes != null)
                {
                    data.resName = qizhiRes;
                }
                else
                {
                    data.resName = NPCInfoVOLogic.GetNPC3DResNameByID(ExtensionID);
                }
            }
            else
            {
                data.resName = NPCInfoVOLogic.GetNPC3DResNameByID(ExtensionID);
            }
            data.typeID = ExtensionID;
            data.spriteType = GSpriteTypes.NPC;
            //设置层级
            data.layer = LayerMask.NameToLayer(DefaultLayerName);
            //保存
            currentLoader = new MonsterNPCResLoader(data, OnNPCLoadCompleted);
        }

        /// <summary>
        /// 根据NPC等级返回对应的旗帜资源名字，只能返回一个旗帜，再默认情况下
        /// </summary>
        /// <returns></returns>
        private string ProcessQiZhi()
        {
            var currentScene = Global.GetMapSceneUIClass(-1);
            // Only in that scene, and only for the NPC whose ID matches the ZhanMengQiZhiNPCID
            // parameter, is a resource returned; otherwise the result is null.
            if (currentScene == SceneUIClasses.ZhanMengLingDi)
            {
                var qizhiNpcId = ConfigSystemParam.GetSystemParamIntNumByName("ZhanMengQiZhiNPCID");
                if (qizhiNpcId == ExtensionID)
                {
                    var resouceArray = ConfigSystemParam.GetStringArray("ZhanMengQiZhiRes", ',');
                    if (resouceArray.Length > 0)
                    {
                        // The index is the level minus one, capped at the last entry. With three
                        // resources, level 2 gives index 1 and level 5 gives index 2.
                        return resouceArray[Global.Data.roleData.ZhanMengLevel <= resouceArray.Length ? Global.Data.roleData.ZhanMengLevel - 1 : resouceArray.Length - 1];
                    }
                }
            }

            return null;
            
        }

        public void LoadGatherNpcModel(GDecoration deco = null)
        {
            if (null != _the3DGameObject)
            {
                ManualReleaseAllCache(_the3DGameObject);
            }

            MonsterNPCLoaderData data = new MonsterNPCLoaderData();
            data.layer = LayerMask.NameToLayer(DefaultLayerName);
            data.spriteType = GSpriteTypes.NPC;
            data.typeID = ExtensionID;
            var npcInfo = ConfigVO<NPCInfoVO>.Instance.GetData(ExtensionID);
            string[] convertField = npcInfo.GatherCondition.Split(',');
            // Requires exactly four fields here, unlike ComposeNPC, which accepts four or more.
            if (convertField.Length == 4)
            {
                data.resName = convertField[2];
            }
            else
            {
                data.resName = NPCInfoVOLogic.GetNPC3DResNameByID(ExtensionID);
            }
            // The root reference is cleared before loading and restored from _Trans when the
            // model arrives.
            _the3DGameObject = null;
            // This loader is not stored in currentLoader, so RestartNPC and Destroy do not stop
            // it. When the model arrives, the callback sets IsGatherStateModel before attaching,
            // and adds the optional decoration only after the body is in place.
            new MonsterNPCResLoader(data,
                (loaderData, go) =>
                {
                    IsGatherStateModel = true;
                    if (null == _the3DGameObject && null != _Trans)
                    {
                        _the3DGameObject = _Trans.gameObject;
                    }
                    OnNPCLoadCompleted(loaderData, go);
                    if (deco != null)
                    {
                        Add(deco);
                    }
                });
        }

        private void LoadQizhiConfig()
        {
            dictQizhiInfo = ConfigVO<QizhiCfgInfo>.Instance.GetData();
        }
        private GameObject mBodyObject;
        public override GameObject BodyObject
        {
            get
            {
                return mBodyObject;
            }
        }
        private void OnNPCLoadCompleted(MonsterNPCLoaderData data, GameObject go)
        {
            // Cleared first so that a finished load is never stopped later, even if the result is
            // null.
            currentLoader = null;
            if (null == go)
            {
                return;
            }
            mBodyObject = go;
            var trans = mBodyObject.transform;
            // The body becomes a child of the root with an identity local transform; any config
            // scale is applied afterwards.
            trans.parent = _the3DGameObject.transform;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            mAnimator = go.GetComponent<Animator>();
            AnimatorCtl = new TMAnimatorCtrl(mAnimator);
            // Applies the hidden state to a model that finished loading while the NPC was hidden.
            if (!mVisible)
            {
                var renderers = mBodyObject.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < renderers.Length; ++i)
                {
                    renderers[i].enabled = false;
                }
            }

            if (data != null)
            {
                // The flag config is loaded lazily on the first completed body and then reused.
                if (dictQizhiInfo == null)
                {
                    LoadQizhiConfig();
                }
                if (dictQizhiInfo != null)
                {
                    QizhiCfgInfo qc = null;
                    if (dictQizhiInfo.TryGetValue(data.typeID, out qc))
                    {
                        if (string.IsNullOrEmpty(qc.TeXiao))
                        {
                            // An empty effect name is replaced by this default, and the default is
                            // written back into the shared config entry.
                            qc.TeXiao = "ZengYiQiTeXiao";
                        }
                        string id = MuAssetManager.GetBundleID("Decoration", qc.TeXiao);
                        U3DUtils.LoadChildRes(qc.TeXiao, id, go, new Vector3(0f, 0.05f, 0f), 1f, -1, OnQiZhiEffectLoadComplete);
                    }
                }
            }
            //替换颜色材质;
            U3DUtils.ReplaceMaterials4NPC(go, ExtensionID);

            float scale = (float)NPCInfoVOLogic.GetNPC3DResScaleByID(ExtensionID);
            // Scales of 1 and 0 both leave the model's own scale unchanged; for example, a
            // configured 1.5 gives (1.5, 1.5, 1.5).
            if (scale != 1f && scale != 0f)
            {
                go.transform.localScale = new Vector3(scale, scale, scale);
            }
            if (NPCInfoManager.Instance)
            {
                var killArray = go.GetComponentsInChildren<SkinnedMeshRenderer>();
                var groundPos = new Vector3(0, 2, 0);
                if (killArray != null && killArray.Length > 0)
                {
                    float maxHeight = 0;
                    for (int i = 0; i < killArray.Length; i++)
                    {
                        // The info-bar height is the highest top of any skinned mesh's bounds,
                        // relative to the model's y. For example, a top at 3.1 with the model at y
                        // 0.5 gives 2.6, which is clamped to 2.5; with no skinned meshes the
                        // height stays 2.
                        float temMaxHeight = killArray[i].bounds.center.y + killArray[i].bounds.extents.y;
                        if (temMaxHeight > maxHeight)
                        {
                            maxHeight = temMaxHeight;
                        }
                    }
                    groundPos.y = maxHeight - go.transform.position.y;
                    groundPos.y = Mathf.Clamp(groundPos.y, 1f, 2.5f);
                }

                // These IDs raise the bar further: 291, 292 and 333 by 1, and the two NPCs looked
                // up below by 3. For example, 2.5 becomes 3.5 for ID 291.
                if (ExtensionID == 291 || ExtensionID == 292 || ExtensionID == 333)
                {
                    groundPos.y = groundPos.y + 1;
                }
                else if (ExtensionID == WeddingPartyManager.GetDiaoXiangNpcId())
                {
                    groundPos.y = groundPos.y + 3;
                }else if(ExtensionID == ConfigSystemParam.GetMoBaiYuReNPCID())
                {
                    groundPos.y = groundPos.y + 3;
                }
                NPCInfoManager.Instance.AddNPCInfo(this, groundPos);
            }



            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(DefaultLayerName));
            MeshSize = U3DUtils.GetMeshSize(go.transform);


            //说话声音
            if (!string.IsNullOrEmpty(PlaySoundURL))
            {
                // Interval from config multiplied by 1000; for example, 30 becomes 30000. The next
                // due time starts at the current time, and the sound also plays once immediately.
                _NpcSoundTicksSlot = NPCInfoVOLogic.GetNPCSoundIntervalByID(ExtensionID) * 1000L;
                _NpcPlayingMusicFile = PlaySoundURL;
                _LastPlaySpriteSoundTicks = Global.GetCorrectLocalTime();
                RalroTia.RalroTiaManager.Instance.PlayNPCTalkSound(PlaySoundURL, string.Empty);
            }

            #region 翅膀
            var npcInfo = ConfigVO<NPCInfoVO>.Instance.GetData(_ExtensionID);
            var wing = npcInfo.Wing;
            //翅膀;
            if (!string.IsNullOrEmpty(wing))
            {
                // The wing is loaded only when the config string converts to a positive ID. It
                // hangs on the "wing" point of the body model.
                var wingID = Global.SafeConvertToInt32(wing);
                if (wingID > 0)
                {
                    var wingData = GoodsManager.GetFakeEquipGoodsData(wingID);
                    var hangPointName = "wing";
                    var loaderData = new WingsLoadData();
                    loaderData.data = wingData;
                    loaderData.hangPointName = hangPointName;
                    loaderData.parent = go;
                    mWingsLoader = new WingsResLoader(loaderData, OnWingsLoadCompleted);
                }
            }
            #endregion
            // Called directly because Action may already equal Stand and the setter would skip the
            // clip; this also sets AnimEndTime for the freshly attached animator.
            ChangeAction(GActions.Stand);
        }


        /// <summary>
        /// 翅膀加载资源完毕回调
        /// </summary>
        /// <param name="data"></param>
        /// <param name="go"></param>
        private void OnWingsLoadCompleted(WingsLoadData data, GameObject go)
        {
            // Cleared first, so Destroy does not stop a finished wing loader.
            mWingsLoader = null;
            if (null == go)
            {
                return;
            }
            var hagPointObj = U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
            if (null == hagPointObj)
            {
                // Without a hang point on the body, the loaded wing is released instead of
                // attached.
                ManagedObject.RemoveObject(go);
                return;
            }
            //如果一开始就隐藏 则这里加载完根据隐藏状态决定渲染是否隐藏
            if (!mVisible)
            {
                var renderers = _the3DGameObject.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < renderers.Length; ++i)
                {
                    renderers[i].enabled = false;
                }
            };
            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(DefaultLayerName));
            U3DUtils.AddChild(hagPointObj, go);
        }

        private void PlaySpriteSoundSlotTime()
        {
            if (_NpcSoundTicksSlot < 0)
            {
                return;
            }
            if (string.IsNullOrEmpty(_NpcPlayingMusicFile))
            {
                return;
            }
            long delay = Global.GetCorrectLocalTime();
            // Nothing plays until the current time reaches the stored due time; after playing, the
            // next due time is now plus the interval.
            if (delay - _LastPlaySpriteSoundTicks < 0)
            {
                return;
            }
            _LastPlaySpriteSoundTicks = delay + _NpcSoundTicksSlot;
            RalroTia.RalroTiaManager.Instance.PlayNPCTalkSound(_NpcPlayingMusicFile, string.Empty);
        }

        // 更新动画，判断动作是否要改变，比如受击状态，攻击状态等
        private void UpdateAnimation()
        {
            ProcessIdleAction();
            // Any non-Stand action falls back to Stand once its clip end time has passed; this is
            // also how IdleStand ends after the Relax clip.
            if (Action != GActions.Stand)
            {
                if (AnimEndTime <= Time.time)
                {
                    Action = GActions.Stand;
                }
            }
        }

        //处理非动作
        private void ProcessIdleAction()
        {
            TotalIdleTime += Time.deltaTime;
            // Every 5 seconds of accumulated frame time, the counter resets and a random draw
            // decides whether to try the Relax clip.
            if (TotalIdleTime >= 5)
            {
                TotalIdleTime = 0;
                int rep = MathUtils.GetRandomNumber(0, 2);
                if (rep == 0)
                {
                    if (AnimatorCtl != null)
                    {
                        AnimationClip clip = AnimatorCtl.GetClip("Relax");
                        // Only a standing NPC whose animator has a "Relax" clip switches to
                        // IdleStand, so running actions are not interrupted.
                        if (null != clip && Action == GActions.Stand)
                        {
                            Action = GActions.IdleStand;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Seconds accumulated since the last idle check; reset to 0 on every 5-second check.
        /// </summary>
        private float TotalIdleTime = 0;
        /// <summary>
        /// Time.time at which the current clip ends, set by ChangeAction.
        /// </summary>
        private float AnimEndTime = 0;

        WingsResLoader mWingsLoader;

        private ChildResLoader mFakeShadowLoader;
        private ManagedObject mFakeShadowObj;

        #region 祈祉相关
        DictionaryView<int, QizhiCfgInfo> dictQizhiInfo;
        #endregion

        /// <summary>
        /// 获取对象是否可以旋转
        /// </summary>
        public bool CanTurn()
        {
            // A missing config entry means the NPC cannot turn; otherwise only Turn equal to 1
            // allows turning.
            var info = ConfigVO<NPCInfoVO>.Instance.GetData(_ExtensionID);
            if (info == null)
            {
                return false;
            }
            else
            {
                return info.Turn == 1;//0是不能旋转 ， 1是可以旋转            
            }
        }

        /// <summary>
        /// Set to true by the LoadGatherNpcModel callback. ComposeNPC reads it to choose the gather
        /// resource on a restart.
        /// </summary>
        public bool IsGatherStateModel = false;
        public string GatherNpcAltasModelRes;//采集NPC采集时的动态图模型
    }
}
