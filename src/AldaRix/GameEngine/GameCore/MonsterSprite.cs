/*
 * Represents one monster on the client: it wraps a server MonsterData record, exposes it through
 * the GSprite contract, and drives a 3D body, name colour, life bar, sounds and attached
 * decorations. The constructor fixes direction or position for some monster kinds and builds a
 * Character used for friend and enemy checks. Start then creates the root object, decides
 * visibility against the scene's monster budget and loads the body asynchronously through
 * MonsterNPCResLoader. Its callback, OnMonsterLoadCompleted, wires up the animator, hit point,
 * flash renderer and MonsterActionCtl. Each frame OnFrameRender eases the root rotation, ends
 * flashes, handles death and the pre-attack timeout, and ticks the action controller. Setting
 * Coordinate pushes the position into the transform and the map grid, and ShowObject, HideObject
 * and Destroy keep GScene.VisibleMonsterCount in step for normal monsters.
 */
using System;
using System.Collections.Generic;
using GameServer.Logic;
using Server.Data;
using RalroTia;
using UnityEngine;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Scene;
using AldaRix.Drawing;
using AldaRix.GameEngine.Render;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;

namespace AldaRix.GameEngine.GameCore
{
    public class MonsterSprite : GSprite
    {
        private string _name;
        /// <summary>
        /// Whether the body is loaded and counted. It is decided once in Start and afterwards
        /// changed only by ShowObject and HideObject, which also adjust GScene.VisibleMonsterCount
        /// for normal monsters.
        /// </summary>
        private bool mVisible;
        private string _VSName;
        /// <summary>
        /// Action controller. It stays null until SetMonsterObj or OnMonsterLoadCompleted creates
        /// it, and while it is null the Action getter reports Stand and the setter does nothing.
        /// </summary>
        private MonsterActionCtl mActionStateMachine;
        private Animation mAnimation;
        private Animator mAnimator;
        private bool mIsFighting;
        private string _PlaySoundURL;
        private int _Direction;
        /// <summary>
        /// Start tick, in milliseconds from Global.GetCorrectLocalTime, of a temporary speed
        /// change. The next field holds its length in seconds, and MoveSpeed reads both to expire
        /// the change.
        /// </summary>
        private long mMovingSpeedStartTicks;
        private int mMovingSpeedSeconds;
        /// <summary>
        /// Server record behind RoleID, life, type, buffs and enmity. The BuffStatus and EnmityList
        /// setters write back into it.
        /// </summary>
        private MonsterData mData;
        private Character _targetCharacter;
        /// <summary>
        /// Last action value, either computed by the Action getter or stored by its setter. The
        /// getter returns it unchanged when the controller state matches none of its mapped states.
        /// </summary>
        private GActions _Action;
        private GameObject _the3DGameObject;
        /// <summary>
        /// Set from the body's "mingzhong" child in OnMonsterLoadCompleted and cleared in
        /// UnloadBody.
        /// </summary>
        private Transform mHitPoint;
        private Transform mFirePoint;
        /// <summary>
        /// Both grid fields start at -1, so the first ChangeCoordinateProperty call sees a changed
        /// cell and registers the sprite through MoveObjectEx, unless the computed cell is itself
        /// -1.
        /// </summary>
        private int _OldGridX = -1;
        private int _OldGridY = -1;
        private int _CurrentMagic = -1;
        /// <summary>
        /// Takes the time of construction and is not reassigned anywhere in this class, so
        /// LastActionTicks reports the creation time.
        /// </summary>
        private long _LastActionTicks = Global.GetCorrectLocalTime();
        private Point mCoordinate = default(Point);
        /// <summary>
        /// Target rotation. OnFrameRender slerps the root transform toward it instead of snapping.
        /// </summary>
        private Quaternion _Rotation = Quaternion.identity;
        /// <summary>
        /// Speed multiplier where 1 is normal speed. MoveSpeed restores 1 when a timed change runs
        /// out.
        /// </summary>
        private double _MovingSpeed = 1d;

        #region 属性访问器

        public override string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public override int LockedSpriteID { get; set; }

        public override int OldGridX
        {
            get { return _OldGridX; }
            set { _OldGridX = value; }
        }

        public override int OldGridY
        {
            get { return _OldGridY; }
            set { _OldGridY = value; }
        }

        /// <summary>
        /// 是否已经死亡
        /// </summary>
        public override bool IsDeath { get; set; }

        /// <summary>
        /// 当前魔法编号
        /// </summary>
        public override int MagicID { get; set; }

        /// <summary>
        /// 指示是否显示
        /// </summary>
        public override bool Visible
        {
            get { return mVisible; }
        }

        /// <summary>
        /// 指示对象的短名称
        /// </summary>
        public override string VSName
        {
            get { return _VSName; }
            set { _VSName = value; }
        }

        /// <summary>
        /// 执行动作逻辑
        /// </summary>
        public MonsterActionCtl MonsterAction
        {
            get { return mActionStateMachine; }
        }

        /// <summary>
        /// 动画片段
        /// </summary>
        public override Animation Animation
        {
            get { return mAnimation; }
        }

        /// <summary>
        /// 动画控制
        /// </summary>
        public override Animator animator
        {
            get { return mAnimator; }
        }

        /// <summary>
        /// Replaces the animator reference directly. OnMonsterLoadCompleted overwrites it again
        /// with the body's own Animator when the body finishes loading.
        /// </summary>
        public void SetMonsterAnim(Animator targetAnim)
        {
            mAnimator = targetAnim;
        }

        /// <summary>
        /// 逻辑上当前播放的魔法编号
        /// </summary>
        public override int CurrentMagic
        {
            get { return _CurrentMagic; }
            set { _CurrentMagic = value; }
        }

        /// <summary>
        /// 最后一次动作时间
        /// </summary>
        public override long LastActionTicks
        {
            get { return _LastActionTicks; }
        }

        /// <summary>
        /// 是否已经开始战斗状态
        /// </summary>
        public override bool IsFighting
        {
            get { return mIsFighting; }
            set { mIsFighting = value; }
        }

        /// <summary>
        /// Does nothing for monsters.
        /// </summary>
        public override void SetRoleHeadVisble(bool show)
        {

        }

