/*
 * Protobuf reward pairing an integer reward type with its count.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KF_TaskReward
    {
        [ProtoMember(1)]
        public int RewardCount;
        [ProtoMember(2)]
        public int RewardType;
    }
}
