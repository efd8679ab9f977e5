/*
 * Protobuf-net reply with an error code, a goods id, a source type and a string-to-string
 * UpdateDic that arrives as null when empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgBagGoodsRefreshRsp
    {
        [ProtoMember(1)]
        public Dictionary<string, string> UpdateDic;
        [ProtoMember(2)]
        public int m_errorCode;
        [ProtoMember(3)]
        public int m_goodsDbId;
        [ProtoMember(4)]
        public int m_src_type;
    }
}
