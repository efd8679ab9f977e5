/*
 * Protobuf suggestion row that identifies a role by roleID, with its name, level, occupation,
 * VipLv, ZhuanZhiLv and profile strings. Its fields overlap FriendData's but use different tag
 * numbers, so the two messages cannot be read as each other.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FriendRecommendData
    {
        [ProtoMember(1)]
        public int Level;
        [ProtoMember(2)]
        public int Occupation;
        [ProtoMember(3)]
        public string RoleName;
        [ProtoMember(4)]
        public int VipLv;
        [ProtoMember(5)]
        public int ZhuanZhiLv;
        [ProtoMember(6)]
        public string headIconURL;
        [ProtoMember(7)]
        public string openid;
        [ProtoMember(8)]
        public int roleID;
    }
}
