/*
 * Protobuf reply that returns an errorCode with the elementId and its jieshu and level integers.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElementSpriteUpgradeRepProto
    {
        [ProtoMember(1)]
        public int elementId;
        [ProtoMember(2)]
        public int errorCode;
        [ProtoMember(3)]
        public int jieshu;
        [ProtoMember(4)]
        public int level;
    }
}
