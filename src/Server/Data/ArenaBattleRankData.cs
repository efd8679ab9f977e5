using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ArenaBattleRankData
    {
        [ProtoMember(1)]
        public int Occupation;
        [ProtoMember(2)]
        public string Rank;
        [ProtoMember(3)]
        public string RoleName;
        [ProtoMember(4)]
        public string Score;
    }
}
