/*
 * Protobuf message that carries one dbid, an int here where SurfaceLevelUp uses a long.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SurfaceStarUp
    {
        [ProtoMember(1)]
        public int dbid;
    }
}
