/*
 * Reply with an int nTotalConsum and a list of ResNYActivityTotalConsumInfo entries, which decodes
 * as null when empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ResNYActivityTotalConsumData
    {
        [ProtoMember(1)]
        public List<ResNYActivityTotalConsumInfo> consumList;
        [ProtoMember(2)]
        public int nTotalConsum;
    }
}
