/*
 * Describes one shop: ID, name, picture and style, entry cost, open begin and end times and
 * OpenVal, plus refresh cost, a long refresh time, and refresh time and week points kept as
 * strings.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ShopInfoData
    {
        [ProtoMember(1)]
        public int Cost;
        [ProtoMember(2)]
        public int Id;
        [ProtoMember(3)]
        public string Name;
        [ProtoMember(4)]
        public int OpenBeginTime;
        [ProtoMember(5)]
        public int OpenEndTime;
        [ProtoMember(6)]
        public int OpenVal;
        [ProtoMember(7)]
        public string Picture;
        [ProtoMember(8)]
        public int RefreshCost;
        [ProtoMember(9)]
        public long RefreshTime;
        [ProtoMember(10)]
        public string RefreshTimePointStr;
        [ProtoMember(11)]
        public string RefreshWeekPointStr;
        [ProtoMember(12)]
        public int Style;
    }
}
