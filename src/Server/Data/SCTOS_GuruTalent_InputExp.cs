/*
 * Carries a role ID and a long experience amount for the talent system.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SCTOS_GuruTalent_InputExp
    {
        [ProtoMember(1)]
        public long nExpValue;
        [ProtoMember(2)]
        public int nRoleID;
    }
}
