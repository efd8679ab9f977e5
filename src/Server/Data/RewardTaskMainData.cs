/*
 * Message with counters, a long refresh time and the RewardTaskData list; the list decodes as
 * null, not empty, when no entries were sent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RewardTaskMainData
    {
        [ProtoMember(1)]
        public int FreeCount;
        [ProtoMember(2)]
        public long LastRrefreshTime;
        [ProtoMember(3)]
        public int ReceiveCount;
        [ProtoMember(4)]
        public List<RewardTaskData> RewardTaskDataList;
    }
}
