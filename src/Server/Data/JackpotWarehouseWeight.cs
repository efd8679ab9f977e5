using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class JackpotWarehouseWeight
    {
        [ProtoMember(1)]
        public int ItemWeight;
        [ProtoMember(2)]
        public int WarehouseID;
    }
}
