/*
 * Protobuf record that ties a statue ID and an extension ID to a role's mini data. StatueType is a
 * nested message, not a number.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class StatueRoleData
    {
        [ProtoMember(1)]
        public RoleDataMini MyRoleDataMini;
        [ProtoMember(2)]
        public int StatueID;
        [ProtoMember(3)]
        public StatueRoleTypes StatueType;
        [ProtoMember(4)]
        public int ToExtensionID;
    }
}
