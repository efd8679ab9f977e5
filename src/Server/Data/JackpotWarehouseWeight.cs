/*
 * Protobuf entry pairing a warehouse ID with a float item weight.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class JackpotWarehouseWeight
    {
        [ProtoMember(1)]
        public float ItemWeight;
        [ProtoMember(2)]
        public int WarehouseID;
    }
}
