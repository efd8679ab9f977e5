/*
 * Protobuf reply with a ret code and msg, isFree, expire and ccType as ints, and four list fields,
 * dxList, ipList, ltList and ydList. Each list field is sent as one string rather than as repeated
 * values, and nothing here splits those strings.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FreeFlowInfo
    {
        [ProtoMember(1)]
        public int ccType;
        [ProtoMember(2)]
        public string dxList;
        [ProtoMember(3)]
        public int expire;
        [ProtoMember(4)]
        public string ipList;
        [ProtoMember(5)]
        public int isFree;
        [ProtoMember(6)]
        public string ltList;
        [ProtoMember(7)]
        public string msg;
        [ProtoMember(8)]
        public int ret;
        [ProtoMember(9)]
        public string ydList;
    }
}
