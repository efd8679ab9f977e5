/*
 * Protobuf task record with DBID, TaskID, TaskQuality, an integer State and a list of
 * KF_TaskReward entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KF_TaskData
    {
        [ProtoMember(1)]
        public int DBID;
        [ProtoMember(2)]
        public List<KF_TaskReward> RewardList;
        [ProtoMember(3)]
        public int TaskID;
        [ProtoMember(4)]
        public int TaskQuality;
        [ProtoMember(5)]
        public int State;
    }
}
