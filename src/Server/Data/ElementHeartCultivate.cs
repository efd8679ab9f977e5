/*
 * Protobuf request that names a TargetDBID and a list of 64-bit GoodsDBIDs.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElementHeartCultivate
    {
        [ProtoMember(1)]
        public List<long> GoodsDBIDs;
        [ProtoMember(2)]
        public long TargetDBID;
    }
}
