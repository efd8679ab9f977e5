/*
 * Protobuf reply with a DrawGoodsData list, integer points, progress and return code; an empty
 * m_goodsList may arrive as null after deserialization.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgDrawGoodsList
    {
        [ProtoMember(1)]
        public List<DrawGoodsData> m_goodsList;
        [ProtoMember(2)]
        public int m_points;
        [ProtoMember(3)]
        public int m_progress;
        [ProtoMember(4)]
        public int m_retCode;
    }
}
