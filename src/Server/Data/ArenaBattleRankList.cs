/*
 * Protobuf reply pairing one integer MyScore with a list of ArenaBattleRankData rows.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ArenaBattleRankList
    {
        [ProtoMember(1)]
        public int MyScore;
        [ProtoMember(2)]
        public List<ArenaBattleRankData> RankList;
    }
}
