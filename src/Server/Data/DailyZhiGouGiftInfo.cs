/*
 * Protobuf description of one purchasable stage: its goods list, current and maximum buy counts,
 * the remaining time as a long, and buy and show flags.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class DailyZhiGouGiftInfo
    {
        [ProtoMember(1)]
        public bool buyState;
        /// <summary>
        /// curBuyCnt and maxBuyCnt are separate ints, and nothing here stops curBuyCnt from going
        /// above maxBuyCnt.
        /// </summary>
        [ProtoMember(2)]
        public int curBuyCnt;
        [ProtoMember(3)]
        public List<DailyZhiGouGoodsInfo> goods;
        [ProtoMember(4)]
        public int maxBuyCnt;
        [ProtoMember(5)]
        public long remainTime;
        [ProtoMember(6)]
        public bool showState;
        [ProtoMember(7)]
        public int stageID;
    }
}
