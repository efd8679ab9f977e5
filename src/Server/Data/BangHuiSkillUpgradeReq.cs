/*
 * Protobuf request naming a SkillID and an integer Type.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiSkillUpgradeReq
    {
        [ProtoMember(1)]
        public int SkillID;
        [ProtoMember(2)]
        public int Type;
    }
}
