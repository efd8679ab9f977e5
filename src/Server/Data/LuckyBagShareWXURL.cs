/*
 * Protobuf-net reply of a ret code, a msg string and a url string.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class LuckyBagShareWXURL
    {
        [ProtoMember(1)]
        public string msg;
        [ProtoMember(2)]
        public int ret;
        [ProtoMember(3)]
        public string url;
    }
}
