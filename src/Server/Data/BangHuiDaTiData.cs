/*
 * Protobuf message with the current question index, a question id, the total count and a long
 * EndTicks.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiDaTiData
    {
        [ProtoMember(1)]
        public int CurQuestion;
        [ProtoMember(2)]
        public long EndTicks;
        [ProtoMember(3)]
        public int QuestionID;
        [ProtoMember(4)]
        public int TotalQuestion;
    }
}
