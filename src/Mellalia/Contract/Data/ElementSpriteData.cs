/*
 * Protobuf record of an element id with its jieshu and total level.
 */
using ProtoBuf;

namespace Mellalia.Contract.Data
{
    [ProtoContract]
    public class ElementSpriteData
    {
        [ProtoMember(1)]
        public int elementId;
        [ProtoMember(2)]
        public int jieshu;
        [ProtoMember(3)]
        public int totalLevel;
    }
}
