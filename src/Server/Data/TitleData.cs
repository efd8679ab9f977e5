/*
 * Protobuf title entry: an ID and an int IsUse flag.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class TitleData
    {
        [ProtoMember(1)]
        public int ID;
        [ProtoMember(2)]
        public int IsUse;
    }
}
