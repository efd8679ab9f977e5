/*
 * Protobuf request whose only field is an integer call type.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GalaxyStoneCallProto
    {
        [ProtoMember(1)]
        public int type;
    }
}
