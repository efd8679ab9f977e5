/*
 * Represents one scene sprite (own role, other player, fake role, monster, NPC or flag) by pairing
 * logical state such as grid coordinate, eight-way direction, action and speed with a Unity model
 * that is loaded asynchronously per sprite type and driven through the legacy Animation component.
 * Start begins loading once and registers with RenderManager; each load callback installs the
 * model in _the3DGameObject, caches its transform and kinematic Rigidbody, and sets
 * LoadReal3DResOK and LoadReal3DWeaponOk, which the Action setter checks before an ordinary action
 * change. Setting Action runs ChangeAction, which only records a clip name and wrap mode;
 * OnFrameRender then calls UpdateAnimation each frame, which crossfades that clip and fires
 * PrepareAnimation and PlayingAnimation as it starts and EndAnimation as a one-shot clip finishes.
 * EndAnimation raises SpriteChangeAction and returns the sprite to Stand or records its death, and
 * ProcessDead later raises SpriteDead after a delay.
 */
using System;
using System.Collections.Generic;
using AldaRix.Drawing;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Render;
using AldaRix.GameFramework.Logic;
using AldaRix.Common;
using UnityEngine;
using Server;
using Server.Data;
using Server.Tools;
using AldaRix.GameEngine.Network.Tools;

namespace AldaRix.GameEngine.GameCore
{
    /// <summary>
    /// Set SpriteType, MonsterType, ExtensionID and the other descriptive properties before calling
    /// Start, because Load3DRes picks the loader from SpriteType and the loaders read ExtensionID,
    /// Name and Coordinate. Until a load callback runs, _the3DGameObject and _Trans are null;
    /// methods such as Move3D, ForceToGround and HideObject check for that and return without
    /// effect.
    /// </summary>
    public class LegacySprite : GSprite
    {
        #region 属性
        private const int LowGSprite = 5;
        /// <summary>
        /// Upper bound handed to MathUtils.GetRandomNumber in RandomPlaySpriteSound, both for the
        /// reschedule delay in seconds (starting from 10) and for the one-in-N roll that decides
        /// whether the monster sound really plays.
        /// </summary>
        private const int MiddleGSprite = 20;
        /// <summary>
        /// Seconds spent in PreAttack, summed in OnFrameRender from Time.deltaTime; at 1.5 it
        /// resets and the sprite falls back to Stand, and any other action zeroes it.
        /// </summary>
        private float _PrevAttack = 0;
        private string _name; //角色名称
        /// <summary>
        /// Set by a model load callback; while false the general branch of the Action setter drops
        /// every change, so actions requested before the model exists are not applied.
        /// </summary>
        private bool LoadReal3DResOK;
        /// <summary>
        /// Set once weapons are handled, or at model load for monsters, NPCs and flags; player-type
        /// sprites also need it before the general Action branch will switch actions.
        /// </summary>
        private bool LoadReal3DWeaponOk;
        private string _VSName;
        /// <summary>
        /// Cached Animation component of the current model; filled lazily by the Animation property
        /// and refreshed by InitAnimation whenever a new model is installed.
        /// </summary>
        private Animation mAnimation; //当前动画
        private int _OldGridX = -1; //旧的格子X坐标
        private int _OldGridY = -1; //旧的格子Y坐标
        /// <summary>
        /// Magic ID whose skill clip ChangeAction plays when Action is Magic; -1 means none, and
        /// PlayingAnimation resets it to -1 for non-monsters once the magic clip starts.
        /// </summary>
        private int _CurrentMagic = -1; //当前施展的魔法
        private Vector2 mLastJoyPosition = Vector2.zero; //上一次虚拟摇杆的位置
        /// <summary>
        /// Taken from Global.GetCorrectLocalTime at construction and then at each accepted general
        /// action change; the monster-injured and PreAttack-replay branches of Action do not update
        /// it.
        /// </summary>
        private long _LastActionTicks = Global.GetCorrectLocalTime(); //最近更改动作的时间
        private bool mCanMove = true;
        private int mWaitingDirection; //待机方向
        /// <summary>
        /// Assigning it through the ExtensionID property may pin direction and position; see that
        /// setter.
        /// </summary>
        private int _ExtensionID = -1; //附加ID,当前用做NPCID和BossID 当前怪物场景
        /// <summary>
        /// Guardian pet controller; ShowObject and HideObject toggle its GameObject together with
        /// the sprite, and DestroyShouHuChong destroys it.
        /// </summary>
        private ShouHuChongController mPetController; //守护宠
        /// <summary>
        /// Current combo step, 1-based; GetLianZhaoMagicCode maps steps 1 to 5 to a skill code and
        /// anything else to -1.
        /// </summary>
        private int AttackNum = 1; //当前是第几击
        private GSkillMoveType _skillMoveType = GSkillMoveType.None; //技能的移动方式
        private bool mIsInSafeRegion;
        private WeaponStates mWeaponState = WeaponStates.None; //武器状态
        private GameObject _WeaponEffect; //武器特效 仅玩家有武器附加的特效
        private GameObject _DunEffect; //盾牌发光效果 玩家和玩家镜像有效

        private PetSprite _Pet; //宠物
        private GSprite _BiaoChe; //镖车敌方玩家自己才有效
        /// <summary>
        /// Monster ambient sound for RandomPlaySpriteSound and, for NPCs, the sound repeated on an
        /// interval; an empty value disables both.
        /// </summary>
        private string _PlaySoundURL = string.Empty;
        /// <summary>
        /// Candidates for PlayNpcTalkSound, one picked at random per call.
        /// </summary>
        private string[] _PlayNpcTalkSoundURLs = null;

        /// <summary>
        /// Grid coordinate in hundredths of a world unit: X maps to local x and Y to local z, each
        /// divided by 100, so (1500, 800) places the model at x 15 and z 8 with y taken from the
        /// ground.
        /// </summary>
        private AldaRix.Drawing.Point mCoordinate = new AldaRix.Drawing.Point(); //格子坐标
        /// <summary>
        /// One of eight directions, 0 to 7; the Direction setter clamps into that range.
        /// </summary>
        private int _Direction = 0; //方向
        /// <summary>
        /// Target rotation; OnFrameRender eases the transform toward it rather than snapping.
        /// </summary>
        private Quaternion _Rotation = Quaternion.identity;
        /// <summary>
        /// Start time of a temporary speed value read by MoveSpeed; 0 or less means the current
        /// speed has no end time.
        /// </summary>
        private long mMovingSpeedStartTicks = 0;
        private int mMovingSpeedSeconds = 0;
        /// <summary>
        /// Speed value returned by MoveSpeed; 1 is what gets restored when a timed speed expires.
        /// </summary>
        private double _MovingSpeed = 1;
        /// <summary>
        /// Current action, starting at Stand; only the Action setter writes it, so every change
        /// goes through its guards.
        /// </summary>
        private GActions _Action = GActions.Stand; //动作
        /// <summary>
        /// Requested visibility, kept even without a model so a load callback can re-apply an
        /// earlier hide.
        /// </summary>
        private bool _Visiblity = true; //是否显示
        /// <summary>
        /// Current model; replaced by each load callback and null until the first one completes.
        /// </summary>
        private GameObject _the3DGameObject; //3D对象

        /// <summary>
        /// Cached transform of the current model; null until a model is installed, which turns
        /// movement and grounding calls into no-ops.
        /// </summary>
        private Transform _Trans;
        private Rigidbody _RB;
        /// <summary>
        /// Decorations attached to this sprite, keyed by decoration name; Add refuses duplicates,
        /// and SetParentAgain re-parents all entries to each newly loaded model.
        /// </summary>
        private DictionaryView<string, GDecoration> ChildrenObjectsDict = new DictionaryView<string, GDecoration>();
        /// <summary>
        /// Extra GameObjects such as the shadow loaded as "yingzi", keyed by id; replacing or
        /// removing an entry only deactivates the old object, it is not destroyed here.
        /// </summary>
        private Dictionary<string, GameObject> mChildGameObjects = new Dictionary<string, GameObject>();

        private RoleInfoDisplay mHiddenRoleInfoDisplay;
        private RoleInfoDisplay mRoleInfoDisplay;
        /// <summary>
        /// Name and life bar component of a loaded monster model, updated by ShowLifeBar.
        /// </summary>
        private MonsterInfoDisplay _MonsterInfoDisplay;
        private float TotalElapsedTime;
        private int LowFPS;
        private int UpFPS;
        private int MiddleFPS;
        private bool IsGround;
        /// <summary>
        /// Last sampled transform position, used by Move3D and ForceToGround to skip ground queries
        /// when the sprite has barely moved; Move3D stores x and z here while ForceToGround stores
        /// x and y.
        /// </summary>
        private float tempX;
        private float tempY;
        /// <summary>
        /// Loaded weapon objects in the same index order as the hang point names in
        /// NotSafeEmptyNamesList; ChangeWeaponsPosition pairs them by index.
        /// </summary>
        private List<GameObject> WeaponList;
        private List<string> NotSafeEmptyNamesList;
        private List<string> SafeEmptyNamesList;
        private AudioListener _AudioListener;
        /// <summary>
        /// Holds the earliest time the next sound may play: RandomPlaySpriteSound and
        /// PlaySpriteSoundSlotTime store now plus a delay and skip while the current time is before
        /// it.
        /// </summary>
        private long _LastPlaySpriteSoundTicks;
        /// <summary>
        /// Attached wings model and its Animation; both reset to null on each role load and filled
        /// by OnWingsLoadCompleted.
        /// </summary>
        private GameObject Wings;
        private Animation WingsAnimation;
        /// <summary>
        /// Seconds accumulated toward the next five-second idle-animation roll in
        /// ProcessIdleAction.
        /// </summary>
        private float TotalIdleTime;
        /// <summary>
        /// Seconds a monster has stayed at one position while in Run or Walk; at 0.5
        /// ProcessMonsterRunAction switches it to Stand.
        /// </summary>
        private float TotalRunTime;
        /// <summary>
        /// Name of the clip UpdateAnimation watches and crossfades; ChangeAnimation and
        /// SetNPCAnimState are the places that set it.
        /// </summary>
        private string mCurrentClipName;
        /// <summary>
        /// Number of times UpdateAnimation has started the current clip since it was chosen; for
        /// Once clips it is set to int.MaxValue after EndAnimation so the end hook fires a single
        /// time.
        /// </summary>
        private int TotalAnimationCount;
        /// <summary>
        /// When true, UpdateAnimation fires PrepareAnimation and PlayingAnimation every time a
        /// looping clip restarts, not only for Once clips.
        /// </summary>
        private bool OnceLoop;
        /// <summary>
        /// Marks an NPC clip request from NpcPlayAnim that UpdateAnimation has not applied yet;
        /// SetNPCAnimState consumes it when the current clip ends or nears its end.
        /// </summary>
        private bool IsNpc;
        private bool NpcTempOnceLoop;
        private long MaxAttackSlotTicks = 1400L;
        /// <summary>
        /// Mesh bounds size measured when the model loads and returned by GetOrigMeshSize; zero
        /// before loading.
        /// </summary>
        private Vector3 MeshSize = Vector3.zero;
        /// <summary>
        /// Interval between repeated NPC sounds in milliseconds, from the NPC config seconds times
        /// 1000; -1 disables PlaySpriteSoundSlotTime.
        /// </summary>
        private long _NpcSoundTicksSlot = -1L;
        /// <summary>
        /// Sound file repeated by PlaySpriteSoundSlotTime; copied from PlaySoundURL when the NPC
        /// model loads.
        /// </summary>
        private string _NpcPlayingMusicFile = string.Empty;
        /// <summary>
        /// Last local position seen by ProcessMonsterRunAction; Vector3.zero means not sampled yet,
        /// so the first call only records the position.
        /// </summary>
        private Vector3 monsterTempVec = Vector3.zero;
        /// <summary>
        /// Fraction of clip length, not seconds: UpdateAnimation treats a clip as finished when the
        /// time left is at most length times this value. With a 2-second clip and 0.15 that is the
        /// last 0.3 seconds; NPC idle rolls and monster deaths set it to 0 so only a fully stopped
        /// clip counts, and player characters reset it to 0.15.
        /// </summary>
        public float CrossFadeTime = 0.15f;
        /// <summary>
        /// Pending NPC clip, applied together with NpcTempWrapMode and NpcTempOnceLoop by
        /// SetNPCAnimState.
        /// </summary>
        private string NpcNextAnim = "Stand";
        private WrapMode NpcTempWrapMode = WrapMode.Loop;

        public LegacySprite()
        {
        }

        /// <summary>
        /// Switches read by IsShowOtherRole and IsShowFakeRole; ShowObject keeps fake roles hidden
        /// while the fake-role switch is false.
        /// </summary>
        private static bool isShowOtherRole = true;
        private static bool isShowFakeRole = true;

        /// <summary>
        /// Pinning state filled by the ExtensionID setter; while set, the Coordinate, Direction and
        /// Rotation setters replace incoming values with FixedPosition, FixedDirection and
        /// FixedRotation.
        /// </summary>
        private bool IsFixedPosition;
        private bool IsFixedDirection;
        private AldaRix.Drawing.Point FixedPosition = default(AldaRix.Drawing.Point);
        private int FixedDirection;
        private int _VLevel;

        /// <summary>
        /// Rotation matching FixedDirection, rebuilt by the Direction setter whenever a pinned
        /// sprite is given a direction.
        /// </summary>
        private Quaternion FixedRotation;

        /// <summary>
        /// Holds the Global.GetMyTimer value when death was recorded; for player types 0 also means
        /// no death event is pending.
        /// </summary>
        private int deathDelay = 0; //怪物死亡延迟 用来处理怪物死亡发抖问题
        private bool _Started = false; //是否已调用了Start()

        public override string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public override int RoleID { get; set; }

        public override GSpriteTypes SpriteType { get; set; }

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

        public override bool IsDeath { get; set; }

        /// <summary>
        /// Reports the model's own active flag, so it is false both before any model is loaded and
        /// after HideObject; _Visiblity is tracked separately.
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

        public override string VSName
        {
            get { return _VSName; }
            set { _VSName = value; }
        }

        /// <summary>
        /// Uses Unity's object truth test, so a destroyed component or model counts as missing; the
        /// lookup is retried on each read until a component is found.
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

