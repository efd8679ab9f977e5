/*
 * Protobuf record holding integer sender and receiver role ids and two string user ids.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class QWGiveReward
    {
        [ProtoMember(1)]
        public int nRecvRoleID;
        [ProtoMember(2)]
        public string nRecvUserID;
        [ProtoMember(3)]
        public int nSendRoleID;
        [ProtoMember(4)]
        public string userID;
    }
}
