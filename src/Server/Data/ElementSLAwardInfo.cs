using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElementSLAwardInfo
    {
        [ProtoMember(1)]
        public int Stage;
    }
}
