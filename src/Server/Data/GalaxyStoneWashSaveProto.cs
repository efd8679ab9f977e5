/*
 * Protobuf request carrying only the long dbid under tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GalaxyStoneWashSaveProto
    {
        [ProtoMember(1)]
        public long dbid;
    }
}
