/*
 * Protobuf request that names a target EquipDbId and the EatEquipDbId list of long IDs.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class EquipRongLianRequest
    {
        [ProtoMember(1)]
        public List<long> EatEquipDbId;
        [ProtoMember(2)]
        public long EquipDbId;
    }
}
