/*
 * Protobuf record of a FakeRoleID and FakeRoleType with a nested RoleDataMini and a ToExtensionID
 * integer.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FakeRoleData
    {
        [ProtoMember(1)]
        public int FakeRoleID;
        [ProtoMember(2)]
        public int FakeRoleType;
        [ProtoMember(3)]
        public RoleDataMini MyRoleDataMini;
        [ProtoMember(4)]
        public int ToExtensionID;
    }
}
