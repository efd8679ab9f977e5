/*
 * Reply whose payload is a raw byte array that is not decoded here, labelled with an int type.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ResHFActivityData
    {
        [ProtoMember(1)]
        public byte[] objArray;
        [ProtoMember(2)]
        public int type;
    }
}
