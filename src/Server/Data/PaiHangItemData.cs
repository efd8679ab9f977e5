/*
 * Protobuf row with a role's id, name, server, occupation, VIP flags, ZhuanZhiLevel, faction name
 * and two values, Val1 and Val2.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class PaiHangItemData
    {
        [ProtoMember(1)]
        public string FactionName;
        [ProtoMember(2)]
        public int Occupation;
        [ProtoMember(3)]
        public int QQVip;
        [ProtoMember(4)]
        public int RoleID;
        [ProtoMember(5)]
        public string RoleName;
        [ProtoMember(6)]
        public int ServerID;
        [ProtoMember(7)]
        public string ShieldData;
        [ProtoMember(8)]
        public int StartUpCenter;
        [ProtoMember(9)]
        public int TencentVedioVip;
        /// <summary>
        /// Val1 is a 64-bit long while Val2 is an int, so only Val1 holds values beyond the int
        /// range.
        /// </summary>
        [ProtoMember(10)]
        public long Val1;
        [ProtoMember(11)]
        public int Val2;
        [ProtoMember(12)]
        public int ZhuanZhiLevel;
        /// <summary>
        /// headIconURL and openid are strings; protobuf-net omits null strings from the wire.
        /// </summary>
        [ProtoMember(13)]
        public string headIconURL;
        [ProtoMember(14)]
        public string openid;
    }
}
