/*
 * Protobuf player summary with ID, level, name, occupation and power, in tags 1 to 5.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class HuZhuPlayerInfo
    {
        [ProtoMember(1)]
        public int Id;
        [ProtoMember(2)]
        public int Level;
        [ProtoMember(3)]
        public string Name;
        [ProtoMember(4)]
        public int Occupation;
        [ProtoMember(5)]
        public int Power;
    }
}
