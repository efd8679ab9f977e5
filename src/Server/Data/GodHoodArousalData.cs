/*
 * Protobuf message of two integers, Level and Stage.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GodHoodArousalData
    {
        [ProtoMember(1)]
        public int Level;
        [ProtoMember(2)]
        public int Stage;
    }
}
