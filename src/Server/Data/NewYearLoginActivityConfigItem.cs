/*
 * Protobuf config entry pairing an integer Day with a Goods string.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NewYearLoginActivityConfigItem
    {
        [ProtoMember(1)]
        public int Day;
        [ProtoMember(2)]
        public string Goods;
    }
}
