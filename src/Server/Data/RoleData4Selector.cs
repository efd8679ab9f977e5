/*
 * Reduced role message with its own tags, 1 to 20. It shares field names with RoleData but not tag
 * numbers, so the bytes of one class cannot be decoded as the other.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RoleData4Selector
    {
        [ProtoMember(1)]
        public int AdmiredCount;
        [ProtoMember(2)]
        public int CombatForce;
        [ProtoMember(3)]
        public List<GoodsData> ExteriorGoodsList;
        [ProtoMember(4)]
        public GoodsData FairyData;
        [ProtoMember(5)]
        public int FashionWingsID;
        [ProtoMember(6)]
        public List<GoodsData> GoodsDataList;
        [ProtoMember(7)]
        public int HunQiSuit;
        [ProtoMember(8)]
        public ShieldData MyShieldData;
        [ProtoMember(9)]
        public WingData MyWingData;
        [ProtoMember(10)]
        public int Occupation;
        [ProtoMember(11)]
        public int PKPoint;
        /// <summary>
        /// Named RoleEquipDataDic here but RoleEquipPartDataDic in RoleData and RoleDataMini, with
        /// the same value type.
        /// </summary>
        [ProtoMember(12)]
        public Dictionary<int, RoleEquipData> RoleEquipDataDic;
        [ProtoMember(13)]
        public int RoleID;
        [ProtoMember(14)]
        public string RoleName;
        [ProtoMember(15)]
        public int RoleSex;
        /// <summary>
        /// A string, separate from MyShieldData at tag 8, which holds the ShieldData type.
        /// </summary>
        [ProtoMember(16)]
        public string ShieldData;
        [ProtoMember(17)]
        public List<GoodsData> UsingGemGoodsList;
        [ProtoMember(18)]
        public int ZoneID;
        [ProtoMember(19)]
        public MohunProperty mohunData;
        [ProtoMember(20)]
        public List<SurfaceData> surfaceList;
    }
}
