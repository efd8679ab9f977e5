using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RespondFreshShopItemsData
    {
        [ProtoMember(1)]
        public int nShopType;
        [ProtoMember(2)]
        public List<ShopItemData> shopItemDatas;
    }
}
