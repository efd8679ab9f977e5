/*
 * Protobuf integer coordinate pair, PosX and PosY, nested as Point in the scene and boss messages.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElementPracticePoint
    {
        [ProtoMember(1)]
        public int PosX;
        [ProtoMember(2)]
        public int PosY;
    }
}
