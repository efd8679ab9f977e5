/*
 * Protobuf request carrying one integer nRoleID in field one.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CMD_SPR_REQUESTBUY_MYGOODLIST_C2S
    {
        [ProtoMember(1)]
        public int nRoleID;
    }
}
