/*
 * Protobuf request carrying only a long ID in field one.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiPaiMaiBuyReq
    {
        [ProtoMember(1)]
        public long ID;
    }
}
