/*
 * Protobuf message that pairs an ExchangeIDList of ints with an int-to-int ShopCount map; neither
 * field is initialized, so both start null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ColorfulGiftShopLimitResData
    {
        [ProtoMember(1)]
        public List<int> ExchangeIDList;
        [ProtoMember(2)]
        public Dictionary<int, int> ShopCount;
    }
}
