/*
 * Answers the role pre-check with an integer result code and a message string.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SStoc_CreateRolePreCheckRet
    {
        [ProtoMember(1)]
        public int nMsgRet;
        [ProtoMember(2)]
        public string strMsg;
    }
}
