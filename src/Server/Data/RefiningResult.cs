/*
 * Message mapping long keys to double values, plus an int refiningType under tag 2.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RefiningResult
    {
        [ProtoMember(1)]
        public Dictionary<long, double> props;
        [ProtoMember(2)]
        public int refiningType;
    }
}
