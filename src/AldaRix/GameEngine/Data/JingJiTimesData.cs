/*
 * Protobuf message with a state value and the remaining and used counts for free and VIP
 * challenges.
 */
using ProtoBuf;

namespace AldaRix.GameEngine.Data
{
    /// <summary>
    /// The ProtoMember numbers are the wire tags; changing them breaks decoding of data encoded
    /// with the old numbers.
    /// </summary>
    [ProtoContract]
    public class JingJiTimesData
    {
        [ProtoMember(1)]
        public int state;

        /// <summary>
        /// 剩余免费次数
        /// </summary> 
        [ProtoMember(2)]
        public int freeChallengeNum;
        /// <summary>
        /// 已经使用的免费次数
        /// </summary> 
        [ProtoMember(3)]
        public int useFreeChallengeNum;
        /// <summary>
        /// 剩余冠军赛次数
        /// </summary> 
        [ProtoMember(4)]
        public int vipChallengeNum;
        /// <summary>
        /// 已经使用的冠军赛次数
        /// </summary> 
        [ProtoMember(5)]
        public int useVipChallengeNum;
    }
}
