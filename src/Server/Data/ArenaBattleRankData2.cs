/*
 * Protobuf row with integer Damage and Occupation, and Rank carried as a string, not a number.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ArenaBattleRankData2
    {
        [ProtoMember(1)]
        public int Damage;
        [ProtoMember(2)]
        public int Occupation;
        [ProtoMember(3)]
        public string Rank;
        [ProtoMember(4)]
        public string RoleName;
    }
}
