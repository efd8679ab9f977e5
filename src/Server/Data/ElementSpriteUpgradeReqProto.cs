/*
 * Protobuf request that names an ElementId together with a Type integer.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElementSpriteUpgradeReqProto
    {
        [ProtoMember(1)]
        public int ElementId;
        [ProtoMember(2)]
        public int Type;
    }
}
