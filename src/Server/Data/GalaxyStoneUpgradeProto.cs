/*
 * Protobuf request with one long dbid and two cost lists: cost_dbids as longs and cost_gcounts as
 * ints.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GalaxyStoneUpgradeProto
    {
        [ProtoMember(1)]
        public List<long> cost_dbids;
        [ProtoMember(2)]
        public List<int> cost_gcounts;
        [ProtoMember(3)]
        public long dbid;
    }
}
