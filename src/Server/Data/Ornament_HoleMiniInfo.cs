/*
 * Protobuf record for one hole: goods db id, goods id, hole index and open state, plus a
 * field-copy helper.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class Ornament_HoleMiniInfo
    {
        [ProtoMember(1)]
        public long nGoodsDBID;
        [ProtoMember(2)]
        public int nGoodsID;
        [ProtoMember(3)]
        public int nHoleIndex;
        [ProtoMember(4)]
        public int nOpenState;
        /// <summary>
        /// Overwrites all four fields in place, so anyone holding this instance sees the new
        /// values; other must not be null.
        /// </summary>
        public void CopyFrom(Ornament_HoleMiniInfo other)
        {
            nGoodsDBID = other.nGoodsDBID;
            nGoodsID = other.nGoodsID;
            nHoleIndex = other.nHoleIndex;
            nOpenState = other.nOpenState;
        }
    }
}
