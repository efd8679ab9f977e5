/*
 * Protobuf snapshot with battle time and stage integers, a list of AngelTempleRankData rows and
 * one separate m_SelfRank row.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class AngelTempleBattleRankData
    {
        [ProtoMember(1)]
        public int m_BattleMillTime;
        [ProtoMember(2)]
        public int m_BattleStage;
        [ProtoMember(3)]
        public List<AngelTempleRankData> m_RankList;
        [ProtoMember(4)]
        public AngelTempleRankData m_SelfRank;
    }
}
