/*
 * Protobuf buff state: id, level, duration, item id, layers and remaining time.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BuffData
    {
        [ProtoMember(1)]
        public int BuffID;
        [ProtoMember(2)]
        public int BuffLevel;
        [ProtoMember(3)]
        public int DurationTime;
        /// <summary>
        /// The only double field; the other time values are integers.
        /// </summary>
        [ProtoMember(4)]
        public double EndRealTime;
        [ProtoMember(5)]
        public int ItemID;
        [ProtoMember(6)]
        public int LayerCnt;
        [ProtoMember(7)]
        public int RemainTime;
    }
}
