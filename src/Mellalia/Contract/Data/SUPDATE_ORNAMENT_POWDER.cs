/*
 * Protobuf message pairing a long powder amount with a role number.
 */
using ProtoBuf;

namespace Mellalia.Contract.Data
{
    [ProtoContract]
    public class SUPDATE_ORNAMENT_POWDER
    {
        [ProtoMember(1)]
        public long nOrnamentPowder;
        [ProtoMember(2)]
        public int nRole;
    }
}
