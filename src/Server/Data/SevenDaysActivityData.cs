/*
 * Describes one seven-day activity goal: item ID, goods string, money type, two integer values and
 * mState.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SevenDaysActivityData
    {
        [ProtoMember(1)]
        public string Goods;
        [ProtoMember(2)]
        public int ItemId;
        [ProtoMember(3)]
        public int MoneyType;
        [ProtoMember(4)]
        public int Value_1;
        [ProtoMember(5)]
        public int Value_2;
        [ProtoMember(6)]
        public int mState;
    }
}
