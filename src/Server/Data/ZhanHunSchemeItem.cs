/*
 * Protobuf placement of one ZhanHun ID at X and Y.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ZhanHunSchemeItem
    {
        [ProtoMember(1)]
        public int X;
        [ProtoMember(2)]
        public int Y;
        [ProtoMember(3)]
        public int ZhanHunID;
    }
}
