/*
 * Protobuf request carrying one nDBID, typed as int here.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CMD_SPR_REQUESTBUY_REMOVE_C2S
    {
        [ProtoMember(1)]
        public int nDBID;
    }
}
