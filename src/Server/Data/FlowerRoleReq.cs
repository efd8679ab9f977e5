/*
 * Protobuf request that pairs roleId, under tag 2, with otherRoleId, under tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FlowerRoleReq
    {
        [ProtoMember(1)]
        public int otherRoleId;
        [ProtoMember(2)]
        public int roleId;
    }
}
