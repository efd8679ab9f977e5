/*
 * Protobuf-net message for one role in a league arena matching result; peers match its fields by
 * tag number, not by name.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LeagueArenaMatchingRes
    {
        [ProtoMember(1)]
        public string Name;
        [ProtoMember(2)]
        public int Occ;
        [ProtoMember(3)]
        public int Ready;
        [ProtoMember(4)]
        public int RoleID;
        [ProtoMember(5)]
        public int Sex;
    }
}
