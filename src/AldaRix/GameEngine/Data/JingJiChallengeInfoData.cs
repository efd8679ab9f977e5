/*
 * One challenge entry serialized with protobuf, read by tags 1 to 4; the nested Type enum lists
 * kinds 0 to 4.
 */
using ProtoBuf;

namespace AldaRix.GameEngine.Data
{
    [ProtoContract]
    public class JingJiChallengeInfoData
    {
        [ProtoMember(1)]
        public int oldvalue;
        [ProtoMember(2)]
        public int value;
        [ProtoMember(3)]
        public int zhanbaoType;
        [ProtoMember(4)]
        public string challengeName;
        public enum Type
        {
            Win = 0,
            Fail = 1,
            BeChallenge = 2,
            BeChallengeSucceed = 3,
            SelfReport = 4,
        }
    }
}
