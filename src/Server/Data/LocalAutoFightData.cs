/*
 * Protobuf-net record of one role's auto-fight settings and fight state, flattened into 63 tagged
 * members: pickup and color filters as bools, drug and return thresholds as ints, follow target
 * and range values, fight timing fields, and a FightPoint from AldaRix.Drawing. Tags run from 1 to
 * 63 without gaps, so a new member should take 64 or above; reusing a number would make peers
 * misread the old value. Members left false or zero are not written, and the reader sees the same
 * default.
 */
using AldaRix.Drawing;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LocalAutoFightData
    {
        [ProtoMember(1)]
        public bool AutoAntiAttack;
        [ProtoMember(2)]
        public bool AutoBuyDrug;
        [ProtoMember(3)]
        public bool AutoCollectBlue;
        [ProtoMember(4)]
        public bool AutoCollectGreen;
        [ProtoMember(5)]
        public bool AutoCollectPurple;
        [ProtoMember(6)]
        public bool AutoCollectWhite;
        /// <summary>
        /// Int, not bool like the neighbouring Auto flags, so any value sent is kept in full rather
        /// than reduced to on or off.
        /// </summary>
        [ProtoMember(7)]
        public int AutoGetDrugs;
        [ProtoMember(8)]
        public bool AutoGetEquips;
        /// <summary>
        /// A long, while JinBi and YuanBao are int, so it can hold amounts beyond int.MaxValue
        /// (2,147,483,647).
        /// </summary>
        [ProtoMember(9)]
        public long AutoGetMoney;
        [ProtoMember(10)]
        public bool AutoGetThings;
        [ProtoMember(11)]
        public int AutoGoBack;
        [ProtoMember(12)]
        public int AutoGoBackWhenNoLifeDrugs;
        [ProtoMember(13)]
        public int AutoGoBackWhenNoMagicDrugs;
        [ProtoMember(14)]
        public int AutoOpenFSHunDun;
        [ProtoMember(15)]
        public int AutoOpenLieHuoJianQi;
        [ProtoMember(16)]
        public string AutoPickThingFlags;
        [ProtoMember(17)]
        public bool AutoPickUp;
        [ProtoMember(18)]
        public bool AutoRealive;
        [ProtoMember(19)]
        public int AutoUseExpCard;
        [ProtoMember(20)]
        public int AutoUseLifeReserveDrugs;
        [ProtoMember(21)]
        public int AutoUseMagicReserveDrugs;
        [ProtoMember(22)]
        public bool AutoZhaohuanShenshou;
        [ProtoMember(23)]
        public bool BaoShi;
        [ProtoMember(24)]
        public bool CaiLiao;
        [ProtoMember(25)]
        public int CancelFightingNum;
        /// <summary>
        /// The six Color_ flags are independent bools; any mix of them, including none, is carried
        /// exactly as set.
        /// </summary>
        [ProtoMember(26)]
        public bool Color_Bai;
        [ProtoMember(27)]
        public bool Color_Cheng;
        [ProtoMember(28)]
        public bool Color_Hong;
        [ProtoMember(29)]
        public bool Color_Lan;
        [ProtoMember(30)]
        public bool Color_Lv;
        [ProtoMember(31)]
        public bool Color_Zi;
        [ProtoMember(32)]
        public bool DontAttackBigBoss;
        /// <summary>
        /// Paired with FightRadius on the next tag; both are carried as sent, with no range check
        /// in this type.
        /// </summary>
        [ProtoMember(33)]
        public Point FightPoint;
        [ProtoMember(34)]
        public int FightRadius;
        [ProtoMember(35)]
        public long FightStartTicks;
        [ProtoMember(36)]
        public bool Fighting;
        [ProtoMember(37)]
        public bool FollowAutoFight;
        [ProtoMember(38)]
        public int FollowFightGridRange;
        [ProtoMember(39)]
        public bool FollowFighting;
        [ProtoMember(40)]
        public int FollowGridRange;
        /// <summary>
        /// A FollowRoleID of 0 is the default and is not written, so it cannot be told apart from a
        /// value that was never set.
        /// </summary>
        [ProtoMember(41)]
        public int FollowRoleID;
        [ProtoMember(42)]
        public long GoldUsed;
        [ProtoMember(43)]
        public bool IsGoingBackOnOutOfRange;
        [ProtoMember(44)]
        public int IsOnlineGuaJi;
        [ProtoMember(45)]
        public int JinBi;
        [ProtoMember(46)]
        public int LifeLessThanX;
        [ProtoMember(47)]
        public int LifeLessThanXAutoUse;
        [ProtoMember(48)]
        public bool LifeLessThanXDoByVIP;
        [ProtoMember(49)]
        public int MagicLessThanX;
        [ProtoMember(50)]
        public int MagicLessThanXAutoUse;
        [ProtoMember(51)]
        public bool MagicLessThanXDoByVIP;
        [ProtoMember(52)]
        public long MaxFightSecs;
        [ProtoMember(53)]
        public bool MenPiaoCaiLiao;
        [ProtoMember(54)]
        public int Multi;
        [ProtoMember(55)]
        public bool QiTaDaoJu;
        [ProtoMember(56)]
        public int RenWuDaoJu;
        [ProtoMember(57)]
        public int SkillID;
        [ProtoMember(58)]
        public long TimeMax;
        [ProtoMember(59)]
        public bool TuJianSuiPian;
        [ProtoMember(60)]
        public bool YaoPin;
        [ProtoMember(61)]
        public bool YuMao;
        [ProtoMember(62)]
        public int YuanBao;
        [ProtoMember(63)]
        public int ZhuangBei;
    }
}
