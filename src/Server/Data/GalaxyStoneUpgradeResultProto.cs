/*
 * Protobuf reply that keeps the upgrade request's cost_dbids, cost_gcounts and dbid under the same
 * tags 1 to 3, then adds errorCode, forgeExp and forgeLevel.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GalaxyStoneUpgradeResultProto
    {
        [ProtoMember(1)]
        public List<long> cost_dbids;
        [ProtoMember(2)]
        public List<int> cost_gcounts;
        [ProtoMember(3)]
        public long dbid;
        [ProtoMember(4)]
        public int errorCode;
        [ProtoMember(5)]
        public long forgeExp;
        [ProtoMember(6)]
        public int forgeLevel;
    }
}
