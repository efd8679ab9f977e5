using ProtoBuf;

namespace Server.Data
{
    /// <summary>
    /// The answer to a move of goods between stores (CMD_SPR_BAG_MOVE_GOODS): the goods moved as they now stand, from
    /// which store to which and where.
    /// </summary>
    [ProtoContract]
    public class MsgBagGoodsMoveRsp
    {
        [ProtoMember(1)]
        public int m_dest_index;
        [ProtoMember(2)]
        public int m_dest_type;
        [ProtoMember(3)]
        public int m_errorCode;
        [ProtoMember(4)]
        public GoodsData m_goodsData;
        [ProtoMember(5)]
        public long m_goodsDbId;
        [ProtoMember(6)]
        public int m_src_type;
    }
}
