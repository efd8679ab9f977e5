/*
 * Protobuf record with one integer field, ExtGridNum, on tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class PortableBagData
    {
        [ProtoMember(1)]
        public int ExtGridNum;
    }
}