        /// <summary>
        /// 指示当前对象是否是Boss
        /// </summary>
        public override bool IsBossType
        {
            get
            {
                // True only for Boss, JingJiChangRobot and Rarity. Other types, such as BingBoss
                // or HuoBoss, return false here.
                if (MonsterType == MonsterTypes.Boss || MonsterType == MonsterTypes.JingJiChangRobot ||
                    MonsterType == MonsterTypes.Rarity)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 播放声音的URL，如果为空则不播放
        /// </summary>
        public override string PlaySoundURL
        {
            get { return _PlaySoundURL; }
            set { _PlaySoundURL = value; }
        }

        /// <summary>
        /// 在马上
        /// </summary>
        public override bool OnHorse
        {
            // Always reads false, and writes are ignored.
            get { return false; }
            protected set { }
        }

        /// <summary>
        /// 目标精灵ID
        /// </summary>
        public override int TargetSpriteID { get; set; }

        /// <summary>
        /// 目标点坐标
        /// </summary>
        public override Point EnemyTarget { get; set; }

        /// <summary>
        /// 指示技能是否处于移动状态
        /// </summary>
        public override bool IsMagicMove { get; set; }

        /// <summary>
        /// 直接出招生成的单次攻击次数
        /// </summary>
        public override int DirectGetAttackNum
        {
            // Each direct attack counts as a single hit for this sprite type.
            get { return 1; }
        }

        /// <summary>
        /// 设置角色的厘米坐标
        /// </summary>
        public override Point Coordinate
        {
            get { return mCoordinate; }
            set
            {
                // When IsFixedPosition is set, the incoming value is discarded and FixedPosition
                // is kept. ChangeCoordinateProperty still runs afterwards, so the transform and
                // grid resync either way.
                if (IsFixedPosition)
                {
                    mCoordinate = FixedPosition;
                }
                else
                {
                    mCoordinate = value;
                }
                // Runs on every assignment, even when the value is unchanged. When map changes are
                // enabled, this also sets Action to Walk.
                ChangeCoordinateProperty();
            }
        } //角色开始位置坐标（厘米）

        /// <summary>
        /// 设置角色的方向
        /// </summary>
        public override int Direction
        {
            get { return _Direction; }
            set
            {
                var oldValue = _Direction;
                // Values that are not fixed are clamped to the eight directions 0 to 7, so 9
                // becomes 7 and -1 becomes 0. For fixed-direction sprites the argument is ignored.
                if (IsFixedDirection)
                {
                    _Direction = FixedDirection;
                    // FixedRotation must be computed before Rotation is assigned below, because
                    // the Rotation setter substitutes FixedRotation for its argument while
                    // IsFixedDirection is set.
                    FixedRotation = GetQuaternionByDir(Direction);
                }
                else
                {
                    _Direction = Mathf.Clamp(value, 0, 7);
                }
                // 这里需要判断一下方向，看是否需要设置Rotation属性，以避免无谓的设置
                if (oldValue != _Direction)
                {
                    Rotation = GetQuaternionByDir(Direction);
                }
            }
        }

        /// <summary>
        /// 设置和获取角色在3D空间的旋转
        /// </summary>
        public override Quaternion Rotation
        {
            get { return _Rotation; }
            set
            {
                // While IsFixedDirection is set, any assigned rotation, including writes made
                // through YAngle, is replaced with FixedRotation.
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
        /// 直接获取和设置YAngle
        /// </summary>
        public override int YAngle
        {
            get { return GetYAngle(Rotation); }
            set
            {
                // Negative angles are ignored and leave Rotation unchanged.
                if (value >= 0)
                {
                    Rotation = GetRotaionByAngle(value);
                }
            }
        }

        #region 移动速度改变
        /// <summary>
        /// 开始改变移动速度时间
        /// </summary>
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
        /// <summary>
        /// 移动速度
        /// </summary>
        public override double MoveSpeed
        {
            get
            {
                // A start tick of 0 or less means no timed change is active, so the multiplier is
                // returned as stored.
                if (MovingSpeedStartTicks <= 0)
                {
                    return _MovingSpeed;
                }

                // The change ends at start plus seconds times 1000 ms. For example, a start of
                // 50000 with 3 seconds ends at 53000, and the first read at or after that time
                // resets the start tick and the multiplier, so this getter changes state.
                long endTime = MovingSpeedStartTicks + MovingSpeedSeconds * 1000L;
                if (Global.GetCorrectLocalTime() >= endTime)
                {
                    MovingSpeedStartTicks = 0L;
                    _MovingSpeed = 1;// 还按照正常的速度移动
                    return _MovingSpeed;
                }

                return _MovingSpeed;
            }
            // Stores only the multiplier. It expires only if MovingSpeedStartTicks is positive.
            set { _MovingSpeed = value; }
        }
        #endregion
        /// <summary>
        /// 当前目标
        /// </summary>
        public override Point Destination { get; set; }

        /// <summary>
        /// 移动的方式
        /// </summary>
        public override ExtActionTypes ExtAction { get; set; }

        public MonsterData MData
        {
            get { return mData; }
        }

        public override GSpriteTypes SpriteType
        {
            get
            {
                return GSpriteTypes.Monster;
            }
        }

        public override int RoleID
        {
            get
            {
                // These pass-through properties read mData on every call, so they reflect later
                // writes to the record.
                return mData.RoleID;
            }
        }

        public override double VLife
        {
            get
            {
                return mData.LifeV;
            }
        }

        public override double VLifeMax
        {
            get
            {
                return mData.MaxLifeV;
            }
        }

        public override int ExtensionID
        {
            get
            {
                return mData.ExtensionID;
            }
        }

        public override MonsterTypes MonsterType
        {
            get
            {
                // Converts the raw integer type from the record into the MonsterTypes enum on
                // every read.
                return (MonsterTypes)(mData.MonsterType);
            }
        }

        public int BuffStatus
        {
            get
            {
                return mData.BuffStatus;
            }
            set
            {
                // The new mask is stored first, then OnBuffStutasChange shows or releases the HUD
                // sprite from it.
                var oldValue = mData.BuffStatus;
                mData.BuffStatus = value;
                OnBuffStutasChange(oldValue, value);
            }
        }

        public override Character TargetCharacter
        {
            get
            {
                return _targetCharacter;
            }
        }

        public override List<int> EnmityList
        {
            get
            {
                // Returns the record's own list, so changes made to the returned list affect
                // mData.
                return mData.EnmityList;
            }
            set
            {
                mData.EnmityList = value;
            }
        }

        /// <summary>
        /// Builds the Character used for friend and enemy checks from the record's role, level and
        /// camps. For a monster with a master (MasterRoleID &gt; 0), the master's Character is
        /// linked as parent only if ObjectsManager already knows the master sprite when this runs;
        /// otherwise ParentChar is left unset.
        /// </summary>
        private void CreateChatacter()
        {
            _targetCharacter = new Character();
            _targetCharacter.RoleID = mData.RoleID;
            _targetCharacter.Level = mData.Level;
            _targetCharacter.TempCamp = mData.TempCamp;
            _targetCharacter.Camp = mData.Camp;

            if (mData.MasterRoleID > 0)
            {
                GSprite gspr = ObjectsManager.FindSprite(mData.MasterRoleID);
                if (gspr != null)
                {
                    _targetCharacter.ParentChar = gspr.TargetCharacter;
                }
            }
        }
        /// <summary>
        /// 当前执行的动作名
        /// </summary>
        public override GActions Action
        {
            get
            {
                // With no controller yet, the getter reports Stand and leaves the cached value
                // untouched.
                if (MonsterAction == null)
                {
                    return GActions.Stand;
                }

                // Maps the controller state to a GActions value and caches it in _Action. States
                // with no branch here return the previously cached value.
                ActionState state = MonsterAction.GetCurrentState();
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

                    #region Feature #2008 音效原则修改

                    // Reading Action while in the Injured state plays the configured hit sound as
                    // a side effect. OnFrameRender, CheckAttackAction and ExternalDeath all read
                    // Action.
                    MonsterVO tmpVo = ConfigVO<MonsterVO>.Instance.GetData(ExtensionID);
                    RalroTiaManager.Instance.PlaySound(tmpVo.HitSound);

                    #endregion Feature #2008 音效原则修改
                }

                return _Action;
            }
            set
            {
                if (MonsterAction == null)
                {
                    return;
                }

                // Actions with no branch below, such as PreAttack, are only cached. The next read
                // recomputes _Action from the controller state, or returns the cache if that state
                // is unmapped.
                _Action = value;
                if (_Action == GActions.Magic ||
                    _Action == GActions.Attack)
                {
                    MonsterAction.SetSpriteState(ActionState.Attack);
                }
                else if (_Action == GActions.Run ||
                    _Action == GActions.Walk)
                {
                    MonsterAction.IsMoving = true;
                    MonsterAction.SetSpriteState(ActionState.Move);
                }
                else if (_Action == GActions.Stand ||
                    _Action == GActions.IdleStand)
                {
                    // Stand and IdleStand only clear IsMoving. They do not change the controller
                    // state.
                    MonsterAction.IsMoving = false;
                }
                else if (_Action == GActions.Injured)
                {
                    MonsterAction.SetSpriteState(ActionState.Injured);
                }
                else if (_Action == GActions.Death)
                {
                    MonsterAction.SetSpriteState(ActionState.Death);

                    // Death records the lifetime since mData.BirthTime under one of two counters:
                    // Noraml and None monsters under one, every other type under the other.
                    if (MonsterType == MonsterTypes.Noraml || MonsterType == MonsterTypes.None)
                    {
                        SafeTool.AddEvent(2, "int|MonsterTimeTotal", Global.GetCorrectLocalTime() - mData.BirthTime);
                    }
                    else
                    {
                        SafeTool.AddEvent(2, "int|BossTimeTotal", Global.GetCorrectLocalTime() - mData.BirthTime);
                    }
                }
            }
        }

        public override GameObject The3DGameObject
        {
            get
            {
                return _the3DGameObject;
            }
        }

        public override Transform HitPoint
        {
            get
            {
                return mHitPoint;
            }
        }

        public override Transform FirePoint
        {
            get
            {
                // The fire point is looked up lazily by the child name "jineng" and cached once
                // found. While it is not found, or before the 3D object exists, every read
                // searches again.
                if (mFirePoint == null && _the3DGameObject != null)
                {
                    var hitObj = U3DUtils.FindGameObjectByName(_the3DGameObject, "jineng");
                    if (hitObj != null)
                    {
                        mFirePoint = hitObj.transform;
                    }
                }

                return mFirePoint;
            }
        }
        #endregion 属性访问器

        /// <summary>
        /// Fixed direction and position are decided before anything reads Direction or Coordinate.
        /// IsFixedDirection and FixedDirection must be set before Direction is assigned, because
        /// the setter reads them.
        /// </summary>
        public MonsterSprite(MonsterData data)
        {
            mData = data;
            // BloodCastleGateAndCrystal monsters face direction 4 only in the two siege scene
            // classes. Elsewhere they keep the defaults and are not fixed.
            if (this.MonsterType == MonsterTypes.BloodCastleGateAndCrystal)
            {
                //血色城堡守护者方向固定朝下
                if (Global.GetMapSceneUIClass(-1) == GameFramework.Logic.SceneUIClasses.LuoLanChengZhan ||
                Global.GetMapSceneUIClass(-1) == GameFramework.Logic.SceneUIClasses.ShaBaKeChengZhan)
                {
                    IsFixedDirection = true;
                    this.FixedDirection = 4;
                    this.Direction = FixedDirection;
                }
            }
            else if (this.ExtensionID >= 9000004 && this.ExtensionID <= 9000007)
            {
                // Extension IDs 9000004 to 9000007 get direction 2 and a position from the
                // HolyGrailVO entry with a matching MonsterID. If no entry matches,
                // IsFixedPosition is still true, FixedPosition stays at its default, and Direction
                // is not assigned here.
                IsFixedDirection = true;
                IsFixedPosition = true;
                this.FixedDirection = 2;
                var dict = ConfigVO<HolyGrailVO>.Instance.GetData();
                var itr = dict.GetEnumerator();
                while (itr.MoveNext())
                {
                    if (itr.Current.Value.MonsterID == ExtensionID)
                    {
                        var x = itr.Current.Value.PosX;
                        var y = itr.Current.Value.PosY;
                        // Writes mCoordinate directly, which skips ChangeCoordinateProperty and
                        // its grid move.
                        mCoordinate = new Point(x, y);
                        FixedPosition = mCoordinate;
                        Direction = FixedDirection;
                        break;
                    }
                }
                itr.Dispose();
            }
            else if (Global.IsLangHunYaoSai(ExtensionID))
            {
                IsFixedDirection = true;
                this.FixedDirection = 4;
                this.Direction = FixedDirection;

            }
            else
            {
                // Every other monster moves and turns freely.
                IsFixedDirection = false;
                IsFixedPosition = false;
            }
            // Runs last, after the fixed-position setup, and reads only mData.
            CreateChatacter();
        }

        /// <summary>
        /// Layer that LoadBody and OnMonsterLoadCompleted put the body and its children on.
        /// </summary>
        private static readonly string LayerName = "Sprites";
        /// <summary>
        /// Static and shared by all monsters. It maps an ExtensionID to the Time.time when that
        /// type's birth sound last played, so PlayBirthSound throttles per monster type rather than
        /// per instance.
        /// </summary>
        private static Dictionary<int, float> MonsterBirthSoundDic = new Dictionary<int, float>();

        /// <summary>
        /// Guards Start so it runs only once per instance.
        /// </summary>
        private bool _Started = false;

        private ListView<BlastLoadingVO> blastDatas = new ListView<BlastLoadingVO>();

        private bool InitBlastData = false;

        /// <summary>
        /// The fixed-position and fixed-direction fields are set only by the constructor and are
        /// read by the Coordinate, Direction and Rotation setters.
        /// </summary>
        private bool IsFixedPosition = false;

        private Point FixedPosition;

        private bool IsFixedDirection = false;

        private int FixedDirection;

        private Quaternion FixedRotation;

        /// <summary>
        /// Seconds accumulated while Action reads PreAttack. It resets on any other action and
        /// after the 1.5 second timeout in OnFrameRender.
        /// </summary>
        private float _PrevAttack = 0;

        /// <summary>
        /// ProcessDead performs the removal only once Time.time passes this value. It is not
        /// assigned in this class, so the default 0 lets removal happen on the first dead frame.
        /// </summary>
        public float mDyingEndTime = 0;

        /// <summary>
        /// 用于保存角色坐标的x和y临时数值
        /// </summary>
        private float tempX = 0;

        /// <summary>
        /// Together with tempX, this holds the last local x and z at which Move3D resampled the
        /// terrain height.
        /// </summary>
        private float tempY = 0;

        private Transform mRootTrans;

        /// <summary>
        /// Body load in progress. UnloadBody stops and clears it, and its completion callback also
        /// clears it.
        /// </summary>
        private MonsterNPCResLoader mBodyLoader;

        private GameObject mFakeShadowObject;

        private GameObject mBodyObject;

        private FlashRenderer mFlashRenderer;

        /// <summary>
        /// mIsFlashing stays true until Time.time passes mEndFlashTime.
        /// </summary>
        private bool mIsFlashing = false;
        private float mEndFlashTime;

        /// <summary>
        /// Config row fetched in CreateRootObject. It is null before that and when the ID has no
        /// row, and then LoadBody does nothing.
        /// </summary>
        private MonsterVO vo;
        public override GameObject BodyObject
        {
            get { return mBodyObject; }
        }

        public MonsterVO monsterVo
        {
            get
            {
                return vo;
            }
        }

        /// <summary>
        /// Adopts an externally supplied GameObject as both root and body instead of going through
        /// the loader. It then creates a fresh action controller and derives Coordinate in
        /// centimetres from the world position: x 1.234 gives 123, and the second axis comes from
        /// world z.
        /// </summary>
        public void SetMonsterObj(GameObject Obj)
        {
            if (mFlashRenderer != null)
            {
                mFlashRenderer.Release();
                mFlashRenderer = null;
            }
            _the3DGameObject = Obj;
            mBodyObject = Obj;
            mRootTrans = Obj.transform;
            U3DUtils.AddChild(_the3DGameObject, mBodyObject);

            mActionStateMachine = new MonsterActionCtl(this);
            // Assigning through Coordinate runs the fixed-position substitution and the grid
            // update.
            Coordinate = new Point((Mathf.RoundToInt(Obj.transform.position.x * 100)), (Mathf.RoundToInt(Obj.transform.position.z * 100)));
        }

        public override void Start()
        {
            if (_Started)
            {
                return;
            }
            _Started = true;

            // Visibility needs the scene's monster toggle plus either room under
            // LGQualityManager.MaxVisibleMonster or a type other than Noraml. Only normal monsters
            // are limited and counted.
            mVisible = Global.Data.GameScene.IsMonsterVisible &&
                (GScene.VisibleMonsterCount < LGQualityManager.MaxVisibleMonster || MonsterType != MonsterTypes.Noraml);
            // The root is created whether or not the monster is visible, and only the body load is
            // skipped. A hidden monster can therefore be shown later through ShowObject.
            CreateRootObject();
            if (mVisible)
            {
                if (MonsterType == MonsterTypes.Noraml)
                {
                    GScene.VisibleMonsterCount++;
                }
                LoadBody();
            }

            // Registered with RenderManager even when hidden. Destroy removes it.
            RenderManager.AddObject(this);
        }

        /// <summary>
        /// 创建根节点物体
        /// </summary>
        private void CreateRootObject()
        {
            // PetMonster skips the root entirely. That leaves mRootTrans and vo null, so LoadBody
            // logs and returns for such monsters.
            if (MonsterType == MonsterTypes.PetMonster)
            {
                return;
            }

            // Stops any loader from an earlier body before the root is replaced.
            if (mBodyLoader != null)
            {
                mBodyLoader.Stop();
            }

            mRoleRoot = GetRoleRoot();
            mRoleRoot.typeManager.OwnerObject = this;
            _the3DGameObject = mRoleRoot.rootObj;
            mRootTrans = _the3DGameObject.transform;

            // Converts centimetre coordinates to metres for the ground lookup, so (2500, 1200)
            // becomes (25, 12).
            var v3Position = Global.GetGroundPos(mCoordinate.X * 1.0f / 100, mCoordinate.Y * 1.0f / 100, 0);
            mRootTrans.localPosition = v3Position;
            mRootTrans.rotation = GetQuaternionByDir(Direction);
            if (mRoleRoot.rootObj == null)
            {
                MUDebug.LogError("创建MonsterRoot失败");
                return;
            }

            //刚刚创建，这时候显示黄色
            MonsterVO tmpMonsterVo = ConfigVO<MonsterVO>.Instance.GetData(ExtensionID);
            vo = tmpMonsterVo;
            if (tmpMonsterVo == null)
            {
                MUDebug.LogError("Monster.xml不存在ID：" + ExtensionID);
                return;
            }

            VSName = tmpMonsterVo.SName;
            // The GetFightTargetType result selects the name colour. A result of 0 gives yellow. A
            // result of -1 gives the type colour from GetMonsterColorStr, or the enemy colour when
            // that returns 0. Any other value gives green. fightType stays 0 when scene data is
            // missing, so the name is yellow.
            int fightType = 0;
            if (Global.Data != null && Global.Data.GameScene != null && Global.Data.GameScene.CurrentMapData != null)
            {
                fightType = Global.GetFightTargetType(this, false, Global.Data.GameScene.CurrentMapData.PKMode);
            }

            if (fightType == 0)//RT_NORMAL
            {
                fightType = 13;
                NameColor = UnityEngine.Color.yellow;
            }
            else if (fightType == -1)//RT_FORCE_FIGHT
            {
                fightType = 12;
                uint nameColor = GetMonsterColorStr((int)this.MonsterType);
                if (nameColor > 0)
                {
                    NameColor = TMUITool.HexToColorEx(nameColor);
                }
                else
                    NameColor = TMUITool.HexToColorEx(UIConst.NewUI_UInt_RoleColor_Enemy);
            }
            else
            {
                fightType = 11;
                NameColor = UnityEngine.Color.green;
            }

            // Passing false updates BloodColor and NameColor without asking MonsterInfoManager to
            // restyle.
            UpdateLifeBarStyle(false);

            // Add MonsterInfoManager
            if (Global.Data != null && Global.Data.roleData != null && this.MData.MasterRoleID == Global.Data.roleData.RoleID)
            {
                MonsterInfoManager.Instance.ShowMonsterInfo(this);
            }
            else if (Global.Data != null && Global.Data.GameScene != null && this.MData.MasterRoleID > 0 && Global.Data.GameScene.CurrentMapData != null)
            {
                MonsterInfoManager.Instance.ShowMonsterInfo(this);
            }
            else if (tmpMonsterVo.ShowBlood != 0)
            {
                if (MonsterType == MonsterTypes.Boss ||
                MonsterType == MonsterTypes.Rarity ||
                 MonsterType == MonsterTypes.BloodCastleGateAndCrystal
                    || MonsterType == MonsterTypes.BingBoss
                    || MonsterType == MonsterTypes.HuoBoss
                    || MonsterType == MonsterTypes.TieXueBingBoss
                    || MonsterType == MonsterTypes.TieXueHuoBossBoss
                    || MonsterType == MonsterTypes.ZhanMengZhanChangBoss
                    )
                {
                    MonsterInfoManager.Instance.ShowMonsterInfo(this);
                }
                else if (MonsterType == MonsterTypes.CaiJiByTime)
                {
                    MonsterInfoManager.Instance.ShowMonsterInfo(this);
                }

                // These scene-class checks run independently of the type checks above.
                SceneUIClasses sceneType = Global.GetMapSceneUIClass(-1);
                if (sceneType == SceneUIClasses.ZhanMengZhanChang)
                {
                    if (MonsterType == MonsterTypes.LangHunTower ||
                        MonsterType == MonsterTypes.JunQi)
                    {
                        MonsterInfoManager.Instance.ShowMonsterInfo(this);
                    }
                }
                else if (sceneType == SceneUIClasses.ZhuShenShengLian)
                {
                    MonsterInfoManager.Instance.ShowMonsterInfo(this);
                }
            }

            // Monsters whose 3D resource name equals ZuduiFuBen_MiJiShouHu.MonsterName face
            // direction 0, and their root rotation is snapped immediately.
            if (ZuduiFuBen_MiJiShouHu.MonsterName == MonsterVOLogic.GetMonster3DResNameByID(this.ExtensionID))
            {
                this.Direction = 0;
                mRootTrans.rotation = Quaternion.Euler(0, 0, 0);
            }

            if (tmpMonsterVo != null)
            {
                // The collider centre and size come from the config row.
                BoxCollider tmpCollider = mRoleRoot.collider;
                tmpCollider.center = tmpMonsterVo.CollideCenter;
                tmpCollider.size = tmpMonsterVo.CollideSize;
            }

            // Unless HideBlack is 1, a "yingzi" child is loaded 0.05 units above the root.
            // OnFakeShadowLoadComplete records it.
            if (tmpMonsterVo.HideBlack != 1)
            {
                Vector3 localPosition = new Vector3(0.0f, 0.05f, 0.0f);
                string bundleID = MuAssetManager.GetBundleID("Decoration", "yingzi");
                U3DUtils.LoadChildRes("yingzi", bundleID, _the3DGameObject, localPosition, 1.0f, -1, OnFakeShadowLoadComplete);
            }
        }

        /// <summary>
        /// Returns a packed colour for Boss, Rarity and Noraml. For any other type it returns 0,
        /// which tells the caller to use the enemy colour.
        /// </summary>
        private uint GetMonsterColorStr(int type)
        {
            switch (type)
            {
                case (int)MonsterTypes.Boss:
                    return UIConst.NewUI_UInt_RoleColor_Boss;
                case (int)MonsterTypes.Rarity:
                    return UIConst.NewUI_UInt_RoleColor_Rarity;
                case (int)MonsterTypes.Noraml:
                    return UIConst.NewUI_UInt_RoleColor_Normal;
            }
            return 0;
        }

        /// <summary>
        /// Requires CreateRootObject to have run, because it needs mRootTrans and vo. Any previous
        /// body or pending loader is released first, so repeated show cycles do not stack bodies.
        /// The result arrives in OnMonsterLoadCompleted, parented under the root.
        /// </summary>
        private void LoadBody()
        {
            if (mRootTrans == null)
            {
                MUDebug.LogError("mRootTrans is null " + ExtensionID);
                return;
            }

            UnloadBody();

            if (vo == null)
            {
                return;
            }
            MonsterNPCLoaderData loadData = new MonsterNPCLoaderData();
            loadData.resName = vo.ResName;
            loadData.spriteType = GSpriteTypes.Monster;
            loadData.typeID = ExtensionID;
            loadData.birthTime = mData.BirthTime;
            loadData.parent = _the3DGameObject;
            loadData.layer = LayerMask.NameToLayer(LayerName);
            mBodyLoader = new MonsterNPCResLoader(loadData, OnMonsterLoadCompleted);
        }

        /// <summary>
        /// Stops the pending load and releases the flash renderer and the body. mHitPoint is
        /// cleared so the old transform is not reused. The root, shadow and decorations stay in
        /// place.
        /// </summary>
        private void UnloadBody()
        {

            if (mBodyLoader != null)
            {
                mBodyLoader.Stop();
                mBodyLoader = null;
            }

            if (mFlashRenderer != null)
            {
                mFlashRenderer.Release();
                mFlashRenderer = null;
            }

            if (null != mBodyObject)
            {
                ManualReleaseAllCache(mBodyObject);
                ManagedObject.RemoveObject(mBodyObject);
                mBodyObject = null;
            }

            mHitPoint = null;
        }

        private void OnFakeShadowLoadComplete(ChildResLoaderData data, GameObject g)
        {
            // Uses Unity's overloaded bool test, so a destroyed object counts as missing.
            if (!g)
            {
                return;
            }
            mFakeShadowObject = g;
            // The shadow renderer follows the scene monster toggle, not mVisible.
            mFakeShadowObject.GetComponentInChildren<MeshRenderer>().enabled = Global.Data.GameScene.IsMonsterVisible;
        }

        /// <summary>
        /// Clears mBodyLoader first because this load has finished. It then configures the
        /// animator, hit point, materials, layer, flash renderer, mesh size, sound, controller,
        /// decorations, birth state, scale, HUD offset and buffs, in that order.
        /// </summary>
        private void OnMonsterLoadCompleted(MonsterNPCLoaderData data, GameObject go)
        {
            mBodyLoader = null;
            if (!go)
            {
                return;
            }

            mBodyObject = go;
            mAnimator = mBodyObject.gameObject.GetComponent<Animator>();
            SceneUIClasses ss = Global.GetMapSceneUIClass(-1);
            if (mAnimator != null)
            {
                // In Demon and BloodCastle scenes the animator stops completely when off-screen.
                // Elsewhere it always animates.
                if (ss == GameFramework.Logic.SceneUIClasses.Demon || ss == GameFramework.Logic.SceneUIClasses.BloodCastle)
                {
                    mAnimator.cullingMode = AnimatorCullingMode.CullCompletely;
                }
                else
                {
                    mAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                }

            }
            GameObject hitPointObj = U3DUtils.FindGameObjectByName(go, "mingzhong");
            if (hitPointObj != null)
            {
                mHitPoint = hitPointObj.transform;
            }
            U3DUtils.AddSpecialGameObjects4Monster(go, ExtensionID);
            U3DUtils.ReplaceMaterials4Monster(go, ExtensionID);
            go.name = data.resName;

            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(LayerName));
            // Releases a renderer left from a previous body before one is created for this mesh.
            if (mFlashRenderer != null)
            {
                mFlashRenderer.Release();
            }

            //闪烁
            mFlashRenderer = new FlashRenderer(mBodyObject.GetComponentInChildren<SkinnedMeshRenderer>());
            MeshSize = U3DUtils.GetMeshSize(go.transform);
            //出生自动播放音效
            PlayBirthSound();

            // A new controller is created for each loaded body and replaces any earlier one.
            mActionStateMachine = new MonsterActionCtl(this);
            // Decorations added earlier were parented to the root. They are moved onto the body
            // transform here.
            SetParentAgain(mBodyObject.transform);

            #region  创建怪物出生特效

            // Birth is entered only for a fresh spawn. With a RefreshAnimation clip, the clip
            // length in ms must be at least the age since BirthTime, so a 1.5 s clip covers ages
            // up to 1500 ms. With only a BornFx that is neither -1 nor 0, the age must be at most
            // 1000 ms. A BirthTime of 0 always counts as fresh.
            if (SpriteType == GSpriteTypes.Monster && animator != null)
            {
                MonsterVO tmpMvo = ConfigVO<MonsterVO>.Instance.GetData(mData.ExtensionID);
                AnimationClip CurClip = mActionStateMachine.tmAnimator.GetClip(GetMonsterBornName());
                if (CurClip != null || (tmpMvo.BornFx != -1 && tmpMvo.BornFx != 0))
                {
                    if (CurClip != null)
                    {
                        if ((CurClip.length * 1000) >= (Global.GetCorrectLocalTime() - mData.BirthTime) || mData.BirthTime == 0)
                        {
                            mActionStateMachine.SetSpriteState(ActionState.Birth);
                        }
                    }
                    else
                    {
                        if ((tmpMvo.BornFx != -1 && tmpMvo.BornFx != 0))
                        {
                            if (1000 >= (Global.GetCorrectLocalTime() - mData.BirthTime) || mData.BirthTime == 0)
                            {
                                mActionStateMachine.SetSpriteState(ActionState.Birth);
                            }
                        }
                    }
                }
            }

            #endregion
            U3DUtils.AddChild(_the3DGameObject, go);

            if (MonsterType == MonsterTypes.CaiJiByTime)
            {
                // Timed-gathering monsters attach the decoration whose ID is parsed from
                // HangEffectName.
                LoadEffectObject(Global.SafeConvertToInt32(monsterVo.HangEffectName));
            }

            OnMonsterLifeChange();
            // A scale of 0 or 1 both give unit scale. Any other value scales uniformly, so 1.5
            // gives (1.5, 1.5, 1.5).
            float radio = (float)MonsterVOLogic.GetMonster3DResScaleByID(ExtensionID);
            if ((radio != 1f) && (radio != 0))
            {
                mBodyObject.transform.localScale = new Vector3(radio, radio, radio);
            }
            else
            {
                mBodyObject.transform.localScale = Vector3.one;
            }
            // The HUD height is recomputed for the new body, and buff effects already in the
            // record are applied now that the body exists.
            MonsterInfoManager.Instance.UpdateYOffset(this);
            NewBuffManager.ProcessEffects(RoleID, mData.BuffEffects, 0);
        }

        /// <summary>
        /// Returns the configured RefreshAnimation clip name, or null when the ID has no config
        /// row.
        /// </summary>
        public string GetMonsterBornName()
        {
            MonsterVO tmpMvo = ConfigVO<MonsterVO>.Instance.GetData(ExtensionID);
            if (tmpMvo != null)
            {
                return tmpMvo.RefreshAnimation;
            }
            return null;
        }

        public override void InvokeBodyFlash()
        {
            // Each call moves the end of the flash to 0.1 s from now. The renderer is switched on
            // only when a flash starts, and OnFrameRender switches it off afterwards.
            mEndFlashTime = Time.time + 0.1f;
            if (mIsFlashing)
            {
                return;
            }
            mIsFlashing = true;
            if (mFlashRenderer != null)
            {
                mFlashRenderer.SetState(true);
            }
        }

        /// <summary>
        /// Plays the birth sound at most once every 2 seconds per ExtensionID across all instances.
        /// A second spawn of the same type 1.5 s later stays silent, while one at 2.5 s plays and
        /// resets the timestamp.
        /// </summary>
        private void PlayBirthSound()
        {
            if (string.IsNullOrEmpty(vo.PlaySound))
            {
                return;
            }

            if (!MonsterBirthSoundDic.ContainsKey(ExtensionID))
            {
                RalroTiaManager.Instance.PlaySound(vo.PlaySound);
                MonsterBirthSoundDic[ExtensionID] = Time.time;
            }
            else
            {
                if (Time.time > MonsterBirthSoundDic[ExtensionID] + 2.0f)
                {
                    RalroTiaManager.Instance.PlaySound(vo.PlaySound);
                    MonsterBirthSoundDic[ExtensionID] = Time.time;
                }
            }
        }

        private void OnBuffStutasChange(int oldVal, int newVal)
        {
            // Only bit 8192 of the new mask is tested, and oldVal is not consulted. Setting an
            // unchanged mask therefore repeats the show or release call.
            if ((newVal & 8192) != 0)
            {
                SetJueXingHUDVisible(true);
            }
            else
            {
                SetJueXingHUDVisible(false);
            }
        }

        private void SetJueXingHUDVisible(bool visible)
        {
            if (visible)
            {
                MonsterInfoManager.Instance.ShowJueXingSprite(this);
            }
            else
            {
                MonsterInfoManager.Instance.ReleaseJueXingSprite(this);
            }
        }

        public override void Destroy()
        {
            // mDestroyed makes this idempotent. The body, buffs and loaders are released before
            // base.Destroy, and the local references are cleared after it.
            if (mDestroyed)
            {
                return;
            }
            mDestroyed = true;

            if (mFlashRenderer != null)
            {
                mFlashRenderer.Release();
                mFlashRenderer = null;
            }

            NewBuffManager.RemoveAllBuffEffect(this);

            if (mBodyObject)
            {
                ManualReleaseAllCache(mBodyObject);
                ManagedObject.RemoveObject(mBodyObject);
                mBodyObject = null;
            }

            mFakeShadowObject = null;

            if (TargetDecoLoader != null)
            {
                TargetDecoLoader.Stop();
            }

            if (mBodyLoader != null)
            {
                mBodyLoader.Stop();
            }

            base.Destroy();
            mRoleRoot = null;
            _the3DGameObject = null;
            mRootTrans = null;

            RenderManager.RemoveObject(this);
            // This decrement mirrors the increments in Start and ShowObject for visible normal
            // monsters.
            if (MonsterType == MonsterTypes.Noraml && mVisible)
            {
                GScene.VisibleMonsterCount--;
            }
        }

        public override void ShowObject()
        {
            // Returns early if already visible. Otherwise it counts a normal monster and reloads
            // the body. The budget check from Start is not applied here.
            if (mVisible)
            {
                return;
            }

            mVisible = true;
            if (MonsterType == MonsterTypes.Noraml)
            {
                GScene.VisibleMonsterCount++;
            }

            LoadBody();

            if (mFakeShadowObject)
            {
                mFakeShadowObject.GetComponentInChildren<MeshRenderer>().enabled = true;
            }
        }

        public override void HideObject()
        {
            // The mirror of ShowObject: it uncounts a normal monster, unloads the body and hides
            // the shadow renderer.
            if (!mVisible)
            {
                return;
            }

            if (MonsterType == MonsterTypes.Noraml)
            {
                GScene.VisibleMonsterCount--;
            }

            mVisible = false;
            UnloadBody();

            if (mFakeShadowObject)
            {
                mFakeShadowObject.GetComponentInChildren<MeshRenderer>().enabled = false;
            }
        }

        public override void OnFrameRender()
        {
            // Each frame runs in this order: end the flash, ease the rotation, sink in
            // BloodCastle, then handle death. Death handling returns early, so a dead monster's
            // controller is no longer updated.
            if (mIsFlashing && Time.time > mEndFlashTime)
            {
                mIsFlashing = false;
                if (mFlashRenderer != null)
                {
                    mFlashRenderer.SetState(false);
                }
            }

            if (mRootTrans && _Rotation != mRootTrans.rotation)
            {
                // The slerp factor is deltaTime times 15, about 0.25 at 60 fps, so roughly a
                // quarter of the remaining turn is closed each frame.
                mRootTrans.rotation = Quaternion.Slerp(mRootTrans.rotation, _Rotation, Time.deltaTime * 15);
            }

            // Dead monsters on an obstruction cell in BloodCastle sink with growing speed.
            // mFallSpeed starts at -5, so they first rise slightly and begin to fall once it
            // passes zero after about 0.5 s.
            if (mRootTrans && VLife <= 0
            && Global.GetMapSceneUIClass(-1) == SceneUIClasses.BloodCastle
            && Global.CurrentMapData.OnObstruction(Coordinate))
            {
                mFallSpeed += Time.deltaTime * 10;
                mRootTrans.localPosition = new Vector3(mRootTrans.localPosition.x, mRootTrans.localPosition.y - Time.deltaTime * mFallSpeed, mRootTrans.localPosition.z);
            }

            if (ProcessDead())
            {
                return;
            }

            // A PreAttack that lasts 1.5 s of accumulated frame time falls back to Stand.
            if (this.Action == GActions.PreAttack)
            {
                _PrevAttack += Time.deltaTime;
                if (_PrevAttack >= 1.5f)
                {
                    _PrevAttack = 0;
                    this.Action = GActions.Stand;
                }
            }
            else
                _PrevAttack = 0;

            if (MonsterAction != null)
            {
                MonsterAction.Update();
            }
        }

        /// <summary>
        /// Empty. It is called after the body loads.
        /// </summary>
        public void OnMonsterLifeChange()
        {
        }

        /// <summary>
        /// Builds an effect load request from the DecorationVO row. HangPos 0 places the effect at
        /// the root's local position and rotation with no parent. HangPos 1 parents it to the root
        /// at the origin. Any other value parents it to the named body child, and leaves parent and
        /// position unset if that child is missing. Unknown IDs do nothing.
        /// </summary>
        public void LoadEffectObject(int effectID)
        {
            DecorationVO dvo = ConfigVO<DecorationVO>.Instance.GetData(effectID);
            if (dvo != null)
            {
                FxResLoaderData data = new FxResLoaderData();
                EffectEvent evt = new EffectEvent();
                data.effEvent = evt;
                data.assetName = dvo.ResName;
                data.skillID = 0;
                data.soundName = dvo.Sound;
                // For a monster SpriteType is never Leader, so this equals dvo.Limit.
                data.isLimited = dvo.Limit && SpriteType != GSpriteTypes.Leader;
                if (dvo.HangPos == 0)
                {
                    data.localPosition = The3DGameObject.transform.localPosition;
                    data.localRotation = this.Rotation;
                }
                else if (dvo.HangPos == 1)
                {
                    data.parent = The3DGameObject.transform;
                    data.localPosition = Vector3.zero;
                    data.localRotation = Quaternion.Euler(Vector3.zero);
                }
                else
                {
                    var point = U3DUtils.FindGameObjectByName(this.BodyObject, EffectControl.GetHangPosObjNameByID(dvo.HangPos));
                    if (null != point)
                    {
                        data.parent = point.transform;
                        data.localPosition = Vector3.zero;
                        data.localRotation = Quaternion.Euler(Vector3.zero);
                    }
                }
                evt.Duration = dvo.Duration;
                evt.ID = dvo.ID;
                evt.IsEnable = false;
                evt.StartTime = dvo.StartTime;
                evt.isLoop = dvo.isLoop;
                // Effects with a StartTime of 0 or less start enabled. Others are loaded disabled.
                if (evt.StartTime <= 0)
                {
                    evt.IsEnable = true;
                }

                evt.Loader = new FxResLoader(data, OnFxLoadComplete);
            }
        }

        /// <summary>
        /// Stores the loaded object on its event. Effects that are not yet enabled are deactivated
        /// and flagged isSkillManage on their ManagedObject.
        /// </summary>
        private void OnFxLoadComplete(FxResLoaderData data, GameObject go)
        {
            if (null == go)
            {
                return;
            }

            data.effEvent.Obj = go;

            if (!data.effEvent.IsEnable)
            {
                var manageObj = go.GetComponent<ManagedObject>();
                if (null != manageObj)
                {
                    manageObj.isSkillManage = true;
                }
                go.SetActive(false);
            }
        }

        private Vector3 MeshSize = Vector3.zero;
        /// <summary>
        /// Returns zero until a body has loaded.
        /// </summary>
        public override Vector3 GetOrigMeshSize()
        {
            return MeshSize;
        }

        /// <summary>
        /// Forces the death action, which puts the controller into Death and records the lifetime.
        /// It then runs the removal check at once instead of waiting for the next frame; removal
        /// still requires IsDeath to be true.
        /// </summary>
        public override void ExternalDeath()
        {
            if (this.Action != GActions.Death)
            {
                this.Action = GActions.Death;
            }
            ProcessDead();
        }

        /// <summary>
        /// Damage text appears 0.7 times the object's height offset above its position. Nothing is
        /// shown before the root exists.
        /// </summary>
        public override void AddHeadText(string text, DmgInfoType textType = DmgInfoType.Normal)
        {
            if (null != _the3DGameObject)
            {
                Vector3 vPos = _the3DGameObject.transform.position;
                vPos.y += Global.GetYOffset(_the3DGameObject) * 0.7f;
                DamageInfoManager.Instance.AddDmgInfo(vPos, textType, text);
            }
        }

        public override bool IsContinuePlay(GActions gActions)
        {
            return false;
        }

        /// <summary>
        /// Effect objects keyed by id, at most one per id. AddChild retires the previous object
        /// when an id is reused.
        /// </summary>
        private Dictionary<string, GameObject> mChildGameObjects = new System.Collections.Generic.Dictionary<string, GameObject>();

        /// <summary>
        /// 所有附属对象列表
        /// </summary>
        private DictionaryView<string, GDecoration> ChildrenObjectsDict = new DictionaryView<string, GDecoration>();

        /// <summary>
        /// 增加附属对象
        /// </summary>
        /// <param name="deco"></param>
        public override void Add(GDecoration deco)
        {
            //如果原来有相同名字的子对象被删除，抛出异常

            if (ChildrenObjectsDict.ContainsKey(deco.Name) && deco.Name != "UpLevel")
            {
                Global.AssertException(false, string.Format(Global.GetLang("GSprite.Add 函数执行重复的对象添加!")));
                return;
            }
            // Duplicate names are reported and rejected, except "UpLevel", which overwrites the
            // existing entry. Decorations hang on the root until OnMonsterLoadCompleted moves them
            // to the body.
            ChildrenObjectsDict[deco.Name] = deco;
            deco.Parent = mRootTrans;
            deco.Tag = this;
        }

        /// <summary>
        /// 移除附属对象
        /// </summary>
        /// <param name="deco"></param>
        public override void Remove(GDecoration deco)
        {
            // Only a registered name is removed. The decoration that gets destroyed is the
            // argument passed in.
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
            // A null or empty name does nothing.
            if (string.IsNullOrEmpty(fuzzyName))
            {
                return;
            }

            // A key containing fuzzyName wins immediately. An entry whose first child's name
            // contains it is remembered, but a later match can replace it. At most one entry is
            // destroyed per call.
            string foundKey = null;
            var itr = ChildrenObjectsDict.GetEnumerator();
            while (itr.MoveNext())
            {
                var item = itr.Current.Value;
                if (item.The3DGameObject && item.The3DGameObject.transform.childCount > 0 &&
                    item.The3DGameObject.transform.GetChild(0).name.Contains(fuzzyName))
                {
                    foundKey = itr.Current.Key;
                }
                if (itr.Current.Key.Contains(fuzzyName))
                {
                    foundKey = itr.Current.Key;
                    break;
                }
            }

            if (foundKey != null && ChildrenObjectsDict.ContainsKey(foundKey))
            {
                ChildrenObjectsDict[foundKey].Destroy();
                ChildrenObjectsDict.Remove(foundKey);
            }
        }

        /// <summary>
        /// 查找附属对象
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public override Interface.IObject FindName(string name)
        {
            // Exact name lookup. It returns null when the name is absent.
            if (ChildrenObjectsDict.ContainsKey(name))
                return ChildrenObjectsDict[name];
            return null;
        }

        public override void AddChild(string id, GameObject obj)
        {
            // When a different, active object is replaced under the same id, its end callback is
            // detached. It is then released through its ManagedObject, or unparented and
            // deactivated if it has none. Passing the same object again only re-registers it.
            GameObject childObj = null;
            if (mChildGameObjects.TryGetValue(id, out childObj))
            {
                if (childObj && childObj.activeSelf && childObj != obj)
                {
                    var playCtl = childObj.GetComponent<FxPlayController>();
                    if (playCtl)
                    {
                        playCtl.onEnd = null;
                    }
                    var manageObj = childObj.GetComponent<ManagedObject>();
                    if (manageObj)
                    {
                        manageObj.ManualRelease();
                    }
                    else
                    {
                        childObj.transform.SetParent(null);
                        childObj.SetActive(false);
                    }
                }
                mChildGameObjects.Remove(id);
            }

            mChildGameObjects.Add(id, obj);
        }

        public override void RemoveChild(string id)
        {
            GameObject childObj = null;
            // Unknown ids are ignored.
            if (mChildGameObjects.TryGetValue(id, out childObj))
            {
                ManagedObject.RemoveObject(childObj);
                mChildGameObjects.Remove(id);
            }
        }
        /// <summary>
        /// Detaches and hides only children whose names contain one of the listed markers. The
        /// entries stay in the dictionary.
        /// </summary>
        private void RemoveAllChild()
        {
            var itr = mChildGameObjects.GetEnumerator();
            while (itr.MoveNext())
            {
                String key = itr.Current.Key;
                GameObject go = mChildGameObjects[key];
                if (go != null)
                {
                    if (go.name.Contains("yingzi") || go.name.Contains("JDGQ") || go.name.Contains("SDMB_effect"))
                    {
                        go.transform.parent = null;
                        go.SetActive(false);
                    }
                }

            }
        }

        public override void CheckAttackAction()
        {
            // Promotes PreAttack to Attack, which the Action setter turns into the controller's
            // Attack state.
            if (this.Action == GActions.PreAttack)
            {
                this.Action = GActions.Attack;
            }
        }

        public override void ShowLifeBar()
        {
            MonsterInfoManager.Instance.UpdateMonsterLife(this, true);
        }

        /// <summary>
        /// Does nothing for monsters.
        /// </summary>
        public override void HideLifeBar()
        {
        }

        public override void RandomPlaySpriteSound(bool isFirstPlay = false)
        {
            // Plays PlaySoundURL whatever isFirstPlay is.
            RalroTiaManager.Instance.PlaySound(_PlaySoundURL);
        }

        /// <summary>
        /// 根据敌我关系更新血条样式和名字颜色
        /// </summary>
        /// <param name="updateHUD"></param>
        public void UpdateLifeBarStyle(bool updateHUD)
        {
            SceneUIClasses sceneType = Global.GetMapSceneUIClass(-1);
            // The style defaults to Enemy. For a monster with a master, the player check sets
            // Peace, but the master sprite's BloodColor then overrides it, or Peace is used when
            // the master is not found. Without a master, friends of the leader get Peace.
            BloodColorStyle style = BloodColorStyle.Enemy;
            if (mData.MasterRoleID != 0)
            {
                if (mData.MasterRoleID == Global.Data.roleData.RoleID)
                {
                    style = BloodColorStyle.Peace;
                }

                GSprite master = ObjectsManager.FindSprite(mData.MasterRoleID);
                if (master != null)
                {
                    style = master.BloodColor;
                }
                else
                {
                    style = BloodColorStyle.Peace;
                }
            }
            else if (Global.Data.GameScene.Leader.TargetCharacter.TargetIsFriend(TargetCharacter))
            {
                style = BloodColorStyle.Peace;
            }

            // The listed scene classes recompute the style from the leader's friend check and also
            // set NameColor. DragonBattle tests for the same camp first.
            switch (sceneType)
            {
                case SceneUIClasses.LuoLanChengZhan:
                case SceneUIClasses.HuanYingSiYuan:
                case SceneUIClasses.Battle:
                case SceneUIClasses.TieXueLuJing:
                case SceneUIClasses.ZhanMengZhanChang:
                    if (Global.Data.GameScene.Leader.TargetCharacter.TargetIsFriend(TargetCharacter))
                    {
                        style = BloodColorStyle.Peace;
                        NameColor = TMUITool.HexToColorEx(UIConst.NewUI_UInt_RoleColor_NPC);
                    }
                    else
                    {
                        style = BloodColorStyle.Enemy;
                        NameColor = TMUITool.HexToColorEx(UIConst.NewUI_UInt_RoleColor_Enemy);
                    }
                    break;
                case SceneUIClasses.DragonBattle:
                    // Compares the leader's camp with the Camp that CreateChatacter copied from
                    // mData at construction.
                    if (Global.Data.GameScene.Leader.CurRoleData.Camp == TargetCharacter.Camp)
                    {
                        style = BloodColorStyle.Peace;
                        NameColor = TMUITool.HexToColorEx(UIConst.NewUI_UInt_RoleColor_NPC);
                    }
                    else if (Global.Data.GameScene.Leader.TargetCharacter.TargetIsFriend(TargetCharacter))
                    {
                        style = BloodColorStyle.Peace;
                        NameColor = TMUITool.HexToColorEx(UIConst.NewUI_UInt_RoleColor_NPC);
                    }
                    else
                    {
                        style = BloodColorStyle.Enemy;
                        NameColor = TMUITool.HexToColorEx(UIConst.NewUI_UInt_RoleColor_Enemy);
                    }
                    break;
            }

            // BloodColor, and the HUD when requested, change only when the style actually differs.
            if (style != BloodColor)
            {
                BloodColor = style;
                if (updateHUD)
                {
                    MonsterInfoManager.Instance.UpdateLifeBarStyle(this);
                }
            }
        }

        /// <summary>
        /// 坐标改变后同步3D位置和地图格子
        /// </summary>
        private void ChangeCoordinateProperty()
        {
            if (null != mRootTrans)
            {
                // Converts centimetres to metres, so (2500, 1200) moves the root to x 25, z 12.
                // The current height is kept here for Move3D to resample.
                Vector3 newPos = new Vector3(mCoordinate.X * 0.01f, mRootTrans.localPosition.y, mCoordinate.Y * 0.01f);
                Move3D(newPos - mRootTrans.localPosition, newPos);
            }

            if (Global.Data == null || Global.Data.GameScene == null || !Global.Data.GameScene.EnableChangMap)
            {
                return;
            }

            Action = GActions.Walk;
            Point grid = Global.CurrentMapData.CentiMeter2Grid(Coordinate);
            // The map grid is updated only when the cell changes, and the stored old cell moves
            // along with it.
            if (grid.X != OldGridX || grid.Y != OldGridY)
            {
                Global.CurrentMapData._MapGrid.MoveObjectEx(OldGridX, OldGridY, grid.X, grid.Y, this);
                OldGridX = grid.X;
                OldGridY = grid.Y;
            }
        }

        private void SetParentAgain(Transform parent)
        {
            // Reparents every stored decoration and re-tags it with this sprite.
            var itr = ChildrenObjectsDict.GetEnumerator();
            while (itr.MoveNext())
            {
                var deco = itr.Current.Value;
                if (deco != null)
                {
                    deco.Parent = parent;
                    deco.Tag = this;
                }
            }
        }

        /// <summary>
        /// Destroys every decoration and empties the dictionary.
        /// </summary>
        private void ClearAllNoParentChildrenObjects()
        {
            var itr = ChildrenObjectsDict.GetEnumerator();
            while (itr.MoveNext())
            {
                var deco = itr.Current.Value;
                if (deco != null)
                {
                    deco.Destroy();
                }
            }
            ChildrenObjectsDict.Clear();
        }

        /// <summary>
        /// 检查是否已经死亡
        /// </summary>
        /// <returns></returns>
        private bool ProcessDead()
        {
            // Returns true on every frame while IsDeath holds, which makes OnFrameRender skip the
            // rest of its work. The removal work below runs only after Time.time exceeds
            // mDyingEndTime.
            if (IsDeath)
            {
                //停止几秒，然后开始死亡
                if (Time.time > mDyingEndTime)
                {
                    GScene gscene = Global.Data.GameScene;

                    //从场景中移除怪物对象
                    if (null != gscene.SpriteDeadNotify)
                    {
                        gscene.SpriteDeadNotify(this, new SpriteNotifyEventArgs { RoleID = this.RoleID, SpriteType = this.SpriteType, ShowDlg = false, ExtensionID = this.ExtensionID });
                    }

                    if (this.RoleID == Global.LockedSpriteID)//如果死亡的是主角的目标，则清除目标ID
                    {
                        SetLockedDeco(false);

                        // The leader's own lock is cleared only if it matched the global lock.
                        if (gscene.Leader.LockedSpriteID == Global.LockedSpriteID)
                        {
                            gscene.Leader.LockedSpriteID = 0;
                        }

                        Global.LockedSpriteID = 0;
                    }

                    gscene.AddSpriteDeadDeco(this);
                    gscene.ResetShenShouExists(this);

                    SpriteBodyManager.RemoveObject(this, true);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps the current Action to a clip name and wrap mode. Stand, Walk and unmapped actions
        /// loop, while Attack, IdleStand, Death and Injured play once.
        /// </summary>
        private string GetActionName(out WrapMode wrapMode)
        {
            wrapMode = WrapMode.Loop;
            string action_name = "Stand";
            switch (Action)
            {
                case GActions.Stand:
                    action_name = "Stand";
                    break;
                case GActions.Walk:
                    action_name = "Walk";
                    break;
                case GActions.Attack:
                    wrapMode = WrapMode.Once;
                    action_name = "Attack";
                    break;
                case GActions.IdleStand:
                    wrapMode = WrapMode.Once;
                    action_name = "Relax";
                    break;
                case GActions.Death:
                    //一定要死亡动作
                    wrapMode = WrapMode.Once;
                    action_name = "Die";
                    break;
                case GActions.Injured:
                    wrapMode = WrapMode.Once;
                    // With int arguments, Random.Range excludes the upper bound, so action_num is
                    // 1 and the name is "Hit01".
                    int action_num = UnityEngine.Random.Range(1, 2);
                    action_name = "Hit0" + action_num;
                    break;
            }

            return action_name;
        }

        /// <summary>
        /// 目标选中标识
        /// </summary>
        /// <param name="locked"></param>
        private void SetLockedDeco(bool locked)
        {
            // When locking, adds decoration 31 if the leader and this monster are opposed under
            // the map's PK mode, otherwise 30. It is registered as "lockedDeco" unless one already
            // exists. Unlocking hands the existing one to SpriteBodyManager.
            if (locked)
            {
                if (FindName("lockedDeco") == null)
                {
                    int lockedDecoID = Global.IsOpposition(Global.Data.GameScene.Leader, this,
                        false, Global.Data.GameScene.CurrentMapData.PKMode) ? 31 : 30;
                    GDecoration deco = Global.GetDecoration(lockedDecoID, new Point(0, 0));
                    if (deco != null)
                    {
                        deco.Name = "lockedDeco";
                        Add(deco);
                    }
                }
            }
            else
            {
                GDecoration lockedDeco = FindName("lockedDeco") as GDecoration;
                if (lockedDeco != null)
                {
                    SpriteBodyManager.RemoveObject(lockedDeco, true);
                }
            }
        }
        /// <summary>
        /// Starts negative, so the BloodCastle sink in OnFrameRender begins with a short rise.
        /// </summary>
        private float mFallSpeed = -5;
        /// <summary>
        /// Does the same sinking step as OnFrameRender, but without the death and scene checks.
        /// </summary>
        private void ForceToQuickFall()
        {
            if (null == mRootTrans)
            {
                return;
            }
            if (!Global.CurrentMapData.OnObstruction(Coordinate))
            {
                return;
            }
            mFallSpeed += Time.deltaTime * 10;

            mRootTrans.localPosition = new Vector3(mRootTrans.localPosition.x, mRootTrans.localPosition.y - Time.deltaTime * mFallSpeed, mRootTrans.localPosition.z);
        }

        /// <summary>
        /// Applies the offset to the root, then snaps the height to the terrain only after a move
        /// of 0.5 m or more on x or z since the last snap. Moving from x 10.0 to 10.3 keeps the old
        /// height, while 10.6 resamples.
        /// </summary>
        private void Move3D(Vector3 offset, Vector3 newPos)
        {
            if (null == mRootTrans)
            {
                return;
            }
            mRootTrans.localPosition += offset;
            float fPosPrecision = 0.5f;
            if (Mathf.Abs(mRootTrans.localPosition.x - tempX) < fPosPrecision
                && Mathf.Abs(mRootTrans.localPosition.z - tempY) < fPosPrecision)
            {
                return;
            }
            Vector3 pos = mRootTrans.position;

            Vector3 terrainPos = Global.GetGroundPos(pos.x, mRootTrans.position.z, mRootTrans.position.y);

            // A zero vector from GetGroundPos counts as no ground and leaves both the height and
            // the snap point unchanged.
            if (terrainPos != Vector3.zero)
            {
                mRootTrans.localPosition = new Vector3(mRootTrans.localPosition.x, terrainPos.y, mRootTrans.localPosition.z);


                tempY = mRootTrans.localPosition.z;
                tempX = mRootTrans.localPosition.x;
            }
        }
        /// <summary>
        /// Set once by Destroy and checked at its start.
        /// </summary>
        private bool mDestroyed = false;
        
    }

}
