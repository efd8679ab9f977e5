using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class QueryLianZhiData
    {
        [ProtoMember(1)]
        public int ErrorCode;
    }
}
