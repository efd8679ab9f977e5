/*
 * Protobuf pair of a rank list and one separate row, both built from AngelTempleRankData.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class AngelTempleLastRankInfo
    {
        [ProtoMember(1)]
        public List<AngelTempleRankData> m_RankList;
        [ProtoMember(2)]
        public AngelTempleRankData m_SelfRank;
    }
}
