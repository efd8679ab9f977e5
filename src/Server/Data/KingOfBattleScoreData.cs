/*
 * Protobuf message with blue and red scores as integers.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KingOfBattleScoreData
    {
        [ProtoMember(1)]
        public int ScoreBlue;
        [ProtoMember(2)]
        public int ScoreRed;
    }
}
