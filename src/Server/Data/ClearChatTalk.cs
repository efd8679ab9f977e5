/*
 * Protobuf message carrying only an integer nRoleId.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ClearChatTalk
    {
        [ProtoMember(1)]
        public int nRoleId;
    }
}
