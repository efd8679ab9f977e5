/*
 * One task entry with owner and buddy role ids, two int progress values and several int flags.
 * AddTime is the only long field, and flags such as IsAccess are stored as int rather than bool.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RewardTaskData
    {
        [ProtoMember(1)]
        public long AddTime;
        [ProtoMember(2)]
        public int BuddyGetReward;
        [ProtoMember(3)]
        public int BuddyId;
        [ProtoMember(4)]
        public string BuddyName;
        [ProtoMember(5)]
        public int DoingTaskVal1;
        [ProtoMember(6)]
        public int DoingTaskVal2;
        [ProtoMember(7)]
        public int IsAccess;
        [ProtoMember(8)]
        public int OwenerGetReward;
        [ProtoMember(9)]
        public int RoleId;
        [ProtoMember(10)]
        public int TaskId;
        [ProtoMember(11)]
        public int TaskStatus;
    }
}
