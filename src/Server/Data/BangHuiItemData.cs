/*
 * Protobuf summary row for one BangHui in a list: id, name, BZ role fields, bulletin, QiLevel,
 * combat force, member count, zone ids, and the headIconURL and openid strings.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiItemData
    {
        [ProtoMember(1)]
        public int BHID;
        [ProtoMember(2)]
        public string BHName;
        [ProtoMember(3)]
        public int BZLevel;
        [ProtoMember(4)]
        public int BZOccupation;
        [ProtoMember(5)]
        public int BZRoleID;
        [ProtoMember(6)]
        public string BZRoleName;
        [ProtoMember(7)]
        public string Bulletin;
        [ProtoMember(8)]
        public int QiLevel;
        /// <summary>
        /// An int here, unlike the string TotalCombatForce in BangHuiDetailData.
        /// </summary>
        [ProtoMember(9)]
        public int TotalCombatForce;
        [ProtoMember(10)]
        public int TotalNum;
        [ProtoMember(11)]
        public int ZoneID;
        [ProtoMember(12)]
        public int ZoneSeqID;
        [ProtoMember(13)]
        public string headIconURL;
        [ProtoMember(14)]
        public string openid;
    }
}
