/*
 * Reply with a total, a result code and a list of id and state entries; the list decodes as null
 * when none were sent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ResHFActivityTotalConsumeData
    {
        [ProtoMember(1)]
        public List<ResHFActivityTotalConsumInfo> consumeList;
        [ProtoMember(2)]
        public int nTotalConsume;
        [ProtoMember(3)]
        public int resCode;
    }
}
