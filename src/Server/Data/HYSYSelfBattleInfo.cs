/*
 * Protobuf message of three integers: own multi-kill, score and side.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class HYSYSelfBattleInfo
    {
        [ProtoMember(1)]
        public int MyMultiKill;
        [ProtoMember(2)]
        public int MyScore;
        [ProtoMember(3)]
        public int MySide;
    }
}