        public override bool canMove
        {
            get { return mCanMove; }
            set { mCanMove = value; }
        }

        public override bool IsAutoFindRoad { get; set; }

        public override ShouHuChongController shouHuChongController
        {
            get { return mPetController; }
            set { mPetController = value; }
        }

        public override int MagicID { get; set; }

        public override long LastInjuredTicks { get; set; }

        public override GSkillMoveType SkillMoveType
        {
            get { return _skillMoveType; }
            set { _skillMoveType = value; }
        }

        public override double SpriteMoveSpeed { get; set; }

        /// <summary>
        /// Decided by sprite type alone: Role, Other and FakeRole report true and every other type
        /// reports false, whatever the position.
        /// </summary>
        public override bool InWater
        {
            get
            {
                return (SpriteType == GSpriteTypes.Role) || (SpriteType == GSpriteTypes.Other) ||
                       (SpriteType == GSpriteTypes.FakeRole);
            }
        }

        public override bool IsFlying { get; set; }

        public override bool OnHorse { get; protected set; }

        public override bool IsInSafeRegion
        {
            get { return mIsInSafeRegion; }
            set { mIsInSafeRegion = value; }
        }

        public override WeaponStates WeaponState
        {
            get { return mWeaponState; }
            set { mWeaponState = value; }
        }

        public override FakeRoleTypes FakeRoleType { get; set; }

        public override PetSprite Pet
        {
            get { return _Pet; }
            set { _Pet = value; }
        }

        public override GSprite BiaoChe
        {
            get { return _BiaoChe; }
            set { _BiaoChe = value; }
        }

        public override MonsterTypes MonsterType { get; set; }

