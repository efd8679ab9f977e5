/*
 * Protobuf message that carries a single long dbid.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SurfaceLevelUp
    {
        [ProtoMember(1)]
        public long dbid;
    }
}
