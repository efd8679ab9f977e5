/*
 * Protobuf request whose only field is a long dbid under tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GalaxyStoneWashProto
    {
        [ProtoMember(1)]
        public long dbid;
    }
}
