/*
 * Protobuf pair of a gateId and the DestMapCode it names.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FazhenTelegateProtoData
    {
        [ProtoMember(1)]
        public int DestMapCode;
        [ProtoMember(2)]
        public int gateId;
    }
}