        /// <summary>
        /// Boss, JingJiChangRobot and Rarity monsters count as bosses; non-boss monsters get the
        /// special injured handling in the Action setter and ChangeAnimation.
        /// </summary>
        public override bool IsBossType
        {
            get
            {
                if (MonsterType == MonsterTypes.Boss || MonsterType == MonsterTypes.JingJiChangRobot ||
                    MonsterType == MonsterTypes.Rarity)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        public override int ExtensionID
        {
            get { return _ExtensionID; }
            // Side effects depend on MonsterType, so it must already be set. A
            // BloodCastleGateAndCrystal monster is pinned to direction 4 only in the
            // LuoLanChengZhan and ShaBaKeChengZhan scene classes, otherwise its pinning flags stay
            // as they were. IDs 9000004 to 9000007 pin direction 2 and take their position from
            // the matching HolyGrailVO row; LangHunYaoSai IDs pin direction 4; any other ID clears
            // both pins.
            set
            {
                _ExtensionID = value;

                if (MonsterType == MonsterTypes.BloodCastleGateAndCrystal)
                {
                    if ((Global.GetMapSceneUIClass() == SceneUIClasses.LuoLanChengZhan)
                        || (Global.GetMapSceneUIClass() == SceneUIClasses.ShaBaKeChengZhan))
                    {
                        IsFixedDirection = true;
                        FixedDirection = 4;
                        // IsFixedDirection is already true here, so the Direction setter stores
                        // FixedDirection and also computes FixedRotation.
                        Direction = FixedDirection;
                    }
                }
                else if (_ExtensionID >= 9000004 && _ExtensionID <= 9000007) //圣杯 大天使之剑
                {
                    IsFixedDirection = true;
                    IsFixedPosition = true;
                    FixedDirection = 2;

                    // Linear scan over every HolyGrailVO row; the first row whose MonsterID equals
                    // this ID supplies the pinned grid position, so a row with PosX 3200 and PosY
                    // 4100 pins the sprite at (3200, 4100).
                    DictionaryView<int, HolyGrailVO> dic = ConfigVO<HolyGrailVO>.Instance.GetData();
                    var ptr = dic.GetEnumerator();
                    while (ptr.MoveNext())
                    {
                        if (ptr.Current.Value.MonsterID == ExtensionID)
                        {
                            int posX = ptr.Current.Value.PosX;
                            int posY = ptr.Current.Value.PosY;
                            // mCoordinate is written directly, bypassing the Coordinate setter, so
                            // the model is not moved and CoordinateChanged is not raised here.
                            mCoordinate = new Drawing.Point(posX, posY);
                            FixedPosition = mCoordinate;
                            Direction = FixedDirection;
                            break;
                        }
                    }

                    // The enumerator is disposed by hand because the manual MoveNext loop takes
                    // the place of foreach.
                    ptr.Dispose();
                }
                else if (Global.IsLangHunYaoSai(_ExtensionID))
                {
                    IsFixedDirection = true;
                    FixedDirection = 4;
                    Direction = FixedDirection;
                }
                else
                {
                    // Reassigning a plain ID releases a sprite that an earlier ID had pinned;
                    // FixedPosition and FixedDirection keep their old values but are no longer
                    // consulted.
                    IsFixedDirection = false;
                    IsFixedPosition = false;
                }
            }
        }

        public override bool SNameVisibile { get; set; }

        public override string PlaySoundURL
        {
            get { return _PlaySoundURL; }
            set { _PlaySoundURL = value; }
        }

        public override NPCTaskStates NPCTaskState { get; set; }

        public override string[] PlayNpcTalkSoundURLs
        {
            get { return _PlayNpcTalkSoundURLs; }
            set { _PlayNpcTalkSoundURLs = value; }
        }

        public override int TargetSpriteID { get; set; }

        public override Drawing.Point EnemyTarget { get; set; }

        public override bool IsMagicMove { get; set; }

        /// <summary>
        /// Computes the attack step without keeping it: AttackNum is saved and restored around
        /// GetAttackNum. GetAttackNum still stamps LastAttackTicks for non-role sprites, and that
        /// stamp is not undone.
        /// </summary>
        public override int DirectGetAttackNum
        {
            get
            {
                int old = AttackNum;
                int result = GetAttackNum(((int) GActions.Attack));
                AttackNum = old;
                return result;
            }
        }

        public override AldaRix.Drawing.Point Coordinate
        {
            get { return mCoordinate; }
            // When pinned, the incoming value is ignored. ChangeCoordinateProperty runs on every
            // assignment, even an unchanged one, so the model is moved and CoordinateChanged is
            // raised each time.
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

        public override int Direction
        {
            get { return _Direction; }
            // Pinned sprites ignore the value and recompute FixedRotation from FixedDirection;
            // otherwise the value is clamped, so 9 becomes 7 and -1 becomes 0. _Rotation is
            // rebuilt only when the stored direction changes, so a rotation set through YAngle
            // survives assigning the same direction again.
            set
            {
                int oldDir = _Direction;
                if (IsFixedDirection)
                {
                    _Direction = FixedDirection;
                    FixedRotation = GetQuaternionByDir(Direction);
                }
                else
                {
                    _Direction = Mathf.Clamp(value, 0, 7);
                }

                if (oldDir != _Direction)
                {
                    _Rotation = GetQuaternionByDir(Direction);
                }
            }
        }

        public override Quaternion Rotation
        {
            get { return _Rotation; }
            // Pinned sprites always take FixedRotation, prepared by the Direction setter;
            // OnFrameRender then turns the transform toward whichever value is stored.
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

        public override int YAngle
        {
            get { return GetYAngle(Rotation); }
            // Negative angles are ignored, so -1 can be passed to mean no change.
            set
            {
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
            // A speed set together with MovingSpeedStartTicks lasts MovingSpeedSeconds: with a
            // start of 10000 ms and 5 seconds the end is 15000, and the first read at or after
            // 15000 clears the start time and resets the speed to 1. Reading the property
            // therefore has a side effect, and a start time of 0 or less keeps the speed with no
            // end.
            get
            {
                if (MovingSpeedStartTicks <= 0) return _MovingSpeed;
                long endTicks = MovingSpeedStartTicks + MovingSpeedSeconds * 1000;
                if (Global.GetCorrectLocalTime() >= endTicks)
                {
                    MovingSpeedStartTicks = 0;
                    _MovingSpeed = 1;
                    return _MovingSpeed;
                }

                return _MovingSpeed;
            }
            set { _MovingSpeed = value; }
        }

        public override AldaRix.Drawing.Point Destination { get; set; }

        public override ExtActionTypes ExtAction { get; set; }

        public override GActions Action
        {
            get { return _Action; }
            // Three branches. A non-boss monster taking Injured re-applies it even when already
            // injured, so each hit restarts the reaction; this skips the load checks and does not
            // stamp _LastActionTicks. Any other real change is dropped while the model (or a
            // player's weapons) is not loaded, once dead, for Injured while a MagicID is set, and
            // for Walk or Run during Magic. The last branch lets a Role re-assign PreAttack to
            // replay it. Once the action is Death, no branch changes it.
            set
            {
                if (SpriteType == GSpriteTypes.Monster && !IsBossType && value == GActions.Injured)
                {
                    if (_Action == GActions.Death) return;
                    GActions temp = _Action;
                    if (temp == GActions.Death) return;
                    _Action = value;

                    // ChangeAction gets the previous action so it can tell an attack ending into
                    // Stand apart from other transitions.
                    ChangeAction(temp);
                }
                else if (_Action != value)
                {
                    if (!LoadReal3DResOK || (!LoadReal3DWeaponOk && (SpriteType == GSpriteTypes.Role
                                                                      || SpriteType == GSpriteTypes.FakeRole ||
                                                                      SpriteType == GSpriteTypes.Other)))
                    {
                        return;
                    }

                    if (_Action == GActions.Death) return;
                    if (value == GActions.Injured && MagicID > 0)
                    {
                        return;
                    }

                    if (_Action == GActions.Magic && (value == GActions.Walk || value == GActions.Run)) return;

                    GActions temp = _Action;
                    if (temp == GActions.Death) return;
                    _Action = value;
                    _LastActionTicks = Global.GetCorrectLocalTime();

                    ChangeAction(temp);
                }
                else if (_Action == GActions.PreAttack && SpriteType == GSpriteTypes.Role)
                {
                    if (_Action == GActions.Death) return;

                    GActions temp = _Action;
                    if (temp == GActions.Death) return;
                    _Action = value;

                    ChangeAction(temp);
                }
            }
        }

        public override GameObject The3DGameObject
        {
            get { return _the3DGameObject; }
        }

        #endregion

        #region 方法

        /// <summary>
        /// The _Started guard makes repeated calls harmless: loading and registration with
        /// RenderManager happen once per instance.
        /// </summary>
        public override void Start()
        {
            if (_Started)
                return;

            _Started = true;
            Load3DRes();
            RenderManager.AddObject(this);
        }

        /// <summary>
        /// Unlike HideObject, it runs even when the model is already active, so it re-syncs the pet
        /// and animation each time. Fake roles stay hidden while IsShowFakeRole is false.
        /// </summary>
        public override void ShowObject()
        {
            // Returns when the object is missing; an inactive object is activated again below.
            if (!_the3DGameObject)
            {
                return;
            }

            if (SpriteType == GSpriteTypes.FakeRole && !IsShowFakeRole())
            {
                return;
            }

            _the3DGameObject.SetActive(true);
            _Visiblity = true;

            if ((shouHuChongController != null) && (shouHuChongController.gameObject != null))
            {
                shouHuChongController.gameObject.SetActive(true);
            }

            // When a clip name is set, this makes sure the clip exists and disables Animation;
            // UpdateAnimation re-enables it on the next frame it runs.
            ShowObjectUpdateAnimation();
        }

        /// <summary>
        /// Does nothing when there is no model or it is already inactive; the guardian pet is
        /// hidden together with the sprite.
        /// </summary>
        public override void HideObject()
        {
            if (!_the3DGameObject || !_the3DGameObject.activeSelf)
            {
                return;
            }

            _the3DGameObject.SetActive(false);
            _Visiblity = false;

            if ((shouHuChongController != null) && (shouHuChongController.gameObject != null))
            {
                shouHuChongController.gameObject.SetActive(false);
            }
        }

        public override void Destroy()
        {
        }

        /// <summary>
        /// Per-frame update in a fixed order: rotation easing, sinking dead monsters, death
        /// handling (which skips everything after it), the PreAttack timeout, idle and monster-run
        /// checks, throttled grounding and sound work, and finally clip playback.
        /// </summary>
        public override void OnFrameRender()
        {
            if (null != _Trans && _Rotation != _Trans.rotation)
            {
                // Slerp factor deltaTime times 15: at 60 frames per second each frame covers a
                // quarter of the remaining angle, so turning eases out rather than snapping.
                _Trans.rotation = Quaternion.Slerp(_Trans.rotation, _Rotation, Time.deltaTime * 15f);
            }

            // Dead monsters sink only on maps whose MapCode divided by 1000 is 6, for example 6001
            // or 6999, and ForceToQuickFall further requires the grid cell to be an obstruction.
            if (SpriteType == GSpriteTypes.Monster && VLife <= 0 && Global.Data != null &&
                Global.Data.roleData != null &&
                Global.Data.roleData.MapCode / 1000 == 6)
            {
                ForceToQuickFall();
            }

            // While dead, the rest of the frame, including UpdateAnimation, is skipped.
            if (ProcessDead())
            {
                return;
            }

            if (_Action == GActions.PreAttack)
            {
                _PrevAttack += Time.deltaTime;
                if (_PrevAttack >= 1.5f)
                {
                    _PrevAttack = 0;
                    Action = GActions.Stand;
                }
            }
            else
            {
                _PrevAttack = 0;
            }

            ProcessIdleAction();
            ProcessMonsterRunAction();
            // Every tenth frame only, to limit ground queries and random sound rolls.
            if (Time.frameCount % 10 == 0)
            {
                ForceToGround();
                RandomPlaySpriteSound();
                PlaySpriteSoundSlotTime();
            }

            UpdateAnimation();
        }

        /// <summary>
        /// The layer name is stored, so models loaded after this call use it too; the ignore list
        /// applies only to the current model.
        /// </summary>
        public override void ModifyLayers(string layerName, string[] ignoreList = null)
        {
            _DefaultLayerName = layerName;
            if (null != _the3DGameObject)
            {
                U3DUtils.ReplaceLayerInChildren(_the3DGameObject, LayerMask.NameToLayer(_DefaultLayerName), ignoreList);
            }
        }

        public override Vector3 GetOrigMeshSize()
        {
            return MeshSize;
        }

        /// <summary>
        /// Forces the Death action through the setter, which may still refuse it before the model
        /// is loaded, then runs the death check at once instead of waiting for the next frame.
        /// </summary>
        public override void ExternalDeath()
        {
            if (Action != GActions.Death)
            {
                Action = GActions.Death;
            }

            ProcessDead();
        }

        /// <summary>
        /// Only Attack is evaluated; any other action returns the stored AttackNum unchanged.
        /// </summary>
        public override int GetAttackNum(int action)
        {
            if (action != (int) GActions.Attack)
            {
                return AttackNum;
            }

            // Non-role sprites get a 300 ms longer window, 900 ms instead of 600 ms, measured from
            // LastAttackTicks; they also stamp LastAttackTicks here, whereas the Role stamps it in
            // EndAnimation.
            long lastAttackTicksSlot = 0;
            if (SpriteType != GSpriteTypes.Role)
            {
                lastAttackTicksSlot += 300;
            }

            bool continuousHit = (SpriteType == GSpriteTypes.Role) ?
                GetElapsedLastAttackTicks() < 600L :
                GetElapsedLastAttackTicks() < (600L + lastAttackTicksSlot);

            if (SpriteType != GSpriteTypes.Role)
            {
                LastAttackTicks = TimeManager.GetCorrectLocalTime();
            }

            if (continuousHit)
            {
                AttackNum = 1;
            }
            else
            {
                AttackNum = 1;
            }

            return AttackNum;
        }

        /// <summary>
        /// Shows floating text at the model's world position; nothing is shown before a model is
        /// loaded.
        /// </summary>
        public override void AddHeadText(string text, DmgInfoType textType = DmgInfoType.Normal)
        {
            if (null != _the3DGameObject)
            {
                DamageInfoManager.Instance.AddDmgInfo(_the3DGameObject.transform.position, textType, text);
            }
        }

        /// <summary>
        /// Tells callers whether a new attack or magic may start. For Attack it is true once the
        /// clip has stopped or at least half of it has played: a 1.0-second clip at time 0.6 has
        /// 0.4 left, at most 0.5, so true. Magic needs 95 percent played. Other actions always
        /// return true, and a missing Animation returns false.
        /// </summary>
        public override bool IsContinuePlay(AldaRix.GameEngine.Logic.GActions gActions)
        {
            if (!Animation)
            {
                return false;
            }

            if (gActions == AldaRix.GameEngine.Logic.GActions.Attack)
            {
                AnimationState animationState = Animation[mCurrentClipName];
                if ((null != animationState))
                {
                    return !Animation.IsPlaying(mCurrentClipName) ||
                           (animationState.length - animationState.time) <= animationState.length * 0.5f;
                }
            }
            else if (gActions == AldaRix.GameEngine.Logic.GActions.Magic)
            {
                AnimationState animationState = Animation[mCurrentClipName];
                if ((null != animationState))
                {
                    return !Animation.IsPlaying(mCurrentClipName) ||
                           (animationState.length - animationState.time) <= animationState.length * 0.05f;
                }
            }

            return true;
        }

        /// <summary>
        /// Names must be unique except "UpLevel", which replaces its previous entry without
        /// destroying it. The decoration is parented to _Trans, which is null before the model
        /// loads; SetParentAgain fixes that when the model arrives.
        /// </summary>
        public override void Add(GDecoration deco)
        {
            if (ChildrenObjectsDict.ContainsKey(deco.Name) && deco.Name != "UpLevel")
            {
                Global.AssertException(false, Global.GetLang("GSprite.Add 函数执行重复的对象添加!"));
                return;
            }

            ChildrenObjectsDict[deco.Name] = deco;
            deco.Parent = _Trans;
            deco.Tag = this;
        }

        /// <summary>
        /// The entry is looked up and removed by name, then the passed decoration is destroyed; an
        /// unknown name leaves everything untouched.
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
        /// Removes at most one decoration. A key containing fuzzyName wins at once; otherwise the
        /// last entry seen whose model's first child name contains it is used. With keys "Buff_1"
        /// and "Halo" and a child "fire_ring" under "Halo", the text "ring" removes "Halo" and
        /// "Buff" removes "Buff_1".
        /// </summary>
        public override void Remove(string fuzzyName)
        {
            if (string.IsNullOrEmpty(fuzzyName))
            {
                return;
            }

            string keys = null;

            var etor = ChildrenObjectsDict.GetEnumerator();
            while (etor.MoveNext())
            {
                var childDeco = etor.Current.Value;
                if ((childDeco.The3DGameObject) && (childDeco.The3DGameObject.transform.childCount > 0) &&
                    (childDeco.The3DGameObject.transform.GetChild(0).name.Contains(fuzzyName)))
                {
                    keys = etor.Current.Key;
                }

                if (etor.Current.Key.Contains(fuzzyName))
                {
                    keys = etor.Current.Key;
                    break;
                }
            }

            if (keys != null && ChildrenObjectsDict.ContainsKey(keys))
            {
                ChildrenObjectsDict[keys].Destroy();
                ChildrenObjectsDict.Remove(keys);
            }
        }

        /// <summary>
        /// Exact name lookup; returns null when absent.
        /// </summary>
        public override IObject FindName(string name)
        {
            if (ChildrenObjectsDict.ContainsKey(name))
            {
                return ChildrenObjectsDict[name];
            }

            return null;
        }

        /// <summary>
        /// Replacing an id deactivates the previous object when it is a different, still active
        /// object, then drops its entry; the new object is stored without being activated or
        /// parented here.
        /// </summary>
        public override void AddChild(string id, GameObject obj)
        {
            GameObject temp = null;
            if (mChildGameObjects.TryGetValue(id, out temp))
            {
                if (temp && temp.activeSelf && temp != obj)
                {
                    temp.SetActive(false);
                }

                mChildGameObjects.Remove(id);
            }

            mChildGameObjects.Add(id, obj);
        }

        /// <summary>
        /// Deactivates and forgets the object; it is not destroyed.
        /// </summary>
        public override void RemoveChild(string id)
        {
            GameObject temp;
            if (mChildGameObjects.TryGetValue(id, out temp))
            {
                temp.SetActive(false);
                mChildGameObjects.Remove(id);
            }
        }

        /// <summary>
        /// Only objects whose names contain "yingzi", "JDGQ" or "SDMB_effect" are detached from the
        /// model and hidden; all entries stay in mChildGameObjects.
        /// </summary>
        private void RemoveAllChild()
        {
            var etor = mChildGameObjects.GetEnumerator();
            while (etor.MoveNext())
            {
                string key = etor.Current.Key;
                GameObject temp = mChildGameObjects[key];
                if (temp != null)
                {
                    if (temp.name.Contains("yingzi") || temp.name.Contains("JDGQ") ||
                        temp.name.Contains("SDMB_effect"))
                    {
                        temp.transform.parent = null;
                        temp.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Picks one URL at random from the talk sound list and plays it only when Global.UICamera
        /// is present; an empty or null list does nothing.
        /// </summary>
        public override void PlayNpcTalkSound()
        {
            if (null == _PlayNpcTalkSoundURLs || _PlayNpcTalkSoundURLs.Length <= 0)
            {
                return;
            }

            int r = MathUtils.GetRandomNumber(0, _PlayNpcTalkSoundURLs.Length);
            string url = _PlayNpcTalkSoundURLs[r];

            if ((Global.UICamera))
            {
                RalroTia.RalroTiaManager.Instance.PlaySound(url);
            }
        }

        /// <summary>
        /// True as soon as one entry is non-null; used to choose between the weapon and bare-hand
        /// variants of skill sounds.
        /// </summary>
        public override bool HasWeapons()
        {
            if (null == WeaponList || WeaponList.Count <= 0)
            {
                return false;
            }

            for (int i = 0; i < WeaponList.Count; i++)
            {
                if (null == WeaponList[i])
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Milliseconds since LastAttackTicks, on the same clock GetAttackNum and EndAnimation use
        /// to stamp it.
        /// </summary>
        public override long GetElapsedLastAttackTicks()
        {
            return TimeManager.GetCorrectLocalTime() - LastAttackTicks;
        }

        /// <summary>
        /// Destroys the pet's GameObject and clears the controller; pet loading calls it first so a
        /// new pet replaces rather than adds to the old one.
        /// </summary>
        public override void DestroyShouHuChong()
        {
            if (shouHuChongController != null)
            {
                UnityEngine.Object.Destroy(shouHuChongController.GameObjectInstance);
                shouHuChongController = null;
            }
        }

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
        /// Stores the safe-region flag, then re-hangs each weapon under the hang point with the
        /// same index in NotSafeEmptyNamesList; a hang point that cannot be found leaves that
        /// weapon where it is. The name list must be at least as long as WeaponList.
        /// </summary>
        public override void ChangeWeaponsPosition(bool inSafe)
        {
            IsInSafeRegion = inSafe;
            if (null == WeaponList)
            {
                return;
            }

            if (WeaponList == null || WeaponList.Count <= 0)
            {
                return;
            }

            List<string> emptyNames = null;
            emptyNames = NotSafeEmptyNamesList;
            for (int i = 0; i < WeaponList.Count; ++i)
            {
                GameObject empty = U3DUtils.FindGameObjectByName(The3DGameObject, emptyNames[i]);
                if (null == empty)
                {
                    continue;
                }

                U3DUtils.AddChild(empty, WeaponList[i], true);
            }
        }

        /// <summary>
        /// Monsters only. Promotes PreAttack to Attack through the setter, then records the attack
        /// clip again with animTime 0.3 so ChangeAnimation moves its start to 30 percent of its
        /// length.
        /// </summary>
        public override void CheckAttackAction()
        {
            if (SpriteType != GSpriteTypes.Monster) return;
            if (Action == GActions.PreAttack)
            {
                WrapMode m;
                Action = GActions.Attack;
                string name = SpriteBodyManager.GetActionName(this, Action, IsInSafeRegion, out m);
                ChangeAnimation(name, m, false, this, 0.3f);
            }
        }

        /// <summary>
        /// Monsters show their name and life bar only while damaged but alive: with VLifeMax 100,
        /// VLife 40 shows it, while 100 or 0 hides it.
        /// </summary>
        public override void ShowLifeBar()
        {
            if (SpriteType == GSpriteTypes.Monster && null != _MonsterInfoDisplay)
            {
                _MonsterInfoDisplay.MonsterNameVisible = VLife > 0 && VLife < VLifeMax;
            }
        }

        /// <summary>
        /// Ambient monster sound while idle or standing. The first timed call only schedules, at
        /// now plus GetRandomNumber(0, 10) seconds. After that time each call reschedules
        /// GetRandomNumber(10, 20) seconds ahead and plays only when GetRandomNumber(0,
        /// MiddleGSprite) returns 0. isFirstPlay skips both the timing and the roll.
        /// </summary>
        public override void RandomPlaySpriteSound(bool isFirstPlay = false)
        {
            if (SpriteType != GSpriteTypes.Monster)
            {
                return;
            }

            if (_Action != AldaRix.GameEngine.Logic.GActions.IdleStand && _Action != AldaRix.GameEngine.Logic.GActions.Stand)
            {
                return;
            }

            if (string.IsNullOrEmpty(_PlaySoundURL))
            {
                return;
            }

            if (!isFirstPlay)
            {
                long now = Global.GetCorrectLocalTime();
                if (_LastPlaySpriteSoundTicks <= 0)
                {
                    _LastPlaySpriteSoundTicks = now + MathUtils.GetRandomNumber(0, 10) * 1000;
                    return;
                }
                else
                {
                    if (now - _LastPlaySpriteSoundTicks < 0)
                    {
                        return;
                    }

                    _LastPlaySpriteSoundTicks = now + MathUtils.GetRandomNumber(10, MiddleGSprite) * 1000;
                }
            }

            if ((MathUtils.GetRandomNumber(0, MiddleGSprite) == 0) || isFirstPlay)
            {
                RalroTia.RalroTiaManager.Instance.PlaySound(_PlaySoundURL);
            }
        }

        #endregion

        #region 私有方法
        /// <summary>
        /// Layer applied to every loaded model and attachment; ModifyLayers changes it.
        /// </summary>
        private string _DefaultLayerName = "Sprites";

        /// <summary>
        /// Converts the grid coordinate to local x and z by dividing by 100 and keeps the current
        /// height, then moves by the difference: from local (10, 2, 5) to grid (1500, 800) is an
        /// offset of (5, 0, 3). CoordinateChanged is raised even before a model exists.
        /// </summary>
        private void ChangeCoordinateProperty()
        {
            if (null != _Trans)
            {
                Vector3 newP = new Vector3(mCoordinate.X / 100f, _Trans.localPosition.y, mCoordinate.Y / 100f);
                Move3D(newP - _Trans.localPosition, newP);
            }

            if ((CoordinateChanged != null))
            {
                CoordinateChanged(this);
            }
        }

        /// <summary>
        /// Applies the current _Action: weapon visibility first, then clip choice, then wings.
        /// Emote, collect and plant actions hide weapons, Magic leaves them as they are, and every
        /// other action shows them. The clip is not played here; ChangeAnimation or NpcPlayAnim
        /// only record it and UpdateAnimation starts it.
        /// </summary>
        private void ChangeAction(GActions oldAction)
        {
            if (_Action == GActions.Wenhao || _Action == GActions.Genwolai || _Action == GActions.Guzhang ||
                _Action == GActions.Huanhu
                || _Action == GActions.Jushang || _Action == GActions.Xingli || _Action == GActions.Chongfeng ||
                _Action == GActions.Mobai
                || _Action == GActions.Tiaoxin || _Action == GActions.Zuoxia || _Action == GActions.Shuijiao ||
                _Action == GActions.Collect
                || _Action == GActions.Plant)
            {
                IsShowAllWeapon(false);
            }
            else if (_Action != GActions.Magic)
            {
                IsShowAllWeapon(true);
            }

            // Without an Animation component only weapons and wings change.
            if (Animation)
            {
                // The skill-specific clip is used only for Magic with a valid CurrentMagic;
                // otherwise SpriteBodyManager picks the generic clip for the action, sprite and
                // safe-region state.
                if (Action != GActions.Magic || CurrentMagic < 0)
                {
                    WrapMode wrapMode = WrapMode.Loop;
                    string name = SpriteBodyManager.GetActionName(this, Action, IsInSafeRegion, out wrapMode);

                    #region 怪攻击动作
                    // Monster attacks take their clip from CurrentMagic instead; the extra false
                    // argument is passed only when the model has an "Attack02" clip.
                    if (SpriteType == GSpriteTypes.Monster && Action == AldaRix.GameEngine.Logic.GActions.Attack)
                    {
                        AnimationClip clip = Animation.GetClip("Attack02");
                        if (null == clip)
                        {
                            name = SpriteBodyManager.GetMonsterActionName(CurrentMagic, out wrapMode);
                        }
                        else
                        {
                            name = SpriteBodyManager.GetMonsterActionName(CurrentMagic, out wrapMode, false);
                        }
                    }

                    #endregion

                    bool isNpc = false;
                    if (SpriteType == GSpriteTypes.Other || SpriteType == GSpriteTypes.Role ||
                        SpriteType == GSpriteTypes.FakeRole)
                    {
                        // A player's attack ending in Stand with AttackNum below 2 records the
                        // Stand clip without the sprite argument; other transitions pass the
                        // sprite, which ChangeAnimation uses only for monsters.
                        if (oldAction == GActions.Attack && _Action == GActions.Stand && AttackNum < 2)
                        {
                            ChangeAnimation(name, wrapMode);
                        }
                        else
                        {
                            ChangeAnimation(name, wrapMode, false, this);
                        }
                    }
                    else if (SpriteType == GSpriteTypes.NPC)
                    {
                        // NPCs defer the switch until the current clip ends, so the clip already
                        // playing is not cut off.
                        NpcPlayAnim(name, wrapMode, isNpc);
                    }
                    else
                    {
                        ChangeAnimation(name, wrapMode, isNpc, this);
                    }
                }
                else
                {
                    // Skill clips play once, which lets UpdateAnimation fire EndAnimation and hand
                    // control back.
                    WrapMode wrapMode = WrapMode.Once;
                    string name = MagicInfoVO.GetSkillActionName(CurrentMagic);
                    ChangeAnimation(name, wrapMode);
                }
            }

            // Wings use their walk clip only while running; every other action sets them to Stand.
            if (_Action == GActions.Run)
            {
                ChangeWingsAction(GActions.Run);
            }
            else
            {
                ChangeWingsAction(GActions.Stand);
            }
        }

        /// <summary>
        /// Looks the role ID up in the current copy team; false when there is no team data.
        /// </summary>
        private bool InSameTeam(int roleId)
        {
            bool isSameTeam = false;
            if (Global.Data.CurrentCopyTeamData != null)
            {
                Server.Data.CopyTeamMemberData team = Global.Data.CurrentCopyTeamData.TeamRoles.Find((a) => roleId == a.RoleID);
                isSameTeam = team != null;
            }
            return isSameTeam;
        }

        /// <summary>
        /// Called after each model load so decorations added while _Trans was null, or attached to
        /// a previous model, follow the new transform.
        /// </summary>
        private void SetParentAgain(Transform parent)
        {
            var etor = ChildrenObjectsDict.GetEnumerator();
            while (etor.MoveNext())
            {
                GDecoration deco = etor.Current.Value;
                if (null != deco)
                {
                    deco.Parent = parent;
                    deco.Tag = this;
                }
            }
        }

        /// <summary>
        /// Destroys every decoration and then empties the dictionary.
        /// </summary>
        private void ClearAllNoParentChildrenObjects()
        {
            var etor = ChildrenObjectsDict.GetEnumerator();
            while (etor.MoveNext())
            {
                GDecoration deco = etor.Current.Value;
                if (null != deco)
                {
                    deco.Destroy();
                }
            }

            ChildrenObjectsDict.Clear();
        }

        /// <summary>
        /// Returns true while the sprite is dead so OnFrameRender stops there. Non-player sprites
        /// raise SpriteDead and are handed to SpriteBodyManager.RemoveObject once 3000 timer units
        /// have passed since deathDelay. Player types raise SpriteDead once after 1000 and clear
        /// deathDelay; with deathDelay 50000 they fire at 51000.
        /// </summary>
        private bool ProcessDead()
        {
            if (IsDeath)
            {
                int delayTicks = 3000;
                int diff = Global.GetMyTimer() - deathDelay;
                if (SpriteType != GSpriteTypes.Role && SpriteType != GSpriteTypes.Other && SpriteType != GSpriteTypes.FakeRole)
                {
                    delayTicks = 3000;
                    if (diff >= delayTicks)
                    {
                        if (null != SpriteDead)
                        {
                            SpriteDead(this, EventArgs.Empty);
                        }

                        SpriteBodyManager.RemoveObject(this, true);
                    }
                }
                else
                {
                    // Player types use the shorter delay, and deathDelay 0 means no pending death
                    // event for them.
                    delayTicks = 1000;
                    if (deathDelay != 0 && diff >= delayTicks)
                    {
                        deathDelay = 0;
                        if (null != SpriteDead)
                        {
                            SpriteDead(this, EventArgs.Empty);
                        }
                    }
                }

                return true;
            }

            // The own role becomes dead only when the Death action coincides with
            // roleData.NewLifeV at or below 0; the delay is counted from here.
            if (SpriteType == GSpriteTypes.Role && _Action == GActions.Death)
            {
                if (Global.Data.roleData != null && Global.Data.roleData.NewLifeV <= 0)
                {
                    IsDeath = true;
                    deathDelay = Global.GetMyTimer();
                }
            }

            return false;
        }

        private static bool IsShowOtherRole()
        {
            return isShowOtherRole;
        }

        private static bool IsShowFakeRole()
        {
            return isShowFakeRole;
        }

        /// <summary>
        /// NPCs only, every tenth frame. Skips when the world x and y match the values stored at
        /// the last snap; otherwise moves toward the ground point with a Slerp factor of 0.05, so
        /// an NPC settles over several calls. A zero result from GetGroundPos means no ground was
        /// found and nothing moves.
        /// </summary>
        private void ForceToGround()
        {
            if (SpriteType != GSpriteTypes.NPC)
            {
                return;
            }

            if (null == _Trans)
            {
                return;
            }

            if (tempX == _Trans.position.x && tempY == _Trans.position.y)
            {
                return;
            }

            float x = _Trans.position.x;
            Vector3 newPos = Global.GetGroundPos(x, _Trans.position.z);
            if (newPos != Vector3.zero)
            {
                _Trans.localPosition = Vector3.Slerp(_Trans.localPosition, newPos, 0.05f);
                tempX = _Trans.localPosition.x;
                tempY = _Trans.localPosition.y;
            }
        }

        /// <summary>
        /// Sinks 5 units per second while the sprite's grid cell is an obstruction; reached only
        /// for dead monsters on the maps checked in OnFrameRender.
        /// </summary>
        private void ForceToQuickFall()
        {
            if (null == _Trans)
            {
                return;
            }

            if (!Global.CurrentMapData.OnObstruction(Coordinate))
            {
                return;
            }

            _Trans.localPosition = new Vector3(_Trans.localPosition.x, _Trans.localPosition.y - Time.deltaTime * 5f,
                _Trans.localPosition.z);
        }

        /// <summary>
        /// Applies the offset, then resamples ground height. Non-role sprites skip resampling until
        /// x or z has moved at least 0.2 (0.5 for monsters) from the last sample: a monster moving
        /// from x 10.0 to 10.3 keeps its height, at 10.6 it is snapped. The Role resamples on every
        /// move.
        /// </summary>
        private void Move3D(Vector3 offset, Vector3 newPos)
        {
            if (null == _Trans)
            {
                return;
            }

            _Trans.localPosition += offset;
            if (SpriteType != GSpriteTypes.Role)
            {
                float delta = 0.2f;
                if (SpriteType == GSpriteTypes.Monster)
                {
                    delta = 0.5f;
                }

                if (Mathf.Abs(_Trans.localPosition.x - tempX) < delta && Mathf.Abs(_Trans.localPosition.z - tempY) < delta)
                {
                    return;
                }
            }

            Vector3 vec = Global.GetGroundPos(_Trans.position.x, _Trans.position.z);
            if (vec != Vector3.zero)
            {
                _Trans.localPosition = new Vector3(_Trans.localPosition.x, vec.y, _Trans.localPosition.z);
                tempY = _Trans.localPosition.z;
                tempX = _Trans.localPosition.x;
            }
        }

        /// <summary>
        /// Shadows are stored under the fixed id "yingzi", so a second shadow replaces the first
        /// through AddChild.
        /// </summary>
        private void OnFakeShadowLoadComplete(ChildResLoaderData data, GameObject g)
        {
            if (!g)
            {
                return;
            }

            AddChild("yingzi", g);
        }

        /// <summary>
        /// Effect objects are stored under their asset name.
        /// </summary>
        private void OnQiZhiEffectLoadComplete(ChildResLoaderData data, GameObject g)
        {
            if (!g)
            {
                return;
            }

            AddChild(data.assetName, g);
        }

        #region 3D资源加载

        /// <summary>
        /// Chooses the loader by SpriteType: player types build a role model unless the fake role
        /// is DiaoXiang2, which takes the NPC path like real NPCs; monsters and flags have their
        /// own loaders; Pet and BiaoChe load nothing here.
        /// </summary>
        private void Load3DRes()
        {
            if (SpriteType == GSpriteTypes.Role || SpriteType == GSpriteTypes.Other || SpriteType == GSpriteTypes.FakeRole)
            {
                if (FakeRoleType == FakeRoleTypes.DiaoXiang2)
                {
                    ComposeNPC();
                }
                else
                {
                    ComposeGameObject();
                }
            }
            else if (SpriteType == GSpriteTypes.Monster)
            {
                LoadMonsterRes();
            }
            else if (SpriteType == GSpriteTypes.NPC)
            {
                ComposeNPC();
            }
            else if (SpriteType == GSpriteTypes.Pet)
            {
            }
            else if (SpriteType == GSpriteTypes.JunQi)
            {
                ComposeJunQi();
            }
            else if (SpriteType == GSpriteTypes.BiaoChe)
            {
            }
        }

        private void ComposeGameObject()
        {
        }

        private void LoadRoleRes()
        {
        }

        /// <summary>
        /// Installs a loaded player model and hangs everything on it. The collider,
        /// OwnerTypeManager back-reference, transform cache and kinematic Rigidbody come first;
        /// then position, shadow, wings, pet and weapons; only then is LoadReal3DResOK set, so
        /// earlier Action changes were refused and the ChangeAction at the end applies whatever
        /// action is current.
        /// </summary>
        private void OnRoleLoadCompleted(RoleLoaderData data, GameObject go)
        {
            HandleSpriteResComplete(go);
            //去掉临时模型
            UnityEngine.Object.Destroy(_the3DGameObject);
            _the3DGameObject = null;

            _the3DGameObject = go;
            // Box centred 1.2 up with size 0.5 by 2.4 by 0.5, so it spans from the feet to 2.4 up.
            U3DUtils.AddBoxCollider(_the3DGameObject, new Vector3(0, 1.2f, 0), new Vector3(0.5f, 2.4f, 0.5f), true);
            OwnerTypeManager owner = _the3DGameObject.AddComponent<OwnerTypeManager>();
            owner.OwnerObject = this;
            _Trans = _the3DGameObject.transform;
            // Kinematic, so physics forces do not move the model; its position comes from
            // coordinate updates.
            _RB = _the3DGameObject.AddComponent<Rigidbody>();
            _RB.isKinematic = true;

            InitAnimation();
            // With other roles hidden, Animation is disabled here and re-enabled by
            // UpdateAnimation on a later frame.
            if (Global.Data.SysSetting.HideOtherRoles)
            {
                ShowObjectUpdateAnimation();
            }
            // Places the model on the ground under its grid coordinate, using the same
            // divide-by-100 mapping as ChangeCoordinateProperty.
            Vector3 newPos = Global.GetGroundPos(mCoordinate.X / 100f, mCoordinate.Y / 100f);
            _Trans.localPosition = new Vector3(mCoordinate.X / 100f, newPos.y, mCoordinate.Y / 100f);
            string assetBundleName = MuAssetManager.GetBundleID("Decoration", "yingzi");
            U3DUtils.LoadChildRes("yingzi", assetBundleName, _the3DGameObject, new Vector3(0, 0.05f, 0), 1.0f, -1,
                OnFakeShadowLoadComplete);

            RoleInfoDisplay roleInfoDisplay = go.AddComponent<RoleInfoDisplay>();

            go.name = Name;
            IsFlying = false;
            Wings = null;
            WingsAnimation = null;
            // Wing data for the own role comes from Global.Data.roleData, for other players from
            // OtherRoles by RoleID, and for fake roles from FakeRoles; all three then make the
            // same fashion-or-surface choice.
            if (SpriteType == GSpriteTypes.Role)
            {
                if (Global.Data.roleData.MyWingData != null)
                {
                    WingsLoadData wingsLoadData = new WingsLoadData();
                    int GoodsID = 0;
                    // A positive LuoLanFashionSexType value selects a fashion wing whose GoodsID
                    // is mapped by GetLuolanFashionWingID; otherwise the wing comes from the first
                    // Wing surface entry.
                    if (Global.Data.roleData.RoleCommonUseIntPamams.ContainsKey((int) RoleCommonUseIntParamsIndexs.LuoLanFashionSexType))
                    {
                        GoodsID = Global.Data.roleData.RoleCommonUseIntPamams[(int) RoleCommonUseIntParamsIndexs.LuoLanFashionSexType];
                    }

                    if (GoodsID > 0)
                    {
                        wingsLoadData.SetWingData(Global.Data.roleData.MyWingData, Global.Data.roleData.Occupation, true, 0,
                            null);
                        if (null != wingsLoadData.data)
                        {
                            wingsLoadData.data.GoodsID = Global.GetLuolanFashionWingID(GoodsID);
                        }
                    }
                    else
                    { 
                        wingsLoadData.SetWingData(Global.Data.roleData.MyWingData, Global.Data.roleData.Occupation, false, 0,
                            Global.Data.GetFirstSurfaceData(Global.Data.roleData, OutFitTypeEnum.Wing));
                    }

                    if (null != wingsLoadData.data)
                    {
                        wingsLoadData.parent = go;
                        wingsLoadData.HideGameEffect = SpriteType == GSpriteTypes.Other && Global.Data.SysSetting.HideGameEffect;
                        // Constructed for its side effect; completion arrives through
                        // OnWingsLoadCompleted.
                        new WingsResLoader(wingsLoadData, OnWingsLoadCompleted);
                    }
                }
            }
            else if (SpriteType == GSpriteTypes.Other)
            {
                RoleData otherRole = null;
                if (Global.Data.OtherRoles.TryGetValue(RoleID, out otherRole))
                {
                    if (otherRole.MyWingData != null)
                    {
                        WingsLoadData wingsLoadData = new WingsLoadData();
                        int GoodsID = 0;
                        if (otherRole.RoleCommonUseIntPamams.ContainsKey((int) RoleCommonUseIntParamsIndexs.LuoLanFashionSexType))
                        {
                            GoodsID = otherRole.RoleCommonUseIntPamams[(int) RoleCommonUseIntParamsIndexs.LuoLanFashionSexType];
                        }

                        if (GoodsID > 0)
                        {
                            wingsLoadData.SetWingData(otherRole.MyWingData, otherRole.Occupation, true, 0, null);
                            if (null != wingsLoadData.data)
                            {
                                wingsLoadData.data.GoodsID = Global.GetLuolanFashionWingID(GoodsID);
                            }
                        }
                        else
                        {
                            wingsLoadData.SetWingData(otherRole.MyWingData, otherRole.Occupation, false, 0,
                            Global.Data.GetFirstSurfaceData(otherRole, OutFitTypeEnum.Wing));
                        }

                        if (null != wingsLoadData.data)
                        {
                            wingsLoadData.parent = go;
                            wingsLoadData.HideGameEffect = SpriteType == GSpriteTypes.Other && Global.Data.SysSetting.HideGameEffect;
                            new WingsResLoader(wingsLoadData, OnWingsLoadCompleted);
                        }
                    }
                }
            }
            else if (SpriteType == GSpriteTypes.FakeRole)
            {
                Server.Data.FakeRoleData fakeRoleData = null;
                if (Global.Data.FakeRoles.TryGetValue(RoleID, out fakeRoleData))
                {
                    if (fakeRoleData.MyRoleDataMini.MyWingData != null)
                    {
                        WingsLoadData wingsLoadData = new WingsLoadData();
                        // PKKingIcone fake roles show the PK-king icon on the RoleInfoDisplay
                        // added above.
                        if ((AngelEffectTypeEnum) fakeRoleData.FakeRoleType ==
                            AngelEffectTypeEnum.PKKingIcone)
                        {
                            roleInfoDisplay.PKKingIcon = true;
                        }

                        int GoodsID = 0;
                        if (
                            fakeRoleData.MyRoleDataMini.RoleOtherCommonUseIntPamams.ContainsKey((int) RoleCommonUseIntParamsIndexs
                                .LuoLanFashionSexType))
                        {
                            // City-lord fake roles force GoodsID 1 and show the city-lord icon,
                            // but only when the fashion key exists in their parameters.
                            if ((AngelEffectTypeEnum) fakeRoleData.FakeRoleType ==
                                AngelEffectTypeEnum.Angel_CITY)
                            {
                                GoodsID = 1;
                                roleInfoDisplay.CityLordIcon = true;
                            }
                            else
                                GoodsID =
                                    fakeRoleData.MyRoleDataMini.RoleOtherCommonUseIntPamams[
                                        (int) RoleCommonUseIntParamsIndexs.LuoLanFashionSexType];
                        }

                        if (GoodsID > 0)
                        {
                            wingsLoadData.SetWingData(fakeRoleData.MyRoleDataMini.MyWingData, fakeRoleData.MyRoleDataMini.Occupation, true, 0,
                                null);
                            if (null != wingsLoadData.data)
                            {
                                wingsLoadData.data.GoodsID = Global.GetLuolanFashionWingID(GoodsID);
                            }
                        }
                        else
                        {
                            wingsLoadData.SetWingData(fakeRoleData.MyRoleDataMini.MyWingData, fakeRoleData.MyRoleDataMini.Occupation, false, 0,
                            Global.Data.GetFirstSurfaceData(fakeRoleData.MyRoleDataMini.surfaceList, OutFitTypeEnum.Wing));
                        }

                        if (null != wingsLoadData.data)
                        {
                            wingsLoadData.parent = go;
                            wingsLoadData.HideGameEffect = SpriteType == GSpriteTypes.Other && Global.Data.SysSetting.HideGameEffect;
                            new WingsResLoader(wingsLoadData, OnWingsLoadCompleted);
                        }
                    }
                }
            }

            #region 守护宠
            // Any previous pet is destroyed first; the own role's pet comes from
            // Global.Data.equipPet, other sprites' from the loader data's goods list.
            DestroyShouHuChong();
            ShouHuChongLoadData loadData = new ShouHuChongLoadData();
            if (loadData.SetShouHuChongGoodsData((SpriteType == GSpriteTypes.Role) ? Global.Data.equipPet : data.goodsDataList, 0))
            {
                loadData.HideGameEffect = SpriteType == GSpriteTypes.Other && Global.Data.SysSetting.HideGameEffect;
                loadData.parent = go;
                new ShouHuChongResLoader(loadData, OnShouHuChongLoadCompleted);
            }
            #endregion

            // Weapon state is computed from configuration before any weapon exists and recomputed
            // in OnWeaponLoadCompleted from the loaded objects.
            var weaponLoadData = new WeaponLoadData();
            weaponLoadData.occupation = Occupation;
            weaponLoadData.roleSex = data.roleSex;
            weaponLoadData.roleEquipData = data.RoleEquipDir;
            weaponLoadData.parent = go;
            weaponLoadData.InitWeaponDataAndHangPoints(data.goodsDataList);
            WeaponState = weaponLoadData.CalcWeaponState(null);

            NotSafeEmptyNamesList = weaponLoadData.hangPointList;
            // With SafeEmptyNamesList null, OnWeaponLoadCompleted skips its ChangeWeaponsPosition
            // call.
            SafeEmptyNamesList = null;
            new WeaponResLoader(weaponLoadData, OnWeaponLoadCompleted);
            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));
            MeshSize = U3DUtils.GetMeshSize(go.transform);
            Quaternion rotation = GetQuaternionByDir(Direction);
            _Trans.rotation = rotation;
            // Set only after the model is fully wired; from here the Action setter accepts
            // changes, though player types still wait for LoadReal3DWeaponOk.
            LoadReal3DResOK = true;
            // A HideObject call that arrived before loading only cleared _Visiblity; it is
            // re-applied to the new model here.
            if (!_Visiblity)
            {
                HideObject();
            }

            // Passing Stand as the old action just re-applies the current action's weapons, clip
            // and wings.
            ChangeAction(GActions.Stand);
            SetParentAgain(_Trans);
        }

        /// <summary>
        /// Cloaks take the layer of their parent rather than _DefaultLayerName.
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
        /// Wings whose hang point is missing on the model are destroyed. IsFlying turns true only
        /// after attachment, and ChangeAction re-applies the current action so the wings start
        /// their own clip.
        /// </summary>
        public void OnWingsLoadCompleted(WingsLoadData data, GameObject go)
        {
            if (!go)
            {
                return;
            }

            GameObject hang = U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
            if (null == hang)
            {
                UnityEngine.Object.Destroy(go);
                return;
            }

            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));
            U3DUtils.AddChild(hang, go);
            IsFlying = true;

            Wings = go;
            WingsAnimation = Wings.GetComponent<Animation>();
            ChangeAction(GActions.Stand);
        }

        /// <summary>
        /// The "guang" glow is looked up before the hang-point check; for other players it follows
        /// the HideGameEffect setting. A shield whose hang point is missing is destroyed.
        /// </summary>
        public void OnShieldLoadCompleted(ShieldLoaderData data, GameObject go)
        {
            if (!go)
            {
                return;
            }

            GameObject hang = U3DUtils.FindGameObjectByName(data.parent, data.hangPointName);
            _DunEffect = U3DUtils.FindGameObjectByName(go, "guang");
            if (null != _DunEffect && SpriteType == GSpriteTypes.Other)
            {
                _DunEffect.gameObject.SetActive(!Global.Data.SysSetting.HideGameEffect);
            }

            if (null == hang)
            {
                UnityEngine.Object.Destroy(go);
                return;
            }

            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));
            U3DUtils.AddChild(hang, go);
        }

        /// <summary>
        /// Any previous pet is destroyed again when a load completes; if the sprite has no model,
        /// the new pet is discarded instead of attached.
        /// </summary>
        public void OnShouHuChongLoadCompleted(ShouHuChongLoadData data, GameObject go)
        {
            if (null == go)
            {
                return;
            }

            DestroyShouHuChong();
            if (The3DGameObject == null)
            {
                UnityEngine.Object.Destroy(go);
                return;
            }
            shouHuChongController = go.AddComponent<ShouHuChongController>();
            shouHuChongController.InitController(go, The3DGameObject.transform);

            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));
            string assetBundleName = MuAssetManager.GetBundleID("Decoration", "yingzi");

            // Shadow offset and follow offsets depend on the item category: ChongWu pets get their
            // shadow 0.05 up, ShouHuChong pets 1.95 down, matching the offsetY of 2 set below.
            ItemCategories category = (ItemCategories) GoodVOLogic.GetCategoriyByGoodsID(data.data.GoodsID);
            Vector3 p = Vector3.zero;
            if (category == ItemCategories.ChongWu)
            {
                p = new Vector3(0, 0.05f, 0);
            }
            else if (category == ItemCategories.ShouHuChong)
            {
                p = new Vector3(0, -1.95f, 0);
            }

            U3DUtils.LoadChildRes("yingzi", assetBundleName, go, p);
            PetFollow petFt = go.GetComponent<PetFollow>();
            if (petFt != null)
            {
                // ChongWu pets start half a unit behind and half a unit to the right of the
                // target; ShouHuChong pets start 2 up and 0.5 along the right axis, because
                // offsetZ is applied to target.right in this formula.
                if (category == ItemCategories.ChongWu)
                {
                    petFt.offsetX = 0;
                    petFt.offsetY = 0;
                    petFt.offsetZ = 0;
                    go.transform.localPosition = petFt.target.localPosition + petFt.target.forward * -0.5f +
                                                 petFt.target.up * 0 + petFt.target.right * 0.5f;
                }
                else if (category == ItemCategories.ShouHuChong)
                {
                    petFt.offsetX = 0;
                    petFt.offsetY = 2;
                    petFt.offsetZ = -0.5f;
                    go.transform.localPosition = petFt.target.localPosition + petFt.target.forward * petFt.offsetX +
                                                 petFt.target.up * petFt.offsetY + petFt.target.right * petFt.offsetZ;
                }

                // Follow and stop ranges are both 1 for either category.
                petFt.ActionRange = 1;
                petFt.stopRange = 1;

                petFt.PetItemEvent = shouHuChongController.HandlePetItemEvent;
            }

            UIModelDestroyEffect ef = go.GetComponent<UIModelDestroyEffect>();
            if (ef != null)
            {
                ef.DestroyEffect();
            }
        }

        /// <summary>
        /// Three lists are read in parallel by index: gameObjectList, data.hangPointList and
        /// data.weaponList. A weapon whose hang point is missing is destroyed; for female roles
        /// each weapon is scaled uniformly by its GoodVO ScaleRate. An empty or null list still
        /// marks weapons as loaded, so the Action setter is not blocked.
        /// </summary>
        public void OnWeaponLoadCompleted(WeaponLoadData data, List<GameObject> gameObjectList)
        {
            if (null == gameObjectList || gameObjectList.Count <= 0)
            {
                LoadReal3DWeaponOk = true;
                return;
            }

            // The weapon glow from the loader is kept; for other players it follows the
            // HideGameEffect setting.
            if (null != data.WeapEffect)
            {
                _WeaponEffect = data.WeapEffect;
                if (SpriteType == GSpriteTypes.Other)
                {
                    _WeaponEffect.gameObject.SetActive(!Global.Data.SysSetting.HideGameEffect);
                }
            }

            int layer = LayerMask.NameToLayer(_DefaultLayerName);
            for (int i = 0; i < gameObjectList.Count; i++)
            {
                GameObject empty = U3DUtils.FindGameObjectByName(data.parent, data.hangPointList[i]);
                if (null == empty)
                {
                    UnityEngine.Object.Destroy(gameObjectList[i]);
                    continue;
                }

                if (data.roleSex == (int) RoleSexTypes.Female)
                {
                    GoodVO wpGoods = ConfigVO<GoodVO>.Instance.GetData(data.weaponList[i].GoodsID);
                    gameObjectList[i].transform.localScale = new Vector3(wpGoods.ScaleRate, wpGoods.ScaleRate,
                        wpGoods.ScaleRate);
                }
                U3DUtils.ReplaceLayerInChildren(gameObjectList[i], layer);
                U3DUtils.AddChild(empty, gameObjectList[i], true, true);
            }

            WeaponList = gameObjectList;
            WeaponState = data.CalcWeaponState(WeaponList);
            if ((SafeEmptyNamesList != null) && (NotSafeEmptyNamesList != null))
            {
                ChangeWeaponsPosition(!IsInSafeRegion);
            }

            LoadReal3DWeaponOk = true;
        }

        private void LoadMonsterRes()
        {
        }

        /// <summary>
        /// Swaps the monster placeholder for the loaded model while keeping its local position. The
        /// prefab must carry OwnerTypeManager, Rigidbody, MonsterInfoDisplay and AudioSource
        /// components, since their lookups are used directly. Both load flags are set at the end
        /// because monsters have no separate weapon step.
        /// </summary>
        private void OnMonsterLoadCompleted(MonsterNPCLoaderData data, GameObject go)
        {
            if (!go)
            {
                return;
            }

            Vector3 pos = (_Trans != null) ? _Trans.localPosition : Vector3.zero;
            // The placeholder is deactivated, not destroyed.
            _the3DGameObject.SetActive(false);
            _the3DGameObject = null;

            _the3DGameObject = go;
            InitAnimation();
            OwnerTypeManager owner = go.GetComponent<OwnerTypeManager>();
            owner.OwnerObject = this;
            _Trans = go.transform;
            _RB = go.GetComponent<Rigidbody>(); 
            _RB.isKinematic = true;
            _Trans.localPosition = pos;

            U3DUtils.AddSpecialGameObjects4Monster(go, ExtensionID);
            U3DUtils.ReplaceMaterials4Monster(go, ExtensionID);
            MonsterInfoDisplay monsterDisplay = go.GetComponent<MonsterInfoDisplay>();
            monsterDisplay.MonsterNameText = VSName;
            // The name bar starts visible only for a damaged monster, matching ShowLifeBar.
            monsterDisplay.MonsterNameVisible = VLife < VLifeMax;
            _MonsterInfoDisplay = monsterDisplay;

            go.name = Name;
            go.GetComponent<AudioSource>().volume = 0.8f;
            go.GetComponent<AudioSource>().clip = null;

            // A configured scale of 0 or 1 means default size; 1.5 gives a uniform scale of (1.5,
            // 1.5, 1.5).
            float mScale = (float) MonsterVOLogic.GetMonster3DResScaleByID(ExtensionID);
            if (mScale != 1.0 && mScale != 0.0)
            {
                go.transform.localScale = new Vector3((float) mScale, (float) mScale, (float) mScale);
            }
            else
            {
                go.transform.localScale = Vector3.one;
            }

            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));
            MeshSize = U3DUtils.GetMeshSize(go.transform);
            Quaternion rotation = GetQuaternionByDir(Direction);
            _Trans.rotation = rotation;
            SetParentAgain(_Trans);
            // Animation may arrive disabled on the prefab; it is enabled so UpdateAnimation can
            // drive it.
            DisplayAnimationComponent();
            LoadReal3DResOK = true;
            LoadReal3DWeaponOk = true;
        }

        private void DisplayAnimationComponent()
        {
            Animation animation = _the3DGameObject.GetComponent<Animation>();
            if (!animation)
            {
                return;
            }

            if (animation.enabled)
            {
                return;
            }

            animation.enabled = true;
        }

        /// <summary>
        /// Maps sex and occupation to an NPC config ID whose ResName names the model: sex 0 gives
        /// 131, 129, 127 for occupations 0, 1, 2, any other sex gives 130, 128, 126, and an unknown
        /// occupation keeps 131. Sex 1 with occupation 2 loads NPC 126.
        /// </summary>
        private string GetMoBaiDiaoXiang(int xingBie = 0, int zhiYe = 0)
        {
            int resID = 131;
            if (xingBie == 0)
            {
                switch (zhiYe)
                {
                    case 0:
                        resID = 131;
                        break;
                    case 1:
                        resID = 129;
                        break;
                    case 2:
                        resID = 127;
                        break;
                }
            }
            else
            {
                switch (zhiYe)
                {
                    case 0:
                        resID = 130;
                        break;
                    case 1:
                        resID = 128;
                        break;
                    case 2:
                        resID = 126;
                        break;
                }
            }

            NPCInfoVO vo = ConfigVO<NPCInfoVO>.Instance.GetData(resID);
            return vo.ResName;
        }

        /// <summary>
        /// ExtensionID 131 picks its model from the sprite's own sex and occupation; every other ID
        /// uses the NPC config. The loaded model arrives in OnNPCLoadCompleted.
        /// </summary>
        private void ComposeNPC()
        {
            MonsterNPCLoaderData data = new MonsterNPCLoaderData();
            if (ExtensionID == 131)
            {
                data.resName = GetMoBaiDiaoXiang(RoleSex, Occupation);
            }
            else
            {
                data.resName = NPCInfoVOLogic.GetNPC3DResNameByID(ExtensionID);
            }
            data.typeID = ExtensionID;
            data.spriteType = GSpriteTypes.NPC;
            data.layer = LayerMask.NameToLayer(_DefaultLayerName);
            new MonsterNPCResLoader(data, OnNPCLoadCompleted);
        }     

        /// <summary>
        /// Creates the flag-effect dictionary lazily on the first NPC load.
        /// </summary>
        private void LoadQizhiConfig()
        {
            dictQizhiInfo = new DictionaryView<int, QizhiCfgInfo>();
        }
        private DictionaryView<int, QizhiCfgInfo> dictQizhiInfo;

        /// <summary>
        /// Installs an NPC or DiaoXiang2 model: shadow, optional flag effect from dictQizhiInfo,
        /// owner link, kinematic Rigidbody, colliders, grounding, materials, scale and layer, then
        /// the load flags, the first sound and re-parenting of decorations.
        /// </summary>
        private void OnNPCLoadCompleted(MonsterNPCLoaderData data, GameObject go)
        {
            if (null == go)
            {
                return;
            }


            HandleSpriteResComplete(go);
            _the3DGameObject = go;
            InitAnimation();
            string assetBundleName = MuAssetManager.GetBundleID("Decoration", "yingzi");
            U3DUtils.LoadChildRes("yingzi", assetBundleName, go, new Vector3(0, 0.05f, 0), 1.0f, -1,
                OnFakeShadowLoadComplete);

            if (data != null && data.spriteType == GSpriteTypes.NPC)
            {
                if (dictQizhiInfo == null)
                    LoadQizhiConfig();
                if (dictQizhiInfo != null)
                {
                    QizhiCfgInfo cfg = null;
                    if (dictQizhiInfo.TryGetValue(data.typeID, out cfg))
                    {
                        // An entry without TeXiao is given "ZengYiQiTeXiao" in place, so the
                        // config object itself is changed.
                        if (string.IsNullOrEmpty(cfg.TeXiao))
                        {
                            cfg.TeXiao = "ZengYiQiTeXiao";
                        }
                        assetBundleName = MuAssetManager.GetBundleID("Decoration", cfg.TeXiao);
                        U3DUtils.LoadChildRes(cfg.TeXiao, assetBundleName, go,
                                              new Vector3(0, 0.05f, 0), 1.0f, -1, OnQiZhiEffectLoadComplete);
                    }
                }

            }
            OwnerTypeManager owner = _the3DGameObject.AddComponent<OwnerTypeManager>();
            owner.OwnerObject = this;
            _Trans = _the3DGameObject.transform;
            _RB = _the3DGameObject.AddComponent<Rigidbody>();
            _RB.isKinematic = true;            
            if (data != null)
            {
                // Type IDs 70000, 70001 and 70002 get a long 2.85 by 7.44 footprint, all others a
                // 0.75 square. An NPC config with IsCollide adds a second box from its own centre
                // and size.
                if (data.typeID == 70001 || data.typeID == 70002 || data.typeID == 70000)
                    U3DUtils.AddBoxCollider(_the3DGameObject, new Vector3(0, 1.2f, 0), new Vector3(2.85f, 2.4f, 7.44f), true);
                else
                    U3DUtils.AddBoxCollider(_the3DGameObject, new Vector3(0, 1.2f, 0), new Vector3(0.75f, 2.4f, 0.75f), true);
            }
            else
                U3DUtils.AddBoxCollider(_the3DGameObject, new Vector3(0, 1.2f, 0), new Vector3(0.75f, 2.4f, 0.75f), true);
            NPCInfoVO vo = ConfigVO<NPCInfoVO>.Instance.GetData(ExtensionID);
            if (null != vo && vo.IsCollide)
            {
                U3DUtils.AddBoxCollider(_the3DGameObject, vo.CollideCenter, vo.CollideSize, true);
            }

            Vector3 newPos = Global.GetGroundPos(mCoordinate.X / 100f, mCoordinate.Y / 100f);
            _Trans.localPosition = new Vector3(mCoordinate.X / 100f, newPos.y, mCoordinate.Y / 100f);
            U3DUtils.ReplaceMaterials4NPC(go, ExtensionID);

            go.name = Name;
            // Scale changes only when the config value is neither 0 nor 1; otherwise the prefab's
            // own scale is kept, unlike the monster path, which resets it to one.
            float mScale = (float) NPCInfoVOLogic.GetNPC3DResScaleByID(ExtensionID);
            if (mScale != 1.0 && mScale != 0.0)
            {
                go.transform.localScale = new Vector3((float) mScale, (float) mScale, (float) mScale);
            }

            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));
            MeshSize = U3DUtils.GetMeshSize(go.transform);
            Quaternion rotation = GetQuaternionByDir(Direction);
            _Trans.rotation = rotation;
            LoadReal3DResOK = true;
            LoadReal3DWeaponOk = true;
            if (SpriteType == GSpriteTypes.NPC)
            {
                if (!String.IsNullOrEmpty(PlaySoundURL))
                {
                    // The NPC sound plays once immediately and then on each interval through
                    // PlaySpriteSoundSlotTime; an interval of 30 becomes 30000 ms.
                    _NpcSoundTicksSlot = (long) NPCInfoVOLogic.GetNPCSoundIntervalByID(ExtensionID) * 1000;
                    _NpcPlayingMusicFile = PlaySoundURL;
                    _LastPlaySpriteSoundTicks = Global.GetCorrectLocalTime();
                    PlaySpriteSound(PlaySoundURL);
                }
            }

