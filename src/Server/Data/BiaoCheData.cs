/*
 * Protobuf message carrying one integer CurrentLifeV in field one.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BiaoCheData
    {
        [ProtoMember(1)]
        public int CurrentLifeV;
    }
}
