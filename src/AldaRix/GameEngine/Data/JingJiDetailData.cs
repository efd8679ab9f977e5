/*
 * JingJi detail message serialized by protobuf tags 1 to 12. The tags, not the names, fix each
 * field's place in the data, so they must not be renumbered or reused.
 */
using System.Collections.Generic;
using ProtoBuf;
using Server.Data;

namespace AldaRix.GameEngine.Data
{
    [ProtoContract]
    public class JingJiDetailData
    {
        [ProtoMember(1)]
        public int AwardRank;
        [ProtoMember(2)]
        public List<PlayerJingJiMiniData> beChallengerData;
        [ProtoMember(3)]
        public int freeChallengeNum;
        [ProtoMember(4)]
        public int lastRewardTime;
        [ProtoMember(5)]
        public int ranking;
        [ProtoMember(6)]
        public int state;
        [ProtoMember(7)]
        public int useChallengeNum;
        [ProtoMember(8)]
        public int useFreeChallengeNum;
        [ProtoMember(9)]
        public int vipChallengeNum;
        [ProtoMember(10)]
        public int lastweekrank;
        [ProtoMember(11)]
        public int maxwincount;
        [ProtoMember(12)]
        public int yesterdayrank;
    }
}
