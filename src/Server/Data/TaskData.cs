/*
 * Protobuf record of one task: the time it was added as a long, its database ID and doing-task ID,
 * two progress values, quality, share count, star level, and a nested TaskAwardsData.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class TaskData
    {
        [ProtoMember(1)]
        public long AddDateTime;
        [ProtoMember(2)]
        public int DbID;
        [ProtoMember(3)]
        public int DoingTaskID;
        [ProtoMember(4)]
        public int DoingTaskVal1;
        [ProtoMember(5)]
        public int DoingTaskVal2;
        [ProtoMember(6)]
        public int Quality;
        [ProtoMember(7)]
        public int ShareTimes;
        [ProtoMember(8)]
        public int StarLevel;
        [ProtoMember(9)]
        public TaskAwardsData TaskAwards;
    }
}
