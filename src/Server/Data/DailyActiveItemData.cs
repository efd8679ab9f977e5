/*
 * Protobuf entry keyed by ItemID that carries two generic integers, Param1 and Param2.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class DailyActiveItemData
    {
        [ProtoMember(1)]
        public int ItemID;
        [ProtoMember(2)]
        public int Param1;
        [ProtoMember(3)]
        public int Param2;
    }
}
