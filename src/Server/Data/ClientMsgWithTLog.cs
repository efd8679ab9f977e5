/*
 * Protobuf message with a role id, an integer log type, a skills string and log text.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ClientMsgWithTLog
    {
        [ProtoMember(1)]
        public int nRoleID;
        [ProtoMember(2)]
        public int nTLogType;
        [ProtoMember(3)]
        public string strSchemeSkills;
        [ProtoMember(4)]
        public string strTLog;
    }
}
