/*
 * Protobuf request naming an item by m_id on tag 2 and a quantity m_count on tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgGodTreasureExchangeItemReq
    {
        [ProtoMember(1)]
        public int m_count;
        [ProtoMember(2)]
        public int m_id;
    }
}
