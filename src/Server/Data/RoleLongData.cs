/*
 * Pairs a role ID with the integer field LongData as a protobuf message.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RoleLongData
    {
        [ProtoMember(1)]
        public int LongData;
        [ProtoMember(2)]
        public int RoleID;
    }
}
