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
        public List<int> m_RankList;
    }
}
