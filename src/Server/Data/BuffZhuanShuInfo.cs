/*
 * Protobuf entry of three strings; iszhuanshu is text, not a bool.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BuffZhuanShuInfo
    {
        [ProtoMember(1)]
        public string id;
        [ProtoMember(2)]
        public string iszhuanshu;
        [ProtoMember(3)]
        public string name;
    }
}
