/*
 * Protobuf message whose only field is an integer error code under tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GalaxyBuyGiftProto
    {
        [ProtoMember(1)]
        public int errorCode;
    }
}
