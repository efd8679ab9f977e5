/*
 * Protobuf config entry with ID, a Goods string and MinZuanShi as an integer.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewYearTotalChargeActivityItem
    {
        [ProtoMember(1)]
        public int ID;
        [ProtoMember(2)]
        public string Goods;
        [ProtoMember(3)]
        public int MinZuanShi;
    }
}