            SetParentAgain(_Trans);
            U3DUtils.LoadRoleShaderAgain(go);
        }

        /// <summary>
        /// A bare GameObject named "TempJunQiLoader" is handed to U3DUtils.LoadJunQiRes with the
        /// resource name from JunQiVO; without a config row nothing is loaded.
        /// </summary>
        private void ComposeJunQi()
        {
            GameObject go = new GameObject("TempJunQiLoader");
            if (null != go)
            {
                var vo = ConfigVO<JunQiVO>.Instance.GetData(ExtensionID);
                if (vo != null) U3DUtils.LoadJunQiRes(go, vo.ResName, JunQiLoaderComplete);
            }
        }

        /// <summary>
        /// Installs a flag model. Besides the default box, JunQiVO.Collide may add one more box
        /// written as "cx,cy,cz;sx,sy,sz": "0,1,0;2,3,2" gives centre (0,1,0) and size (2,3,2). A
        /// string that does not split into exactly two parts adds nothing; Convert.ToSingle parses
        /// with the current culture.
        /// </summary>
        private void JunQiLoaderComplete(JunQiLoaderData data, GameObject go)
        {
            if (null == go)
            {
                return;
            }

            _the3DGameObject = go;
            string assetBundleName = MuAssetManager.GetBundleID("Decoration", "yingzi");
            U3DUtils.LoadChildRes("yingzi", assetBundleName, go, new Vector3(0, 0.05f, 0));
            OwnerTypeManager owner = _the3DGameObject.AddComponent<OwnerTypeManager>();
            owner.OwnerObject = this;
            _Trans = _the3DGameObject.transform;
            _RB = _the3DGameObject.AddComponent<Rigidbody>();
            _RB.isKinematic = true;
            U3DUtils.AddBoxCollider(_the3DGameObject, new Vector3(0, 1.2f, 0), new Vector3(0.75f, 2.4f, 0.75f), true);
            string collideInfo = string.Empty;
            var vo = ConfigVO<JunQiVO>.Instance.GetData(ExtensionID);
            if (vo != null) collideInfo = vo.Collide;
            if (!string.IsNullOrEmpty(collideInfo))
            {
                string[] collideInfos = collideInfo.Split(';');
                if (collideInfos.Length == 2)
                {
                    string[] collideCenterInfo = collideInfos[0].Split(',');
                    Vector3 center = new Vector3(Convert.ToSingle(collideCenterInfo[0]),
                                                 Convert.ToSingle(collideCenterInfo[1]),
                                                 Convert.ToSingle(collideCenterInfo[2]));
                    string[] collideSizeInfo = collideInfos[1].Split(',');
                    Vector3 size = new Vector3(Convert.ToSingle(collideSizeInfo[0]), Convert.ToSingle(collideSizeInfo[1]),
                                               Convert.ToSingle(collideSizeInfo[2]));
                    U3DUtils.AddBoxCollider(_the3DGameObject, center, size, true);
                }
            }

            Vector3 newPos = Global.GetGroundPos(mCoordinate.X / 100f, mCoordinate.Y / 100f);
            _Trans.localPosition = new Vector3(mCoordinate.X / 100f, newPos.y, mCoordinate.Y / 100f);
            U3DUtils.ReplaceMaterials4NPC(go, ExtensionID);
            var comp = go.AddComponent<JunQiInfoDisplay>();
            comp.Target = go.transform;
            comp.JunQiNameText = VSName;
            go.name = Name;
            U3DUtils.ReplaceLayerInChildren(go, LayerMask.NameToLayer(_DefaultLayerName));
            MeshSize = U3DUtils.GetMeshSize(go.transform);
            Quaternion rotation = GetQuaternionByDir(Direction);
            _Trans.rotation = rotation;
            LoadReal3DResOK = true;
            LoadReal3DWeaponOk = true;
            SetParentAgain(_Trans);
            U3DUtils.LoadRoleShaderAgain(go);
        }

