/*
 * Protobuf row for one ranked role: id, name, score, occupation, ZhuanZhiLv and rank position, all
 * integers except the name.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ArenaBattleRankData
    {
        [ProtoMember(1)]
        public int RoleId;
        [ProtoMember(2)]
        public string RoleName;
        [ProtoMember(3)]
        public int Score;
        [ProtoMember(4)]
        public int Occupation;
        [ProtoMember(5)]
        public int ZhuanZhiLv;
        [ProtoMember(6)]
        public int Rank;
    }
}
