/*
 * Protobuf record with a GoodsData award list and three numeric values.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgRankItem
    {
        [ProtoMember(1)]
        public List<GoodsData> m_awards;
        [ProtoMember(2)]
        public int m_displayMinValue;
        [ProtoMember(3)]
        public int m_displayRankValue;
        /// <summary>
        /// m_minValue is a 64-bit long, while the two display values are plain ints.
        /// </summary>
        [ProtoMember(4)]
        public long m_minValue;
    }
}
