/*
 * Protobuf row for one BangHui member mixing integer stats, role identity and profile strings,
 * with LogOffTime and VIPExp widened to long.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiMemberData
    {
        [ProtoMember(1)]
        public int BHZhiwu;
        [ProtoMember(2)]
        public int BangGong;
        [ProtoMember(3)]
        public int BangHuiMemberCombatForce;
        [ProtoMember(4)]
        public int Level;
        /// <summary>
        /// A long, so tick-sized values fit; protobuf varint encoding keeps small values short on
        /// the wire.
        /// </summary>
        [ProtoMember(5)]
        public long LogOffTime;
        [ProtoMember(6)]
        public int Occupation;
        [ProtoMember(7)]
        public int OnlineState;
        [ProtoMember(8)]
        public int RoleID;
        [ProtoMember(9)]
        public string RoleName;
        [ProtoMember(10)]
        public int Sex;
        /// <summary>
        /// TotalBangGong travels as a string while the per-member BangGong is an int.
        /// </summary>
        [ProtoMember(11)]
        public string TotalBangGong;
        [ProtoMember(12)]
        public long VIPExp;
        [ProtoMember(13)]
        public int YunShi;
        [ProtoMember(14)]
        public int ZhuanZhiLv;
        [ProtoMember(15)]
        public string headIconURL;
        [ProtoMember(16)]
        public string openid;
    }
}
