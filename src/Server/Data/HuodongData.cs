/*
 * Protobuf message with a goods-ID string and two integer step counters.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class HuodongData
    {
        [ProtoMember(1)]
        public string EveryDayOnLineAwardGoodsID;
        [ProtoMember(2)]
        public int EveryDayOnLineAwardStep;
        [ProtoMember(3)]
        public int SeriesLoginGetAwardStep;
    }
}
