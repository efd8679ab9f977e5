/*
 * Protobuf request with a CurPrice, a long item ID and an integer IsBidding flag.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiPaiMaiBiddingReq
    {
        [ProtoMember(1)]
        public int CurPrice;
        [ProtoMember(2)]
        public long ID;
        [ProtoMember(3)]
        public int IsBidding;
    }
}