        #endregion

        /// <summary>
        /// Null entries are skipped; an empty or missing list does nothing.
        /// </summary>
        private void IsShowAllWeapon(bool isShow)
        {
            if (null == WeaponList || WeaponList.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < WeaponList.Count; i++)
            {
                if (null == WeaponList[i])
                {
                    continue;
                }

                WeaponList[i].SetActive(isShow);
            }
        }

        /// <summary>
        /// Repeats the NPC's sound on a fixed interval, checked every tenth frame: with a 30000 ms
        /// interval and a next time of 100000, the sound plays at the first check at or after
        /// 100000, and the next time becomes that check time plus 30000.
        /// </summary>
        private void PlaySpriteSoundSlotTime()
        {
            if (SpriteType != GSpriteTypes.NPC)
            {
                return;
            }

            if (_NpcSoundTicksSlot < 0)
            {
                return;
            }

            if (String.IsNullOrEmpty(_NpcPlayingMusicFile))
            {
                return;
            }

            long now = Global.GetCorrectLocalTime();
            if (now - _LastPlaySpriteSoundTicks < 0)
            {
                return;
            }

            _LastPlaySpriteSoundTicks = now + _NpcSoundTicksSlot;

            RalroTia.RalroTiaManager.Instance.PlaySound(_NpcPlayingMusicFile);
        }

