/*
 * Pairs a role ID with one integer value as a two-field protobuf message.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RoleIntData
    {
        [ProtoMember(1)]
        public int IntData;
        [ProtoMember(2)]
        public int RoleID;
    }
}
