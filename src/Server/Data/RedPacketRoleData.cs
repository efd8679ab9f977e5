/*
 * Message carrying only a RoleName string; RedPacketData.Sender uses it.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RedPacketRoleData
    {
        [ProtoMember(1)]
        public string RoleName;
    }
}
