/*
 * Protobuf reply whose GoodsDBIDs map has long keys and int values.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElementHeartCultivateRes
    {
        [ProtoMember(1)]
        public Dictionary<long, int> GoodsDBIDs;
    }
}
