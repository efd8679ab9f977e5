/*
 * Protobuf notice that reports a SkillID together with its Lev and a State integer.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CoupleSkillNotify
    {
        [ProtoMember(1)]
        public int Lev;
        [ProtoMember(2)]
        public int SkillID;
        [ProtoMember(3)]
        public int State;
    }
}
