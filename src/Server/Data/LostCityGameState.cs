/*
 * Protobuf-net state of an activity and its map copy: current states, time intervals until the
 * next state, and boss, monster and floor counts.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LostCityGameState
    {
        [ProtoMember(1)]
        public int ActivityCurState;
        [ProtoMember(2)]
        public long ActivityNextStateTimeInterval;
        [ProtoMember(3)]
        public int MapCopyBossNum;
        [ProtoMember(4)]
        public int MapCopyCurState;
        [ProtoMember(5)]
        public int MapCopyFloorNum;
        [ProtoMember(6)]
        public int MapCopyMonsterNum;
        [ProtoMember(7)]
        public long MapCopyNextStateTimeInterval;
        /// <summary>
        /// Kept apart from MapCopyFloorNum under its own tag 8; the two values travel
        /// independently.
        /// </summary>
        [ProtoMember(8)]
        public int _MapCopyFloorNum;
    }
}
