/*
 * Protobuf message that gives a BagIndex, a long DBID and an integer State.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ElementHeartTakeUntake
    {
        [ProtoMember(1)]
        public int BagIndex;
        [ProtoMember(2)]
        public long DBID;
        [ProtoMember(3)]
        public int State;
    }
}
