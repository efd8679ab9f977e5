/*
 * Protobuf record with a role's id, name and level; Level sits on tag 3.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class OneKeyFindFriendData
    {
        [ProtoMember(1)]
        public int RoleID;
        [ProtoMember(2)]
        public string RoleName;
        [ProtoMember(3)]
        public int Level;
    }
}
