/*
 * Protobuf record of daily task counters in which RecTime is carried as a string rather than as a
 * numeric tick value.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class DailyTaskData
    {
        [ProtoMember(1)]
        public int ExtDayID;
        [ProtoMember(2)]
        public int ExtNum;
        [ProtoMember(3)]
        public int HuanID;
        [ProtoMember(4)]
        public int Quality;
        [ProtoMember(5)]
        public int RecNum;
        /// <summary>
        /// RecTime is a string, so it is null when unset, and no text format is parsed or enforced
        /// here.
        /// </summary>
        [ProtoMember(6)]
        public string RecTime;
        [ProtoMember(7)]
        public int TaskClass;
    }
}
