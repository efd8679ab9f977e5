/*
 * Protobuf message with PlayerHp and isShowPiaoZi, which is an int, not a bool.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KingOfBattleThisScoreData
    {
        [ProtoMember(1)]
        public int PlayerHp;
        [ProtoMember(2)]
        public int isShowPiaoZi;
    }
}
