/*
 * Protobuf-net reply of a Result code and one MaiWangJoinRoleData.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MaiWangSupportData
    {
        [ProtoMember(1)]
        public int Result;
        [ProtoMember(2)]
        public MaiWangJoinRoleData RoleData;
    }
}
