/*
 * Protobuf-net state of MoHunLevel, QiFuCost, TotalQiFuCost and VipSaleFireCount, all ints.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MoHunFireLogicData
    {
        [ProtoMember(1)]
        public int MoHunLevel;
        [ProtoMember(2)]
        public int QiFuCost;
        [ProtoMember(3)]
        public int TotalQiFuCost;
        [ProtoMember(4)]
        public int VipSaleFireCount;
    }
}
