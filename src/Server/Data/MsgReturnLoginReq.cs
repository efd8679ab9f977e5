/*
 * Protobuf request carrying an m_openId string plus integer role and zone ids.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgReturnLoginReq
    {
        [ProtoMember(1)]
        public string m_openId;
        [ProtoMember(2)]
        public int m_roleId;
        [ProtoMember(3)]
        public int m_zoneId;
    }
}