        /// <summary>
        /// Run uses the wings' "Walk" clip; any action other than Run and Stand is ignored.
        /// </summary>
        private void ChangeWingsAction(GActions action)
        {
            if (null == WingsAnimation)
            {
                return;
            }

            if (action == GActions.Stand)
            {
                WingsAnimation.CrossFade("Stand");
            }
            else if (action == GActions.Run)
            {
                WingsAnimation.CrossFade("Walk");
            }
        }

        /// <summary>
        /// For the two blood-castle monster groups recognised by Global, the matching static scene
        /// object found by path under /Sprites is hidden when the model arrives.
        /// </summary>
        private void HandleSpriteResComplete(GameObject go)
        {
            if (SpriteType == GSpriteTypes.Monster)
            {
                if (Global.IsBloodCastleChengMen(ExtensionID))
                {
                    GameObject chengmen = U3DUtils.FindGameObjectByName(null, "/Sprites/Monster_chenbaomen");
                    if (null != chengmen)
                    {
                        chengmen.SetActive(false);
                    }
                }
                else if (Global.IsBloodCastleLingGuan(ExtensionID))
                {
                    GameObject stone = U3DUtils.FindGameObjectByName(null, "/Sprites/19_xscb_common_shuijinguancai_001");
                    if (null != stone)
                    {
                        stone.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Every 5 seconds of accumulated time, an NPC or monster that is standing and whose model
        /// has a "Relax" clip switches to IdleStand when GetRandomNumber(0, 2) returns 0;
        /// EndAnimation later returns it to Stand. NPCs get CrossFadeTime 0 on that roll even when
        /// no switch happens.
        /// </summary>
        private void ProcessIdleAction()
        {
            TotalIdleTime += Time.deltaTime;
            if (TotalIdleTime >= 5f)
            {
                TotalIdleTime = 0f;
                if (MathUtils.GetRandomNumber(0, 2) == 0)
                {
                    if (SpriteType == GSpriteTypes.NPC || SpriteType == GSpriteTypes.Monster)
                    {
                        if (SpriteType == GSpriteTypes.NPC)
                        {
                            CrossFadeTime = 0f;
                        }

                        // Only a plain Stand is interrupted; attacks, movement and emotes are left
                        // alone.
                        if (Animation && null != Animation["Relax"] && Action == GActions.Stand)
                        {
                            Action = GActions.IdleStand;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Infers monster movement from position changes. With no StoryBoard for the RoleID and the
        /// position unchanged, Run or Walk turns into Stand after 0.5 seconds accumulated; a
        /// position change, or an existing StoryBoard, sets Walk and records the new position.
        /// TotalRunTime is not reset by movement, so short pauses add up.
        /// </summary>
        private void ProcessMonsterRunAction()
        {
            if (SpriteType == GSpriteTypes.Monster && null != _Trans)
            {
                if (monsterTempVec == Vector3.zero)
                {
                    monsterTempVec = _Trans.localPosition;
                }

                if (StoryBoard.FindStoryBoard(RoleID) == null && monsterTempVec == _Trans.localPosition)
                {
                    if (Action == GActions.Run || Action == GActions.Walk)
                    {
                        TotalRunTime += Time.deltaTime;
                        if (TotalRunTime >= 0.5f)
                        {
                            TotalRunTime = 0f;
                            Action = GActions.Stand;
                        }
                    }
                }
                else
                {
                    Action = GActions.Walk;
                    if (null != _Trans)
                    {
                        monsterTempVec = _Trans.localPosition;
                    }
                }
            }
        }

        /// <summary>
        /// Records a clip for UpdateAnimation and adjusts its time; it does not start it. gSprite
        /// only matters for monsters: death sets CrossFadeTime to 0, attack sets the start time to
        /// animTime times length, and a non-boss hit already past half is rewound to half. Player
        /// types load missing clips from RoleActionCtl. A missing clip falls back to Stand; for the
        /// Role this also sets Action to Stand.
        /// </summary>
        private void ChangeAnimation(string animationName, WrapMode wrapMode = WrapMode.Loop, bool onceLoop = false,
            GSprite gSprite = null, float animTime = .0f)
        {
            if (!Animation)
            {
                return;
            }

            AnimationState animationPlayed = Animation[animationName];
            if (gSprite != null && (animationPlayed) && gSprite.SpriteType == GSpriteTypes.Monster)
            {
                //怪物死亡
                if (gSprite.Action == AldaRix.GameEngine.Logic.GActions.Death)
                {
                    CrossFadeTime = 0f;
                }
                //怪物攻击
                else if (gSprite.Action == AldaRix.GameEngine.Logic.GActions.Attack)
                {
                    // animTime 0 plays from the start; 0.3 on a 2-second clip starts it at 0.6
                    // seconds.
                    animationPlayed.time = animTime != .0f ? animationPlayed.length * animTime : .0f;
                    if (animationPlayed.time > .0f)
                    {
                        Animation.Stop(mCurrentClipName);
                    }
                }
                //怪物受伤害动作
                else if (gSprite.Action == AldaRix.GameEngine.Logic.GActions.Injured && !gSprite.IsBossType && (animationPlayed.time >= (animationPlayed.length * 0.5f)))
                {
                    // With a 1.2-second hit clip at 0.8, a new hit rewinds it to 0.6, so repeated
                    // hits replay the second half; before the midpoint the time is left as is.
                    animationPlayed.time = animationPlayed.length * 0.5f;
                }
            }

            if (IsPlayerCharacter())
            {
                if (!animationPlayed)
                {
                    int occupationId = (int) Global.CalcOriginalOccupationID(Occupation);
                    // Shared clips are keyed by TMTools.GetString over sex, "/", original
                    // occupation ID, "/" and clip name, and added to the model under the requested
                    // name.
                    string key = TMTools.GetString(RoleSex, "/", occupationId, "/", animationName);
                    AnimationClip ac = RoleActionCtl.GetAnimationClip(key);
                    if (ac)
                    {
                        Animation.AddClip(ac, animationName);
                        animationPlayed = Animation[animationName];
                    }
                }

                // Player characters always use the 0.15 threshold, undoing a 0 left by other code
                // paths.
                CrossFadeTime = 0.15f;
                // Magic clips are rewound and stopped so UpdateAnimation restarts them from the
                // beginning even when the same skill repeats.
                if (Action == GActions.Magic && Animation && animationPlayed)
                {
                    animationPlayed.time = 0;
                    Animation.Stop(animationName);
                }
            }

            if (SpriteType == GSpriteTypes.Role)
            {
                if ((animationPlayed))
                {
                    mCurrentClipName = animationName;
                }
                else
                {
                    // The Role falls back to its Stand clip and re-enters the Action setter; other
                    // sprites fall back to a clip literally named "Stand".
                    mCurrentClipName = SpriteBodyManager.GetActionName(this, GActions.Stand, false, out wrapMode);
                    Action = GActions.Stand;
                }
            }
            else
            {
                mCurrentClipName = ((animationPlayed) ? animationName : "Stand");
            }

            // Resetting the counter lets Once clips fire their hooks again for the newly recorded
            // clip.
            Animation.wrapMode = wrapMode;
            TotalAnimationCount = 0;
            OnceLoop = onceLoop;
        }

        /// <summary>
        /// Stores the request for SetNPCAnimState; a name the model lacks becomes "Stand". With no
        /// Animation the name is kept unchecked.
        /// </summary>
        private void NpcPlayAnim(string animationName, WrapMode wrapMode = WrapMode.Loop, bool onceLoop = false)
        {
            IsNpc = true;
            NpcNextAnim = animationName;
            if (!Animation)
            {
                return;
            }

            if (!Animation[NpcNextAnim])
            {
                NpcNextAnim = "Stand";
            }

            NpcTempWrapMode = wrapMode;
            NpcTempOnceLoop = onceLoop;
        }

        /// <summary>
        /// Applies a pending NPC request, with its wrap mode and loop flag, when UpdateAnimation
        /// finds the current clip done, and resets the counter.
        /// </summary>
        private void SetNPCAnimState(AnimationState animationState)
        {
            if(!IsNpc)
            {
                return;
            }

            IsNpc = false;
            mCurrentClipName = NpcNextAnim;
            if (Animation)
            {
                Animation.wrapMode = NpcTempWrapMode;
            }
            TotalAnimationCount = 0;
            OnceLoop = NpcTempOnceLoop;
        }

        private bool IsPlayerCharacter()
        {
            return (SpriteType == GSpriteTypes.Role || SpriteType == GSpriteTypes.FakeRole ||
                    SpriteType == GSpriteTypes.Other);
        }

        /// <summary>
        /// Run after each model swap: caches Animation, sets Loop as the default wrap mode, and if
        /// a clip was already chosen re-adds it from RoleActionCtl for player types and crossfades
        /// it, so the new model continues the previous clip.
        /// </summary>
        private void InitAnimation()
        {
            if (!_the3DGameObject)
            {
                return;
            }

            mAnimation = _the3DGameObject.GetComponent<Animation>();
            if (!mAnimation)
            {
                return;
            }

            Animation.wrapMode = WrapMode.Loop;
            if (string.IsNullOrEmpty(mCurrentClipName))
            {
                return;
            }

            if (!Animation[mCurrentClipName])
            {
                if (IsPlayerCharacter())
                {
                    int occupationId = (int) Global.CalcOriginalOccupationID(Occupation);
                    string key = TMTools.GetString(RoleSex, "/", occupationId, "/", mCurrentClipName);
                    AnimationClip ac = RoleActionCtl.GetAnimationClip(key);
                    if (!ac)
                    {
                        return;
                    }

                    Animation.AddClip(ac, mCurrentClipName);
                    Animation.clip = ac;
                }
            }

            if (Animation[mCurrentClipName])
            {
                Animation.CrossFade(mCurrentClipName);
            }
        }

        /// <summary>
        /// Makes sure the current clip exists on the model, then disables Animation;
        /// UpdateAnimation enables it again on the next frame it runs.
        /// </summary>
        public void ShowObjectUpdateAnimation()
        {
            if (!Animation)
            {
                return;
            }

            if (string.IsNullOrEmpty(mCurrentClipName))
            {
                return;
            }

            if (!Animation[mCurrentClipName])
            {
                if (IsPlayerCharacter())
                {
                    int occupationId = (int) Global.CalcOriginalOccupationID(Occupation);
                    string key = TMTools.GetString(RoleSex, "/", occupationId, "/", mCurrentClipName);
                    AnimationClip ac = RoleActionCtl.GetAnimationClip(key);
                    if (!ac)
                    {
                        return;
                    }

                    Animation.AddClip(ac, mCurrentClipName);
                    Animation.clip = ac;
                }
            }

            Animation.enabled = false;
        }

        /// <summary>
        /// A clip counts as done when it is not playing or its remaining time is within
        /// CrossFadeTime of its length. For a Once clip the first pass fires PrepareAnimation and
        /// PlayingAnimation and starts it; the next pass fires EndAnimation and sets the counter to
        /// int.MaxValue, so nothing more happens until a new clip is recorded. Looping clips are
        /// restarted, firing the start hooks only when OnceLoop is set.
        /// </summary>
        private void UpdateAnimation()
        {
            if (string.IsNullOrEmpty(mCurrentClipName) || !Animation)
            {
                return;
            }

            AnimationState animationState = Animation[mCurrentClipName];
            if (null == animationState)
            {
                return;
            }

            if (!Animation.enabled)
            {
                Animation.enabled = true;
            }

            if ((!Animation.IsPlaying(mCurrentClipName)) ||
                ((animationState.length - animationState.time) <= animationState.length * CrossFadeTime))
            {
                // A pending NPC request replaces mCurrentClipName here, so the crossfade below
                // plays the new clip.
                SetNPCAnimState(animationState);
                if (Animation.wrapMode == WrapMode.Once)
                {
                    // Count 0 means not yet started and 1 means started and now finished, so
                    // EndAnimation fires; int.MaxValue blocks further end events.
                    if (1 <= TotalAnimationCount)
                    {
                        if (1 == TotalAnimationCount)
                        {
                            TotalAnimationCount = int.MaxValue;
                            EndAnimation(this, EventArgs.Empty);
                        }

                        return;
                    }

                    PrepareAnimation(this, EventArgs.Empty);
                    PlayingAnimation(this, EventArgs.Empty);
                }
                else if (OnceLoop)
                {
                    PrepareAnimation(this, EventArgs.Empty);
                    PlayingAnimation(this, EventArgs.Empty);
                }

                // Counts this start; for a newly recorded clip this crossfade is what actually
                // begins playback.
                TotalAnimationCount++;
                if ((null != Animation[mCurrentClipName]))
                {
                    // Crossfade length is a fixed 0.15 seconds, independent of the CrossFadeTime
                    // fraction.
                    Animation.CrossFade(mCurrentClipName, 0.15f);
                }
            }
            else if (OnceLoop && (animationState.length - animationState.time) <= animationState.length * CrossFadeTime)
            {
                EndAnimation(this, EventArgs.Empty);
                PrepareAnimation(this, EventArgs.Empty);
                PlayingAnimation(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Start-of-clip hook: attack effects and sounds, magic effects, and injured or death
        /// sounds chosen by action and sprite type; player types and statues use male or female
        /// sound files by RoleSex.
        /// </summary>
        private void PrepareAnimation(object sender, EventArgs args)
        {
            switch (_Action)
            {
                case GActions.Attack:
                {
                    if (SpriteType == GSpriteTypes.Other || SpriteType == GSpriteTypes.Role
                        || SpriteType == GSpriteTypes.FakeRole
                        || SpriteType == GSpriteTypes.Statue)
                    {
                        ReleaseAttackEffect();
                    }
                    else if (SpriteType == GSpriteTypes.Monster)
                    {
                        DoMagicDecoration();
                        MonsterVO monster = ConfigVO<MonsterVO>.Instance.GetData(ExtensionID);
                        string attSond = monster.AttackSound;
                        if (!string.IsNullOrEmpty(attSond))
                        {
                            // Monster attack and hit sounds come from MonsterVO and are looked up
                            // under Audio/Monster/.
                            PlaySpriteSound(StringUtil.substitute("Audio/Monster/{0}", attSond));
                        }
                    }

                    break;
                }
                case GActions.Magic:
                {
                    DoMagicDecoration();
                    break;
                }
                case GActions.Injured:
                {
                    if (SpriteType == GSpriteTypes.Other || SpriteType == GSpriteTypes.Role
                        || SpriteType == GSpriteTypes.FakeRole
                        || SpriteType == GSpriteTypes.Statue)
                    {
                        // Player sound paths use "nan" for male and "nv" otherwise.
                        string soundFilePath = StringUtil.substitute("Audio/Action/injured_{0}.mp3",
                            RoleSex == (int) RoleSexTypes.Male ? "nan" : "nv");
                        PlaySpriteSound(soundFilePath);
                    }
                    else if (SpriteType == GSpriteTypes.Monster)
                    {
                        MonsterVO monster = ConfigVO<MonsterVO>.Instance.GetData(ExtensionID);
                        string hitSond = monster.HitSound;
                        if (!string.IsNullOrEmpty(hitSond))
                        {
                            PlaySpriteSound(StringUtil.substitute("Audio/Monster/{0}", hitSond));
                        }
                    }

                    break;
                }
                case GActions.Death:
                {
                    if (SpriteType == GSpriteTypes.Other || SpriteType == GSpriteTypes.Role
                        || SpriteType == GSpriteTypes.FakeRole
                        || SpriteType == GSpriteTypes.Statue)
                    {
                        string soundFilePath = StringUtil.substitute("Audio/Action/death_{0}.mp3",
                            RoleSex == (int) RoleSexTypes.Male ? "nan" : "nv");
                        PlaySpriteSound(soundFilePath);
                    }
                    else if (SpriteType == GSpriteTypes.Monster)
                    {
                        MonsterVO monster = ConfigVO<MonsterVO>.Instance.GetData(ExtensionID);
                        if ((monster != null) && (monster.DieAnimation > 0))
                        {
                            GDecoration dieEff = Global.GetDecoration(monster.DieAnimation, new Drawing.Point(0, 0));
                            if (dieEff != null)
                            {
                                return;
                            }
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Combo attack effect for player types: picks the skill for the current AttackNum, then
        /// spawns the occupation's decoration at the caster, facing the locked sprite when one
        /// exists and otherwise the caster's facing.
        /// </summary>
        private void ReleaseAttackEffect()
        {
            CurrentMagic = GetLianZhaoMagicCode();
            int deco = GetLianZhaoDecorationCode();
            if (deco < 0)
            {
                return;
            } 

            DecorationVO decoVo = ConfigVO<DecorationVO>.Instance.GetData(deco);
            if ((decoVo != null) && (!string.IsNullOrEmpty(decoVo.ResName)))
            {
                FxResLoaderData data = new FxResLoaderData();
                data.assetName = decoVo.ResName;
                data.soundName = decoVo.Sound;
                data.localPosition = _Trans.localPosition;
                data.isLimited = decoVo.Limit;
                // LockedSpriteID 0 means no target; a locked sprite without a model also falls
                // back to the caster's own rotation.
                GSprite lockedSprite = (LockedSpriteID == 0) ? null : ObjectsManager.FindSprite(LockedSpriteID);
                if ((null != lockedSprite) && (null != lockedSprite.The3DGameObject))
                {
                    Vector3 lockerPos = lockedSprite.The3DGameObject.transform.localPosition;
                    data.localRotation = Quaternion.LookRotation(lockerPos - _Trans.localPosition, Vector3.up);
                }
                else
                {
                    data.localRotation = _Trans.localRotation;
                } 

                new FxResLoader(data, null);
            }
        }

        /// <summary>
        /// Effects for CurrentMagic: a caster effect attached to or placed at the sprite by
        /// HangPos, then a flying effect, then a sound (weapon or bare-hand variant) and the
        /// skill's movement type.
        /// </summary>
        private void DoMagicDecoration()
        {
            if (CurrentMagic < 0)
            {
                return;
            }

            MagicInfoVO magicInfoVo = ConfigVO<MagicInfoVO>.Instance.GetData(CurrentMagic);
            if (magicInfoVo == null)
            {
                return;
            } 

            int code = Global.GetMagicCode(magicInfoVo.MagicCode, this);
            if (code >= 0)
            {
                DecorationVO decoVo = ConfigVO<DecorationVO>.Instance.GetData(code);
                if (!string.IsNullOrEmpty(decoVo.ResName))
                {
                    FxResLoaderData data = new FxResLoaderData();
                    data.assetName = decoVo.ResName;
                    data.isLimited = decoVo.Limit;
                    data.soundName = decoVo.Sound;
                    // POS_PLAYER effects are parented to the sprite and move with it; other
                    // effects are placed once at the sprite's position and rotation.
                    if (decoVo.HangPos == (int) DecorationPosTypes.POS_PLAYER)
                    {
                        data.parent = _Trans;
                    }
                    else
                    {
                        data.localPosition = _Trans.localPosition;
                        data.localRotation = _Rotation;
                    }

                    new FxResLoader(data, null);
                }
            }

            code = Global.GetMagicCode(magicInfoVo.FlyDecoration, this);
            if (code >= 0)
            {
                int effect = Global.GetMagicCode(magicInfoVo.TargetDecoration, this);
                DecorationVO decoVo = ConfigVO<DecorationVO>.Instance.GetData(effect);
                // The fly effect is spawned when the target decoration is not hung on the target
                // grid, or when no sprite is locked.
                if ((decoVo.HangPos != (int) DecorationPosTypes.POS_TARGET_GRID)
                    || (LockedSpriteID == 0))
                {
                    decoVo = ConfigVO<DecorationVO>.Instance.GetData(code);
                    if (!string.IsNullOrEmpty(decoVo.ResName))
                    {
                        FxResLoaderData data = new FxResLoaderData();
                        data.assetName = decoVo.ResName;
                        data.isLimited = decoVo.Limit;
                        data.soundName = decoVo.Sound;
                        if (decoVo.HangPos != (int) DecorationPosTypes.POS_PLAYER)
                        {
                            data.localPosition = _Trans.localPosition;
                            GSprite lockedSprite = (LockedSpriteID == 0) ? null : ObjectsManager.FindSprite(LockedSpriteID);
                            if ((null != lockedSprite) && (null != lockedSprite.The3DGameObject))
                            {
                                Vector3 npos = lockedSprite.The3DGameObject.transform.localPosition;
                                data.localRotation = Quaternion.LookRotation(npos - _Trans.localPosition, Vector3.up);
                            }
                            else
                            {
                                data.localRotation = _Trans.localRotation;
                            }
                        }
                        else
                        {
                            data.parent = _Trans;
                        }

                        new FxResLoader(data, null);
                    }
                }
            }

            string magicSound = null;
            // Weapon users get MusicWeapon, others SkillAction, both read from the same
            // MagicInfoVO row.
            if (HasWeapons())
            {
                magicSound = magicInfoVo.MusicWeapon;
            }
            else
            {
                magicSound = magicInfoVo.SkillAction;
            }

            if (!string.IsNullOrEmpty(magicSound))
            {
                PlaySpriteSound(magicSound);
            }

            // SkillMoveType stays set until EndAnimation clears it for the Role.
            SkillMoveType = (GSkillMoveType) magicInfoVo.MoveType;
        }

        /// <summary>
        /// Hook fired as the clip starts. Attack damage is applied here only for the sprite named
        /// "Leader": DoInjure targets the locked sprite's coordinate, or EnemyTarget when nothing
        /// is locked or the locked sprite is gone. For Magic, non-monsters reset CurrentMagic to -1
        /// once the clip has started, so the next ChangeAction uses the generic clip.
        /// </summary>
        private void PlayingAnimation(object sender, EventArgs args)
        {
            switch (_Action)
            {
                case GActions.Attack:
                {
                    if (Name == "Leader")
                    {
                        CurrentMagic = GetLianZhaoMagicCode();
                        if (0 == LockedSpriteID)
                        {
                            SpriteBodyManager.DoInjure(this, null, EnemyTarget, CurrentMagic);
                        }
                        else
                        {
                            GSprite locked = ObjectsManager.FindSprite(LockedSpriteID);
                            // EnemyTarget is the fallback target point when the locked sprite
                            // cannot be found.
                            AldaRix.Drawing.Point target = EnemyTarget;
                            if (null != locked)
                            {
                                target = locked.Coordinate;
                            }

                            SpriteBodyManager.DoInjure(this, locked, target, CurrentMagic);
                        }

                        MagicInfoVO vo = ConfigVO<MagicInfoVO>.Instance.GetData(CurrentMagic);
                        if (null != vo)
                        {
                            string magicSound = null;
                            if (HasWeapons())
                            {
                                magicSound = vo.MusicWeapon;
                            }
                            else
                            {
                                magicSound = vo.SkillAction;
                            }

                            RalroTia.RalroTiaManager.Instance.PlaySound(magicSound);
                        }
                    }

                    break;
                }
                case GActions.Magic:
                {
                    if (CurrentMagic >= 0)
                    {
                        // Monsters keep CurrentMagic because ChangeAction uses it to pick their
                        // attack clip.
                        if (SpriteType != GSpriteTypes.Monster)
                            CurrentMagic = -1;
                    }

                    break;
                }
                case GActions.Injured:
                {
                    break;
                }
                case GActions.Death:
                {
                    break;
                }
            }
        }

        /// <summary>
        /// End-of-clip hook for Once clips. PreAttack is re-assigned to replay, IdleStand and
        /// Injured return to Stand, emotes and collect or plant report their end through
        /// SpriteChangeAction, Attack and Magic stamp LastAttackTicks before reporting, and Death
        /// records the death time once for ProcessDead.
        /// </summary>
        private void EndAnimation(object sender, EventArgs args)
        {
            switch (_Action)
            {
                case GActions.PreAttack:
                {
                    // Re-assigning the same action replays only for the Role, through the setter's
                    // PreAttack branch.
                    Action = GActions.PreAttack;
                    if (null != SpriteChangeAction)
                    {
                        SpriteChangeAction(this, new SpriteChangeActionEventArgs() {Action = (int) GActions.PreAttack});
                    }

                    break;
                }
                case GActions.IdleStand:
                {
                    Action = GActions.Stand;
                    break;
                }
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
                    if (null != SpriteChangeAction)
                    {
                        SpriteChangeAction(this, new SpriteChangeActionEventArgs() {Action = (int) _Action});
                    }

                    break;
                }
                case GActions.Attack:
                {
                    // This is the stamp GetElapsedLastAttackTicks measures from.
                    LastAttackTicks = TimeManager.GetCorrectLocalTime();
                    if (null != SpriteChangeAction)
                    {
                        SpriteChangeAction(this, new SpriteChangeActionEventArgs() {Action = (int) GActions.Attack});
                    }

                    break;
                }
                case GActions.Magic:
                {
                    LastAttackTicks = TimeManager.GetCorrectLocalTime();
                    // Only the Role clears the skill movement type set by DoMagicDecoration.
                    if (SpriteType == GSpriteTypes.Role)
                    {
                        SkillMoveType = GSkillMoveType.None;
                    }

                    if (null != SpriteChangeAction)
                    {
                        SpriteChangeAction(this, new SpriteChangeActionEventArgs() {Action = (int) GActions.Magic});
                    }

                    break;
                }
                case GActions.Injured:
                {
                    Action = GActions.Stand;
                    break;
                }
                case GActions.Death:
                {
                    // The death time is recorded once; later ends leave it unchanged, and
                    // ProcessDead counts its delay from here.
                    if (!IsDeath)
                    {
                        IsDeath = true;
                        deathDelay = Global.GetMyTimer();
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Warrior combo effects use decoration 2013, Magician 2101, and every other occupation
        /// 2201.
        /// </summary>
        private int GetLianZhaoDecorationCode()
        {
            if (Global.CalcOriginalOccupationID(Occupation) == AldaRix.GameEngine.Logic.Occupation.Warror)
            {
                return 2013;
            }
            else if (Global.CalcOriginalOccupationID(Occupation) == AldaRix.GameEngine.Logic.Occupation.Magician)
            {
                return 2101;
            }

            return 2201;
        }

        /// <summary>
        /// Maps occupation and combo step to a skill code: steps 1, 2 and 3 give the base code plus
        /// 0, 1 and 2, steps 4 and 5 repeat the first, and anything else returns -1. A Magician at
        /// step 2 gets 11111; unlisted occupations use the Wizzard codes.
        /// </summary>
        private int GetLianZhaoMagicCode()
        {
            if (Global.CalcOriginalOccupationID(Occupation) == AldaRix.GameEngine.Logic.Occupation.Warror)
            {
                if (AttackNum == 1)
                {
                    return 10110;
                }
                else if (AttackNum == 2)
                {
                    return 10111;
                }
                else if (AttackNum == 3)
                {
                    return 10112;
                }
                else if (AttackNum == 4)
                {
                    return 10110;
                }
                else if (AttackNum == 5)
                {
                    return 10110;
                }
            }
            else if (Global.CalcOriginalOccupationID(Occupation) == AldaRix.GameEngine.Logic.Occupation.Magician)
            {
                if (AttackNum == 1)
                {
                    return 11110;
                }
                else if (AttackNum == 2)
                {
                    return 11111;
                }
                else if (AttackNum == 3)
                {
                    return 11112;
                }
                else if (AttackNum == 4)
                {
                    return 11110;
                }
                else if (AttackNum == 5)
                {
                    return 11110;
                }
            }
            else if (Global.CalcOriginalOccupationID(Occupation) == AldaRix.GameEngine.Logic.Occupation.Archer)
            {
                if (AttackNum == 1)
                {
                    return 12110;
                }
                else if (AttackNum == 2)
                {
                    return 12111;
                }
                else if (AttackNum == 3)
                {
                    return 12112;
                }
                else if (AttackNum == 4)
                {
                    return 12110;
                }
                else if (AttackNum == 5)
                {
                    return 12110;
                }
            }
            else if (Global.CalcOriginalOccupationID(Occupation) == AldaRix.GameEngine.Logic.Occupation.Wizzard)
            {
                if (AttackNum == 1)
                {
                    return 13110;
                }
                else if (AttackNum == 2)
                {
                    return 13111;
                }
                else if (AttackNum == 3)
                {
                    return 13112;
                }
                else if (AttackNum == 4)
                {
                    return 13110;
                }
                else if (AttackNum == 5)
                {
                    return 13110;
                }
            }
            else
            {
                if (AttackNum == 1)
                {
                    return 13110;
                }
                else if (AttackNum == 2)
                {
                    return 13111;
                }
                else if (AttackNum == 3)
                {
                    return 13112;
                }
                else if (AttackNum == 4)
                {
                    return 13110;
                }
                else if (AttackNum == 5)
                {
                    return 13110;
                }
            }

            return -1;
        }

        #endregion
    }
}
