/*
 * Protobuf message with blue and red HP as integers.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KingOfBattleHpData
    {
        [ProtoMember(1)]
        public int HpBlue;
        [ProtoMember(2)]
        public int HpRed;
    }
}
