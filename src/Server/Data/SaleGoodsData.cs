/*
 * Describes one goods entry for sale: its database ID, the seller's role ID and level, and the
 * full goods record as a nested message.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SaleGoodsData
    {
        [ProtoMember(1)]
        public long GoodsDbID;
        [ProtoMember(2)]
        public int RoleID;
        [ProtoMember(3)]
        public int RoleLevel;
        [ProtoMember(4)]
        public GoodsData SalingGoodsData;
    }
}
