/*
 * Names a role and the hole index whose ornament is to grade up.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SOrnamentSys_GradeUp
    {
        [ProtoMember(1)]
        public int nHoleIndex;
        [ProtoMember(2)]
        public int nRoleID;
    }
}
