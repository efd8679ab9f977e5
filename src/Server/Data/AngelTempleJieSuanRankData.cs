/*
 * Protobuf result message: a kill-boss flag, a list of rank rows, one row in m_SelfRankInfo, and
 * special award entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class AngelTempleJieSuanRankData
    {
        [ProtoMember(1)]
        public bool m_IsKillBoss;
        [ProtoMember(2)]
        public List<AngelTempleRankData> m_RankList;
        [ProtoMember(3)]
        public AngelTempleRankData m_SelfRankInfo;
        [ProtoMember(4)]
        public List<AngelTempleSpecialAwardData> m_SpecialList;
    }
}
