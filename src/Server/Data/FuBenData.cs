/*
 * Protobuf per-FuBen counters, DayID, EnterNum, FinishNum, Level, StarCount and TimesID, all ints
 * under tags 1 to 6.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FuBenData
    {
        [ProtoMember(1)]
        public int DayID;
        [ProtoMember(2)]
        public int EnterNum;
        [ProtoMember(3)]
        public int FinishNum;
        [ProtoMember(4)]
        public int Level;
        [ProtoMember(5)]
        public int StarCount;
        [ProtoMember(6)]
        public int TimesID;
    }
}
