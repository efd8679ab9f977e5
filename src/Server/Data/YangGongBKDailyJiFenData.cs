/*
 * Protobuf record of a day ID and its JiFen value.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class YangGongBKDailyJiFenData
    {
        [ProtoMember(1)]
        public int DayID;
        [ProtoMember(2)]
        public int JiFen;
    }
}
