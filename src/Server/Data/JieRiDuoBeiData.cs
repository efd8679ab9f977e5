/*
 * Protobuf message with an XmlStrt string, an integer Version and a ShengYuNumDic int-to-int
 * dictionary.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class JieRiDuoBeiData
    {
        [ProtoMember(1)]
        public string XmlStrt;
        [ProtoMember(2)]
        public int Version;
        [ProtoMember(3)]
        public Dictionary<int, int> ShengYuNumDic;
    }
}
