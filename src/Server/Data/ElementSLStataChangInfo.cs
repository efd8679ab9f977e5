/*
 * Protobuf state change that holds CurState plus LeftMillSec as an int.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElementSLStataChangInfo
    {
        [ProtoMember(1)]
        public int CurState;
        [ProtoMember(2)]
        public int LeftMillSec;
    }
}
