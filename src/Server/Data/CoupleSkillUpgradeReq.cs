/*
 * Protobuf request that carries a single SkillID under tag 1.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class CoupleSkillUpgradeReq
    {
        [ProtoMember(1)]
        public int SkillID;
    }
}
