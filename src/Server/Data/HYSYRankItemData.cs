/*
 * Protobuf rank row with role ID, name, occupation, server ID and ZhuanZhiLevel; MaxMultiKill is
 * held as a string, not a number.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class HYSYRankItemData
    {
        [ProtoMember(1)]
        public string MaxMultiKill;
        [ProtoMember(2)]
        public int Occupation;
        [ProtoMember(3)]
        public int RoleID;
        [ProtoMember(4)]
        public string RoleName;
        [ProtoMember(5)]
        public int ServerID;
        [ProtoMember(6)]
        public int ZhuanZhiLevel;
    }
}
