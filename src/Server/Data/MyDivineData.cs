/*
 * Protobuf record with two long values, DiceNum and HighDiceNum, and two integer values.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MyDivineData
    {
        [ProtoMember(1)]
        public long DiceNum;
        [ProtoMember(2)]
        public long HighDiceNum;
        [ProtoMember(3)]
        public int OneDivineNum;
        [ProtoMember(4)]
        public int RefreshJackpotNum;
    }
}
