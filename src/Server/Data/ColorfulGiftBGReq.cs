/*
 * Protobuf request that pairs an ID with a Number, tagged 1 and 2.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ColorfulGiftBGReq
    {
        [ProtoMember(1)]
        public int ID;
        [ProtoMember(2)]
        public int Number;
    }
}
