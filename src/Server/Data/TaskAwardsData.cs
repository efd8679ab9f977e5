/*
 * Protobuf task reward: a long experience value, an int money value, and a goods list held in one
 * string.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class TaskAwardsData
    {
        [ProtoMember(1)]
        public long Experienceaward;
        [ProtoMember(2)]
        public int Moneyaward;
        [ProtoMember(3)]
        public string TaskawardList;
    }
}
