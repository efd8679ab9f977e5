/*
 * Protobuf bundle of WarehouseGoodsData entries with a stored WarehouseTotalWeight; the total is
 * sent as given, not recomputed from the list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class DivineRewardWarehouseItem
    {
        [ProtoMember(1)]
        public List<Server.Data.WarehouseGoodsData> WarehouseGoodsDataList;
        [ProtoMember(2)]
        public int WarehouseTotalWeight;
    }
}
