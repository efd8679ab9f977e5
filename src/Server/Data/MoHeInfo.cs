/*
 * Protobuf-net entry of goodsid, goodsnum and openid, all three int.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MoHeInfo
    {
        [ProtoMember(1)]
        public int goodsid;
        [ProtoMember(2)]
        public int goodsnum;
        [ProtoMember(3)]
        public int openid;
    }
}
