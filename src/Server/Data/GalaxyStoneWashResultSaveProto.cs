/*
 * Protobuf reply pairing a long dbid with an integer error code.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GalaxyStoneWashResultSaveProto
    {
        [ProtoMember(1)]
        public long dbid;
        [ProtoMember(2)]
        public int errorCode;
    }
}
