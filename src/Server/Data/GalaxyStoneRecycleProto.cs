/*
 * Protobuf request carrying only a dbids list of long values.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GalaxyStoneRecycleProto
    {
        [ProtoMember(1)]
        public List<long> dbids;
    }
}
