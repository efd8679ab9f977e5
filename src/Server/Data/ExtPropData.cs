/*
 * Protobuf pair of an int PropID and its double PropValue.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ExtPropData
    {
        [ProtoMember(1)]
        public int PropID;
        [ProtoMember(2)]
        public double PropValue;
    }
}
