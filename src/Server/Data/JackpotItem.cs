/*
 * Protobuf pool with a list of JackpotWarehouseWeight entries and an integer TotalWeight, while
 * each entry's weight is a float.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class JackpotItem
    {
        [ProtoMember(1)]
        public List<Server.Data.JackpotWarehouseWeight> JackpotWarehouseWeightList;
        [ProtoMember(2)]
        public int TotalWeight;
    }
}
