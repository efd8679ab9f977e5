/*
 * Sends shop counts as a list of integer key/value pairs rather than a dictionary.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SirGiftShopLimitRes
    {
        [ProtoMember(1)]
        public List<KeyValuePair<int, int>> ShopCount;
    }
}
