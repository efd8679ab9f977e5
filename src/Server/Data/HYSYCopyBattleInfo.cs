/*
 * Protobuf snapshot of two sides: player count and total score for blue and for red, plus
 * CurrentStage and LeftSec.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class HYSYCopyBattleInfo
    {
        [ProtoMember(1)]
        public int BluePlayerNum;
        [ProtoMember(2)]
        public int BlueTotalScore;
        [ProtoMember(3)]
        public int CurrentStage;
        [ProtoMember(4)]
        public int LeftSec;
        [ProtoMember(5)]
        public int RedPlayerNum;
        [ProtoMember(6)]
        public int RedTotalScore;
    }
}
