/*
 * Protobuf entry that lists FazhenTelegateProtoData pairs, each a gateId with a DestMapCode, for
 * one SrcMapCode.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FazhenMapProtoData
    {
        [ProtoMember(1)]
        public int SrcMapCode;
        [ProtoMember(2)]
        public List<FazhenTelegateProtoData> listTelegate;
    }
}
