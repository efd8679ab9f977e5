/*
 * Protobuf wrapper that sends a list of ElementSpriteData as one message.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Mellalia.Contract.Data
{
    [ProtoContract]
    public class ElementSpriteDataListProto
    {
        [ProtoMember(1)]
        public List<ElementSpriteData> list;
    }
}
