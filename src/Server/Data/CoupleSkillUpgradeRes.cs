/*
 * Protobuf reply that gives a Ret code, the RetLev level and the SkillID it concerns.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CoupleSkillUpgradeRes
    {
        [ProtoMember(1)]
        public int Ret;
        [ProtoMember(2)]
        public int RetLev;
        [ProtoMember(3)]
        public int SkillID;
    }
}
