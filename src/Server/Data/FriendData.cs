/*
 * Protobuf row describing another role in a friend list: ID, name, level, occupation, combat
 * force, online, VIP and award state, and profile strings. It has two independent fields whose
 * names differ only in case: the string openid under tag 13 and the int OpenId under tag 15.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FriendData
    {
        /// <summary>
        /// DbID is the only 64-bit field in this message.
        /// </summary>
        [ProtoMember(1)]
        public long DbID;
        [ProtoMember(2)]
        public int FriendCombatForce;
        [ProtoMember(3)]
        public int FriendDegree;
        [ProtoMember(4)]
        public int FriendType;
        [ProtoMember(5)]
        public int Occupation;
        [ProtoMember(6)]
        public int OnlineState;
        [ProtoMember(7)]
        public int OtherLevel;
        [ProtoMember(8)]
        public int OtherRoleID;
        [ProtoMember(9)]
        public string OtherRoleName;
        [ProtoMember(10)]
        public int VipLv;
        [ProtoMember(11)]
        public int ZhuanZhiLv;
        [ProtoMember(12)]
        public string headIconURL;
        [ProtoMember(13)]
        public string openid;
        [ProtoMember(14)]
        public int AwardState;
        [ProtoMember(15)]
        public int OpenId;
        [ProtoMember(16)]
        public int State;
    }
}
