/*
 * Reply message with an int error code and a dictionary of int counts keyed by int.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class QueryLianZhiData
    {
        [ProtoMember(1)]
        public int ErrorCode;
        [ProtoMember(2)]
        public Dictionary<int, int> HadDoCnt;
    }
}
