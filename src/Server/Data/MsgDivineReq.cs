/*
 * Protobuf request with DiceNum, DivineType and IsFree, all plain ints on tags 1 to 3.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgDivineReq
    {
        [ProtoMember(1)]
        public int DiceNum;
        [ProtoMember(2)]
        public int DivineType;
        [ProtoMember(3)]
        public int IsFree;
    }
}
