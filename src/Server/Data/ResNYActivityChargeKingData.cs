/*
 * Reply with an int curRank, an award value, a bool flag and a list of rank entries; the list
 * decodes as null when no entries were sent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ResNYActivityChargeKingData
    {
        [ProtoMember(1)]
        public int awardValue;
        [ProtoMember(2)]
        public int curRank;
        [ProtoMember(3)]
        public bool hasChargeValue;
        [ProtoMember(4)]
        public List<ResNYActivityChargeKingRankData> rankList;
    }
}
