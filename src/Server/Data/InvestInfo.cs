/*
 * Protobuf message wrapping a dictionary from int keys to investDate values.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class InvestInfo
    {
        [ProtoMember(1)]
        public Dictionary<int, investDate> InvestDic;
    }
}
