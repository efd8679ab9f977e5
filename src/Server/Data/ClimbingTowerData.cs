/*
 * Protobuf message that carries three integer counters, passLayerCount, sweepTimes and type, under
 * tags 1 to 3.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ClimbingTowerData
    {
        [ProtoMember(1)]
        public int passLayerCount;
        [ProtoMember(2)]
        public int sweepTimes;
        [ProtoMember(3)]
        public int type;
    }
}
