using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GalaxyRefreshYunShiResultProto
    {
        [ProtoMember(1)]
        public int errorCode;
        [ProtoMember(2)]
        public int extProps;
        [ProtoMember(3)]
        public long refreshTime;
        [ProtoMember(4)]
        public int yunShiProps;
        [ProtoMember(5)]
        public int yunshiID;
    }
}
