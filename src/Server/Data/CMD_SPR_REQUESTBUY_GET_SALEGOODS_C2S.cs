/*
 * Protobuf request with a long nDBID and an integer nRoleID.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CMD_SPR_REQUESTBUY_GET_SALEGOODS_C2S
    {
        [ProtoMember(1)]
        public long nDBID;
        [ProtoMember(2)]
        public int nRoleID;
    }
}
