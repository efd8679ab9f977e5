/*
 * Answers an upgrade with an error code, beast ID, exp and duanshu, but no jieshu.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SoulBeastUpgradeRepProto
    {
        [ProtoMember(1)]
        public int duanshu;
        [ProtoMember(2)]
        public int errorCode;
        [ProtoMember(3)]
        public int exp;
        [ProtoMember(4)]
        public int soulBeastID;
    }
}
