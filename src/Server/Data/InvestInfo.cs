using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class InvestInfo
    {
        [ProtoMember(1)]
        public List<InvestInfo> InvestDic;
    }
}
