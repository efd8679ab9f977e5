/*
 * Protobuf config entry with ID, Goods and MinZuanShi; here MinZuanShi is a string, unlike in
 * NewYearTotalChargeActivityItem.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewYearTotalConsumeActivityConfigItem
    {
        [ProtoMember(1)]
        public string Goods;
        [ProtoMember(2)]
        public int ID;
        [ProtoMember(3)]
        public string MinZuanShi;
    }
}
