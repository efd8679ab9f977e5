/*
 * Protobuf request carrying two integers, GiftNum and GiftTypes, on tags 1 and 2.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgDivineGiftReq
    {
        [ProtoMember(1)]
        public int GiftNum;
        [ProtoMember(2)]
        public int GiftTypes;
    }
}
