/*
 * Protobuf-net pair of lists, BH rows and per-role rows, each sent in order; empty lists arrive as
 * null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LuoLanTokensRank
    {
        [ProtoMember(1)]
        public List<LuoLanRankItemData> rankList;
        [ProtoMember(2)]
        public List<LuoLanSingleRankItemData> singleRankList;
    }
}
