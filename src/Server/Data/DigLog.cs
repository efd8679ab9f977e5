/*
 * Protobuf log line that names a roleName together with the goodsId and count it concerns.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class DigLog
    {
        [ProtoMember(1)]
        public int count;
        [ProtoMember(2)]
        public int goodsId;
        [ProtoMember(3)]
        public string roleName;
    }
}
