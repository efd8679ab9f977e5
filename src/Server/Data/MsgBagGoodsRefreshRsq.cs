/*
 * Protobuf-net request pairing a long m_dbid and a source type with a string-to-string UpdateDic.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MsgBagGoodsRefreshRsq
    {
        [ProtoMember(1)]
        public Dictionary<string, string> UpdateDic;
        [ProtoMember(2)]
        public long m_dbid;
        [ProtoMember(3)]
        public int m_src_type;
    }
}
