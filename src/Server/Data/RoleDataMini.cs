/*
 * Compact role message with its own tags, 1 to 72. It reuses many RoleData names, but several
 * same-named fields are narrower here, so copying from RoleData must convert them.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RoleDataMini
    {
        [ProtoMember(1)]
        public string BHName;
        [ProtoMember(2)]
        public int BHVerify;
        [ProtoMember(3)]
        public int BHZhiWu;
        [ProtoMember(4)]
        public int BattleNameIndex;
        [ProtoMember(5)]
        public long BattleNameStart;
        [ProtoMember(6)]
        public GoodsData BattlePet;
        [ProtoMember(7)]
        public int BattleWhichSide;
        /// <summary>
        /// An int here but a double in RoleData; an explicit (int) cast truncates, e.g. 3.7 becomes
        /// 3.
        /// </summary>
        [ProtoMember(8)]
        public int BodyCode;
        [ProtoMember(9)]
        public List<BuffData> BuffDataList;
        /// <summary>
        /// An int here but a long in RoleData, so values above 2147483647 cannot be held.
        /// </summary>
        [ProtoMember(10)]
        public int BuffEffects;
        [ProtoMember(11)]
        public int BuffStatus;
        [ProtoMember(12)]
        public List<Server.Data.BufferDataMini> BufferMiniInfo;
        [ProtoMember(13)]
        public int Camp;
        [ProtoMember(14)]
        public int CampFlag;
        /// <summary>
        /// Named differently from ChangeLifeCount in RoleData, though both are ints.
        /// </summary>
        [ProtoMember(15)]
        public int ChangeLifeLev;
        [ProtoMember(16)]
        public ChuanGongData ChuanGongData;
        [ProtoMember(17)]
        public int CurrZhanYin;
        [ProtoMember(18)]
        public int DSHideStart;
        [ProtoMember(19)]
        public int DongJieSeconds;
        /// <summary>
        /// DongJieStart, FSHuDunStart, ZhongDuStart and TeamID are int here but long in RoleData;
        /// an unchecked cast of a long above Int32.MaxValue wraps to another value, often negative.
        /// </summary>
        [ProtoMember(20)]
        public int DongJieStart;
        [ProtoMember(21)]
        public int ElementGuard;
        [ProtoMember(22)]
        public List<GoodsData> ExteriorGoodsList;
        [ProtoMember(23)]
        public int FSHuDunSeconds;
        [ProtoMember(24)]
        public int FSHuDunStart;
        [ProtoMember(25)]
        public int Faction;
        [ProtoMember(26)]
        public int FirstBossAttacker;
        [ProtoMember(27)]
        public List<GoodsData> GoodsDataList;
        [ProtoMember(28)]
        public int IsVIP;
        [ProtoMember(29)]
        public int JieriChengHao;
        [ProtoMember(30)]
        public int KingOfBattleCaijiIconState;
        [ProtoMember(31)]
        public int Level;
        [ProtoMember(32)]
        public int MagicV;
        [ProtoMember(33)]
        public int MapCode;
        [ProtoMember(34)]
        public int MaxMagicV;
        /// <summary>
        /// Same type as RoleData.mountsDataV2, but here the name starts with an upper-case M.
        /// </summary>
        [ProtoMember(35)]
        public MountsDataV2 MountsDataV2;
        [ProtoMember(36)]
        public WingData MyWingData;
        [ProtoMember(37)]
        public long NewLifeV;
        [ProtoMember(38)]
        public long NewMaxLifeV;
        [ProtoMember(39)]
        public int Occupation;
        [ProtoMember(40)]
        public string OtherName;
        [ProtoMember(41)]
        public int PKMode;
        [ProtoMember(42)]
        public int PKPoint;
        [ProtoMember(43)]
        public int PKValue;
        [ProtoMember(44)]
        public int PosX;
        [ProtoMember(45)]
        public int PosY;
        [ProtoMember(46)]
        public int RoleDirection;
        [ProtoMember(47)]
        public Dictionary<int, RoleEquipData> RoleEquipPartDataDic;
        [ProtoMember(48)]
        public int RoleID;
        [ProtoMember(49)]
        public string RoleName;
        /// <summary>
        /// Has no initialiser, so it can be null after decoding, unlike
        /// RoleData.RoleCommonUseIntPamams.
        /// </summary>
        [ProtoMember(50)]
        public Dictionary<int, int> RoleOtherCommonUseIntPamams;
        [ProtoMember(51)]
        public int RoleSex;
        [ProtoMember(52)]
        public int ShengeLevel;
        /// <summary>
        /// An int, while RoleData.HolyShieldHP is a double.
        /// </summary>
        [ProtoMember(53)]
        public int ShieldHP;
        [ProtoMember(54)]
        public int ShieldID;
        [ProtoMember(55)]
        public string StallName;
        [ProtoMember(56)]
        public long StartPurpleNameTicks;
        [ProtoMember(57)]
        public int TeamID;
        [ProtoMember(58)]
        public int TeamLeaderRoleID;
        [ProtoMember(59)]
        public int TempCamp;
        [ProtoMember(60)]
        public List<TitleData> TitleDatas;
        [ProtoMember(61)]
        public int TitleID1;
        [ProtoMember(62)]
        public int TitleID2;
        [ProtoMember(63)]
        public int VIPLevel;
        [ProtoMember(64)]
        public int WeaponCode;
        [ProtoMember(65)]
        public int ZhongDuSeconds;
        [ProtoMember(66)]
        public int ZhongDuStart;
        [ProtoMember(67)]
        public int ZhuanZhiLv;
        [ProtoMember(68)]
        public int ZoneID;
        [ProtoMember(69)]
        public string headIconURL;
        [ProtoMember(70)]
        public string openid;
        /// <summary>
        /// Has no initialiser here, so it decodes as null when empty, unlike RoleData.surfaceList.
        /// </summary>
        [ProtoMember(71)]
        public List<SurfaceData> surfaceList;
        [ProtoMember(72)]
        public MohunProperty mohunData;
        /// <summary>
        /// A nested enum with wing = 0 and hunqi = 1; as a type declaration rather than a field, it
        /// adds nothing to the message.
        /// </summary>
        public enum TagIsLuoLanFashion
        {
            wing = 0,
            hunqi = 1,
        }
    }
}
