/*
 * Reply with an int total, a result code and int flags in a dictionary keyed by int; a key missing
 * from the dictionary has no flag at all.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ResHFActivityTotalChargeData
    {
        [ProtoMember(1)]
        public Dictionary<int, int> nAwardTakeFlags;
        [ProtoMember(2)]
        public int nTotalCharge;
        [ProtoMember(3)]
        public int resCode;
    }
}
