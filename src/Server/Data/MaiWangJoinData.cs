/*
 * Protobuf-net reply of a Result code and a nested RoleData.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MaiWangJoinData
    {
        [ProtoMember(1)]
        public int Result;
        [ProtoMember(2)]
        public RoleData RoleData;
    }
}
