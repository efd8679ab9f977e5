/*
 * Protobuf record of one suit property: its int ID and type, a double value and an index.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SuitPropData
    {
        [ProtoMember(1)]
        public int propID;
        [ProtoMember(2)]
        public int propType;
        [ProtoMember(3)]
        public double propValue;
        [ProtoMember(4)]
        public int index;
    }
}
