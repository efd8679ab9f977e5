/*
 * Protobuf reply pairing the dbids list of long values with an error code.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GalaxyStoneRecycleResultProto
    {
        [ProtoMember(1)]
        public List<long> dbids;
        [ProtoMember(2)]
        public int errorCode;
    }
}
