/*
 * Carries a role ID and the integer nCanUseDiamond for clearing all talent points.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SCTOS_GuruTalent_ClearAllTalentPoints
    {
        [ProtoMember(1)]
        public int nCanUseDiamond;
        [ProtoMember(2)]
        public int nRoleID;
    }
}
