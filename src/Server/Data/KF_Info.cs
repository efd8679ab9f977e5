using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    /// <summary>
    /// The role's cross-server bounty tasks of the day: how many are done, how often the list was
    /// refreshed, and the tasks themselves.
    /// </summary>
    [ProtoContract]
    public class KF_Info
    {
        [ProtoMember(1)]
        public int FinishTimes;

        [ProtoMember(2)]
        public int RefreshTimes;

        [ProtoMember(3)]
        public List<KF_TaskData> TaskDataList;
    }
}
