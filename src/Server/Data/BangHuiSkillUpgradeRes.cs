/*
 * Protobuf reply carrying a RetLev level and the SkillID it concerns.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiSkillUpgradeRes
    {
        [ProtoMember(1)]
        public int RetLev;
        [ProtoMember(2)]
        public int SkillID;
    }
}
