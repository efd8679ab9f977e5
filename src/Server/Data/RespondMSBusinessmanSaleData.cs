/*
 * Reply with a commodity list plus end and refresh times held as strings, not parsed here.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RespondMSBusinessmanSaleData
    {
        [ProtoMember(1)]
        public List<MSBusinessmanSaleData> commoditys;
        [ProtoMember(2)]
        public string endTM;
        [ProtoMember(3)]
        public string refreshTM;
    }
}
