/*
 * Protobuf message wrapping one RequestBuyGood in field one.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CMD_SPR_REQUESTBUY_ADDGOOD_C2S
    {
        [ProtoMember(1)]
        public RequestBuyGood requestBuyGood;
    }
}
