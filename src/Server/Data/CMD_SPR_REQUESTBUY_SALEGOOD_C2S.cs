/*
 * Protobuf request with an nCount and an int nDBID.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CMD_SPR_REQUESTBUY_SALEGOOD_C2S
    {
        [ProtoMember(1)]
        public int nCount;
        [ProtoMember(2)]
        public int nDBID;
    }
}
