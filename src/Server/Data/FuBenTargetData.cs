/*
 * Protobuf wrapper that carries the nState integer list under tag 1.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FuBenTargetData
    {
        [ProtoMember(1)]
        public List<int> nState;
    }
}
