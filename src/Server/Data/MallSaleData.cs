/*
 * Protobuf-net carrier of four strings, LisRecommendMallID and three XmlString members, all passed
 * through unparsed.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MallSaleData
    {
        [ProtoMember(1)]
        public string LisRecommendMallID;
        [ProtoMember(2)]
        public string MallTabXmlString;
        [ProtoMember(3)]
        public string MallXmlString;
        [ProtoMember(4)]
        public string QiangGouXmlString;
    }
}
