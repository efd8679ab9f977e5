/*
 * Protobuf config entry with an integer ID and GoodsID held as a string.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewYearChargeKingActivityItem
    {
        [ProtoMember(1)]
        public string GoodsID;
        [ProtoMember(2)]
        public int ID;
    }
}
