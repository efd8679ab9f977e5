/*
 * Protobuf record of one surface item: bag index, categoriy, forge star, goods ID and long dbid,
 * role ID and state.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SurfaceData
    {
        [ProtoMember(1)]
        public int bagIndex;
        [ProtoMember(2)]
        public int categoriy;
        [ProtoMember(3)]
        public int forgeStar;
        [ProtoMember(4)]
        public int goodId;
        [ProtoMember(5)]
        public long goods_dbid;
        [ProtoMember(6)]
        public int rid;
        [ProtoMember(7)]
        public int state;
        /// <summary>
        /// True only when goodId is above zero, so 0 or a negative value marks an unusable record.
        /// </summary>
        public bool isAvailable()
        {
            return goodId > 0;
        }
    }
}
