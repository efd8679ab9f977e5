/*
 * Protobuf wrapper holding a list of ShopInfoData entries in field one.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class AllShopInfoData
    {
        [ProtoMember(1)]
        public List<ShopInfoData> ShopInfoList;
    }
}
