/*
 * Answers an advance with an error code, the beast ID, its exp, and the duanshu and jieshu values.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SoulBeastAdvanceRepProto
    {
        [ProtoMember(1)]
        public int duanshu;
        [ProtoMember(2)]
        public int errorCode;
        [ProtoMember(3)]
        public int exp;
        [ProtoMember(4)]
        public int jieshu;
        [ProtoMember(5)]
        public int soulBeastID;
    }
}
