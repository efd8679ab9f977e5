/*
 * Protobuf reply with a GodTreasureShopItem list and an int-to-int map m_goodsTimesDic, sent as
 * repeated key/value pairs.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgGodTreasureShopRsp
    {
        [ProtoMember(1)]
        public List<GodTreasureShopItem> m_goodsList;
        [ProtoMember(2)]
        public Dictionary<int, int> m_goodsTimesDic;
    }
}
