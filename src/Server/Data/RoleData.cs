/*
 * Carries the full state of one role as a single protobuf-net message, with two helpers: Clone
 * copies it by serializing and deserializing, and GetCangKuByID searches BagGridDataList. Tags 1
 * to 164 run in ordinal name order with upper-case names first, and 165 to 174 follow unsorted.
 * Five collections start empty and stay non-null; every other list or dictionary may be null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    /// <summary>
    /// Tags are each field's identity on the wire: renaming a field keeps compatibility, but
    /// changing a tag number or a field's type breaks decoding of data written with the old layout.
    /// </summary>
    [ProtoContract]
    public class RoleData
    {
        [ProtoMember(1)]
        public int AdorationCount;
        [ProtoMember(2)]
        public int AutoAssignPropertyPoint;
        [ProtoMember(3)]
        public int AutoFightingProtect;
        [ProtoMember(4)]
        public string BHName;
        [ProtoMember(5)]
        public int BHVerify;
        [ProtoMember(6)]
        public int BHZhiWu;
        /// <summary>
        /// Searched by GetCangKuByID on each entry's m_type, so when two entries share a type the
        /// first one wins.
        /// </summary>
        [ProtoMember(7)]
        public List<BagGridData> BagGridDataList;
        [ProtoMember(8)]
        public int BagNum;
        [ProtoMember(9)]
        public int BangGong;
        [ProtoMember(10)]
        public Dictionary<int, BangHuiLingDiItemData> BangHuiLingDiItemsDict;
        [ProtoMember(11)]
        public long BattleMoney;
        [ProtoMember(12)]
        public int BattleNameIndex;
        [ProtoMember(13)]
        public long BattleNameStart;
        [ProtoMember(14)]
        public int BattleWhichSide;
        /// <summary>
        /// A double here but an int in RoleDataMini, so copying it into the smaller class must
        /// convert it and loses any fraction.
        /// </summary>
        [ProtoMember(15)]
        public double BodyCode;
        /// <summary>
        /// Text, while the neighbouring BraveMoney is a long; they use separate tags, and nothing
        /// here keeps the two in step.
        /// </summary>
        [ProtoMember(16)]
        public string BraveBattleMoney;
        [ProtoMember(17)]
        public long BraveMoney;
        [ProtoMember(18)]
        public List<BuffData> BuffDataList;
        /// <summary>
        /// A long here but an int in RoleDataMini; values above Int32.MaxValue do not fit the
        /// smaller class.
        /// </summary>
        [ProtoMember(19)]
        public long BuffEffects;
        [ProtoMember(20)]
        public int BuffStatus;
        /// <summary>
        /// Initialised, so it is never null. protobuf-net runs this initialiser before decoding and
        /// adds the decoded entries to it, so an empty list sent over the wire comes back empty
        /// rather than null.
        /// </summary>
        [ProtoMember(21)]
        public List<BufferData> BufferDataList = new List<BufferData>();
        [ProtoMember(22)]
        public int CZTaskID;
        [ProtoMember(23)]
        public int Camp;
        [ProtoMember(24)]
        public int ChangeLifeCount;
        /// <summary>
        /// A nested message, null when none was set; RoleDataMini carries the same type under tag
        /// 16.
        /// </summary>
        [ProtoMember(25)]
        public ChuanGongData ChuanGongData;
        [ProtoMember(26)]
        public List<ClimbingTowerData> ClimbingTowerList;
        [ProtoMember(27)]
        public int CombatForce;
        [ProtoMember(28)]
        public int CompletedMainTaskID;
        [ProtoMember(29)]
        public int CurrZhanYin;
        [ProtoMember(30)]
        public int DSHideStart;
        [ProtoMember(31)]
        public int DayOnlineSecond;
        [ProtoMember(32)]
        public int DefaultSkillID;
        [ProtoMember(33)]
        public long DigMoney;
        [ProtoMember(34)]
        public long DigScore;
        [ProtoMember(35)]
        public int DongJieSeconds;
        [ProtoMember(36)]
        public long DongJieStart;
        [ProtoMember(37)]
        public int ElementGuardGoodsId;
        [ProtoMember(38)]
        public int ElementGuardMoney;
        [ProtoMember(39)]
        public int ElementGuardSlotIndex;
        /// <summary>
        /// Initialised like BufferDataList, whereas UsingElementHeartList at tag 140 has no
        /// initialiser and can be null.
        /// </summary>
        [ProtoMember(40)]
        public List<GoodsData> ElementHeartList = new List<GoodsData>();
        [ProtoMember(41)]
        public int ElementPowderMoney;
        [ProtoMember(42)]
        public List<int> EnmityList;
        [ProtoMember(43)]
        public int EquipPower;
        [ProtoMember(44)]
        public long Experience;
        [ProtoMember(45)]
        public List<GoodsData> ExteriorGoodsList;
        [ProtoMember(46)]
        public int FSHuDunSeconds;
        [ProtoMember(47)]
        public long FSHuDunStart;
        [ProtoMember(48)]
        public int Faction;
        [ProtoMember(49)]
        public long FairyLingJingMoney;
        [ProtoMember(50)]
        public string FairyQualityTuJian;
        [ProtoMember(51)]
        public long FairyScore;
        [ProtoMember(52)]
        public List<FinishChapterData> FinishChapterDatas;
        [ProtoMember(53)]
        public int FirstAttackerType;
        [ProtoMember(54)]
        public List<FuBenData> FuBenDatas;
        [ProtoMember(55)]
        public int GMAuth;
        [ProtoMember(56)]
        public int GalaxyCallMoney;
        [ProtoMember(57)]
        public int GalaxyMoney;
        [ProtoMember(58)]
        public int GodHeadLevel;
        /// <summary>
        /// Gold and UserMoney are int, while Money1, YinLiang and several other Money fields are
        /// long, so sums that cross them need the wider type.
        /// </summary>
        [ProtoMember(59)]
        public int Gold;
        /// <summary>
        /// Not initialised. protobuf-net writes nothing for an empty list, so after decoding or
        /// Clone an empty list comes back null; check for null before iterating.
        /// </summary>
        [ProtoMember(60)]
        public List<GoodsData> GoodsDataList;
        [ProtoMember(61)]
        public List<int> HasGotDailTaskRewardList;
        [ProtoMember(62)]
        public int HolyShieldExp;
        /// <summary>
        /// A double, while HolyShieldHPMax is an int and RoleDataMini.ShieldHP is also an int.
        /// </summary>
        [ProtoMember(63)]
        public double HolyShieldHP;
        [ProtoMember(64)]
        public int HolyShieldHPMax;
        [ProtoMember(65)]
        public int HolyShieldID;
        [ProtoMember(66)]
        public int HuangDiRoleID;
        [ProtoMember(67)]
        public long HunJingMoney;
        [ProtoMember(68)]
        public int IsFlashPlayer;
        [ProtoMember(69)]
        public int IsVIP;
        [ProtoMember(70)]
        public int JieriChengHao;
        [ProtoMember(71)]
        public string KaiFuStartDay;
        [ProtoMember(72)]
        public int KaifuDaysNum;
        [ProtoMember(73)]
        public int KingOfBattleCaijiIconState;
        [ProtoMember(74)]
        public Dictionary<int, int> LearnBangHuiSkill;
        [ProtoMember(75)]
        public int Level;
        [ProtoMember(76)]
        public int LingLi;
        [ProtoMember(77)]
        public long LingWenOfOrnament;
        [ProtoMember(78)]
        public string LuckMoney;
        [ProtoMember(79)]
        public int LuoLanCampFlag;
        [ProtoMember(80)]
        public int MagicV;
        [ProtoMember(81)]
        public string MainQuickBarKeys;
        [ProtoMember(82)]
        public int MainTaskNum;
        [ProtoMember(83)]
        public int MapCode;
        [ProtoMember(84)]
        public int MapInstID;
        [ProtoMember(85)]
        public long MarketProfitMoney;
        [ProtoMember(86)]
        public int MaxMagicV;
        [ProtoMember(87)]
        public int MeiLanFuWenId;
        [ProtoMember(88)]
        public int MeiLanLuckyValue;
        [ProtoMember(89)]
        public int MjsOccupat;
        [ProtoMember(90)]
        public int MjsSkill;
        [ProtoMember(91)]
        public MohunProperty MoHunFireProperty;
        [ProtoMember(92)]
        public long Money1;
        [ProtoMember(93)]
        public List<DailyTaskData> MyDailyTaskDataList;
        [ProtoMember(94)]
        public long MyGHACDTick;
        [ProtoMember(95)]
        public GodHoodArousalData MyGHAData;
        [ProtoMember(96)]
        public PortableBagData MyPortableBagData;
        [ProtoMember(97)]
        public ShieldData MyShieldData;
        [ProtoMember(98)]
        public WingData MyWingData;
        [ProtoMember(99)]
        public List<NPCTaskState> NPCTaskStateList;
        /// <summary>
        /// NewLifeV and NewMaxLifeV are both long, as in RoleDataMini, so they copy between the two
        /// classes without narrowing.
        /// </summary>
        [ProtoMember(100)]
        public long NewLifeV;
        [ProtoMember(101)]
        public long NewMaxLifeV;
        [ProtoMember(102)]
        public int Occupation;
        [ProtoMember(103)]
        public long OpenGridTime;
        [ProtoMember(104)]
        public long OpenPortableGridTime;
        [ProtoMember(105)]
        public List<GoodsData> OrnamentGoodsList;
        [ProtoMember(106)]
        public List<Ornament_HoleMiniInfo> OrnamentHoleInfoList;
        [ProtoMember(107)]
        public long OrnamentScore;
        [ProtoMember(108)]
        public string OtherName;
        [ProtoMember(109)]
        public int PKMode;
        [ProtoMember(110)]
        public int PKPoint;
        [ProtoMember(111)]
        public int PKValue;
        [ProtoMember(112)]
        public int PetDbID;
        [ProtoMember(113)]
        public Dictionary<int, int> PictureJudgeReferInfo;
        [ProtoMember(114)]
        public int PosX;
        [ProtoMember(115)]
        public int PosY;
        [ProtoMember(116)]
        public string RegTime;
        /// <summary>
        /// Initialised, so an empty dictionary comes back as this empty instance; RoleDataMini's
        /// counterpart, RoleOtherCommonUseIntPamams, has no initialiser.
        /// </summary>
        [ProtoMember(117)]
        public Dictionary<int, int> RoleCommonUseIntPamams = new Dictionary<int, int>();
        [ProtoMember(118)]
        public int RoleDirection;
        [ProtoMember(119)]
        public Dictionary<int, RoleEquipData> RoleEquipPartDataDic;
        /// <summary>
        /// RoleID here and RoleId at tag 166 are separate fields with separate tags. Setting one
        /// leaves the other unchanged, so readers must know which one the sender filled.
        /// </summary>
        [ProtoMember(120)]
        public int RoleID;
        [ProtoMember(121)]
        public string RoleName;
        [ProtoMember(122)]
        public int RoleSex;
        [ProtoMember(123)]
        public List<Server.Data.SkillData> SkillDataList;
        [ProtoMember(124)]
        public List<SoulBeastData> SoulData;
        [ProtoMember(125)]
        public int SpriteMoney;
        [ProtoMember(126)]
        public string StallName;
        [ProtoMember(127)]
        public long StartPurpleNameTicks;
        [ProtoMember(128)]
        public int SurfaceMoney;
        [ProtoMember(129)]
        public List<TaskData> TaskDataList;
        [ProtoMember(130)]
        public long TeamID;
        [ProtoMember(131)]
        public int TeamLeaderRoleID;
        [ProtoMember(132)]
        public int TempCamp;
        [ProtoMember(133)]
        public int ThearchyElite;
        [ProtoMember(134)]
        public int ThearchyKey;
        [ProtoMember(135)]
        public List<TitleData> TitleDatas;
        [ProtoMember(136)]
        public int TitleID1;
        [ProtoMember(137)]
        public int TitleID2;
        [ProtoMember(138)]
        public string UiLevel;
        [ProtoMember(139)]
        public int UserMoney;
        [ProtoMember(140)]
        public List<GoodsData> UsingElementHeartList;
        /// <summary>
        /// Initialised, unlike GoodsDataList and OrnamentGoodsList, so it needs no null check.
        /// </summary>
        [ProtoMember(141)]
        public List<GoodsData> UsingGemGoodsList = new List<GoodsData>();
        [ProtoMember(142)]
        public int VIPLevel;
        [ProtoMember(143)]
        public int ViewType;
        [ProtoMember(144)]
        public int WeaponCode;
        [ProtoMember(145)]
        public int WingZhuLingValue;
        [ProtoMember(146)]
        public long YinLiang;
        [ProtoMember(147)]
        public List<ZhanHunData> ZhanHunDataList;
        [ProtoMember(148)]
        public int ZhanHunMoney;
        /// <summary>
        /// A byte, so it holds only 0 to 255; casting a larger int in an unchecked context wraps,
        /// e.g. 256 becomes 0.
        /// </summary>
        [ProtoMember(149)]
        public byte ZhanHunSchemeID;
        [ProtoMember(150)]
        public int ZhanHunSchemeLvl;
        [ProtoMember(151)]
        public Dictionary<int, ZhanHunSchemeData> ZhanHunSchemes;
        [ProtoMember(152)]
        public int ZhanMengLevel;
        [ProtoMember(153)]
        public int ZhongDuSeconds;
        /// <summary>
        /// ZhongDuStart is a long while ZhongDuSeconds is an int, and RoleDataMini stores both as
        /// int. DongJieStart, FSHuDunStart and TeamID are also long here but int there.
        /// </summary>
        [ProtoMember(154)]
        public long ZhongDuStart;
        [ProtoMember(155)]
        public long ZhuanOccpationLastTime;
        [ProtoMember(156)]
        public int ZhuanZhiID;
        [ProtoMember(157)]
        public int ZhuanZhiLv;
        [ProtoMember(158)]
        public int ZoneID;
        [ProtoMember(159)]
        public SSTOC_GuruTalent_GetInfoRet guruTalentData;
        [ProtoMember(160)]
        public string headIconURL;
        [ProtoMember(161)]
        public bool isEnemy;
        [ProtoMember(162)]
        public MountsDataV2 mountsDataV2;
        [ProtoMember(163)]
        public string openid;
        /// <summary>
        /// Initialised like the other defaulted collections, whereas RoleData4Selector and
        /// RoleDataMini declare surfaceList without one, so theirs can be null.
        /// </summary>
        [ProtoMember(164)]
        public List<SurfaceData> surfaceList = new List<SurfaceData>();
        /// <summary>
        /// Separate from headIconURL at tag 160. In the same way, RoleLevel and RoleVIP below are
        /// separate from Level, VIPLevel and IsVIP, with no link kept between them in this class.
        /// </summary>
        [ProtoMember(165)]
        public string HeadURL;
        [ProtoMember(166)]
        public int RoleId;
        [ProtoMember(167)]
        public int RoleLevel;
        [ProtoMember(168)]
        public int RoleVIP;
        [ProtoMember(169)]
        public int TickID;
        [ProtoMember(170)]
        public string UserID;
        [ProtoMember(171)]
        public int BigAwardID;
        [ProtoMember(172)]
        public int SongLiID;
        [ProtoMember(173)]
        public int MeiLiValue;
        /// <summary>
        /// This is the highest tag in use, so the next new member should take tag 175.
        /// </summary>
        [ProtoMember(174)]
        public EquipPropsData PropsData;
        /// <summary>
        /// The level argument of Global.GetCurrentRoleProp: 1 the base attributes, 2 the combat properties.
        /// </summary>
        public static class RoleDataKey
        {
            /// <summary>
            /// These are plain int constants rather than an enum, so any other int also compiles
            /// where they are expected.
            /// </summary>
            public const int RoleAttr = 1;
            public const int ExtProp = 2;
        }
        /// <summary>
        /// Only ProtoMember fields are copied, and every nested object and collection in the result
        /// is new, so editing the clone never changes this instance. An object referenced from two
        /// fields becomes two separate copies.
        /// </summary>
        public RoleData Clone()
        {
            return Serializer.DeepClone(this);
        }
        public BagGridData GetCangKuByID(int id)
        {
            // Returns the first entry whose m_type equals id, or null when the list is null or has
            // no such entry; e.g. types [3, 5, 5] with id 5 give the entry at index 1.
            return BagGridDataList == null ? null : BagGridDataList.Find(item => item.m_type == id);
        }
    }
}
