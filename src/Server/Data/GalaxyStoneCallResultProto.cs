/*
 * Protobuf reply holding a call type, a dbids list of long values and an error code.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GalaxyStoneCallResultProto
    {
        [ProtoMember(1)]
        public int callType;
        [ProtoMember(2)]
        public List<long> dbids;
        [ProtoMember(3)]
        public int errorCode;
    }
}
