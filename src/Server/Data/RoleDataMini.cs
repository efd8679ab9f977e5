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
        public string BattleNameIndex;
        [ProtoMember(5)]
        public string BattleNameStart;
        [ProtoMember(6)]
        public int BattleWhichSide;
        [ProtoMember(7)]
        public int BodyCode;
        [ProtoMember(8)]
        public int BuffDataList;
        [ProtoMember(9)]
        public int BuffEffects;
        [ProtoMember(10)]
        public int BuffStatus;
        [ProtoMember(11)]
        public List<int> BufferMiniInfo;
        [ProtoMember(12)]
        public int Camp;
        [ProtoMember(13)]
        public int CampFlag;
        [ProtoMember(14)]
        public int ChangeLifeLev;
        [ProtoMember(15)]
        public int ChuanGongData;
        [ProtoMember(16)]
        public int CurrZhanYin;
        [ProtoMember(17)]
        public int DSHideStart;
        [ProtoMember(18)]
        public int DongJieSeconds;
        [ProtoMember(19)]
        public int DongJieStart;
        [ProtoMember(20)]
        public int ElementGuard;
        [ProtoMember(21)]
        public int ExteriorGoodsList;
        [ProtoMember(22)]
        public int FSHuDunSeconds;
        [ProtoMember(23)]
        public int FSHuDunStart;
        [ProtoMember(24)]
        public int Faction;
        [ProtoMember(25)]
        public int FirstBossAttacker;
        [ProtoMember(26)]
        public int GoodsDataList;
        [ProtoMember(27)]
        public int IsVIP;
        [ProtoMember(28)]
        public int JieriChengHao;
        [ProtoMember(29)]
        public string KingOfBattleCaijiIconState;
        [ProtoMember(30)]
        public int Level;
        [ProtoMember(31)]
        public int MagicV;
        [ProtoMember(32)]
        public int MapCode;
        [ProtoMember(33)]
        public int MaxMagicV;
        [ProtoMember(34)]
        public string MountsDataV2;
        [ProtoMember(35)]
        public int MyWingData;
        [ProtoMember(36)]
        public int NewLifeV;
        [ProtoMember(37)]
        public int NewMaxLifeV;
        [ProtoMember(38)]
        public int Occupation;
        [ProtoMember(39)]
        public string OtherName;
        [ProtoMember(40)]
        public int PKMode;
        [ProtoMember(41)]
        public int PKPoint;
        [ProtoMember(42)]
        public int PKValue;
        [ProtoMember(43)]
        public int PosX;
        [ProtoMember(44)]
        public int PosY;
        [ProtoMember(45)]
        public int RoleDirection;
        [ProtoMember(46)]
        public int RoleEquipPartDataDic;
        [ProtoMember(47)]
        public int RoleID;
        [ProtoMember(48)]
        public string RoleName;
        [ProtoMember(49)]
        public Dictionary<int, int> RoleOtherCommonUseIntPamams;
        [ProtoMember(50)]
        public int RoleSex;
        [ProtoMember(51)]
        public int ShengeLevel;
        [ProtoMember(52)]
        public int ShieldHP;
        [ProtoMember(53)]
        public int ShieldID;
        [ProtoMember(54)]
        public string StallName;
        [ProtoMember(55)]
        public string StartPurpleNameTicks;
        [ProtoMember(56)]
        public int TeamID;
        [ProtoMember(57)]
        public int TeamLeaderRoleID;
        [ProtoMember(58)]
        public int TempCamp;
        [ProtoMember(59)]
        public string TitleDatas;
        [ProtoMember(60)]
        public int TitleID1;
        [ProtoMember(61)]
        public int TitleID2;
        [ProtoMember(62)]
        public int VIPLevel;
        [ProtoMember(63)]
        public int WeaponCode;
        [ProtoMember(64)]
        public int ZhongDuSeconds;
        [ProtoMember(65)]
        public int ZhongDuStart;
        [ProtoMember(66)]
        public int ZhuanZhiLv;
        [ProtoMember(67)]
        public int ZoneID;
        [ProtoMember(68)]
        public string headIconURL;
        [ProtoMember(69)]
        public int openid;
        [ProtoMember(70)]
        public int surfaceList;
        [ProtoMember(71)]
        public MohunProperty mohunData;
    }
}
