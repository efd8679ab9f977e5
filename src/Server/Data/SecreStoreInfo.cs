using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SecreStoreInfo
    {
        [ProtoMember(1)]
        public int currStage;
        [ProtoMember(2)]
        public int isOpen;
        [ProtoMember(3)]
        public int milTime;
        [ProtoMember(4)]
        public int state;
    }
}
