/*
 * Protobuf view of one listed item: BHID, CurAuctionRoleId and CurPrice, a long EndTime, a
 * GoodsStr string, a long ID and a State code.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiPaiMaiItemUIInfo
    {
        [ProtoMember(1)]
        public int BHID;
        [ProtoMember(2)]
        public int CurAuctionRoleId;
        [ProtoMember(3)]
        public int CurPrice;
        [ProtoMember(4)]
        public long EndTime;
        [ProtoMember(5)]
        public string GoodsStr;
        [ProtoMember(6)]
        public long ID;
        [ProtoMember(7)]
        public int State;
    }
}
