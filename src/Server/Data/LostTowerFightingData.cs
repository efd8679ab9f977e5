/*
 * Protobuf-net fight status for a FuBenId, with key-holder and treasure counts, WaveTime, and
 * LeftFightEndTime and RefreshTreasureTime as longs; zero values are not written.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LostTowerFightingData
    {
        [ProtoMember(1)]
        public int FightStatus;
        [ProtoMember(2)]
        public int FuBenId;
        [ProtoMember(3)]
        public int GetKeyPlayerCount;
        [ProtoMember(4)]
        public long LeftFightEndTime;
        [ProtoMember(5)]
        public int LeftTreasureCount;
        [ProtoMember(6)]
        public long RefreshTreasureTime;
        [ProtoMember(7)]
        public int WaveTime;
    }
}
