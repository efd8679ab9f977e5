using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class JieRiDuoBeiData
    {
        [ProtoMember(1)]
        public string XmlStrt;
    }
}
