/*
 * Protobuf pair of an int reward flag and an int reward value.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class investDate
    {
        [ProtoMember(1)]
        public int getRewardFlag;
        [ProtoMember(2)]
        public int rewardValue;
    }
}
