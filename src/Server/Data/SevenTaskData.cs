/*
 * Pairs a task number with its award information string.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SevenTaskData
    {
        [ProtoMember(1)]
        public string AwardInfo;
        [ProtoMember(2)]
        public int TaskNum;
    }
}
