/*
 * Protobuf reply that holds one int-to-int ShopCount map under tag 1.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ColorfulGiftShopLimitRes
    {
        [ProtoMember(1)]
        public Dictionary<int, int> ShopCount;
    }
}
