/*
 * Protobuf reply with an error code, a goods id and a role id, all integers.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgSetMainGuardRsp
    {
        [ProtoMember(1)]
        public int m_errorCode;
        [ProtoMember(2)]
        public int m_goodsId;
        [ProtoMember(3)]
        public int m_roleId;
    }
}
