/*
 * Protobuf record of one chest position: a bool Open, a long dbid and an int isopen.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SurfaceChestPositionProto
    {
        [ProtoMember(1)]
        public bool Open;
        [ProtoMember(2)]
        public long dbid;
        [ProtoMember(3)]
        public int isopen;
    }
}
