/*
 * Same flag dictionary as the HF total charge reply, but it holds nTotalConsume and has no
 * resCode.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ResNYActivityTotalChargeData
    {
        [ProtoMember(1)]
        public Dictionary<int, int> nAwardTakeFlags;
        [ProtoMember(2)]
        public int nTotalConsume;
    }
}
