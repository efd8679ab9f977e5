/*
 * Protobuf reply pairing a KFLDFightInfo with an integer Res code.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KFLDFightInfoRes
    {
        [ProtoMember(1)]
        public KFLDFightInfo FightInfo;
        [ProtoMember(2)]
        public int Res;
    }
}
