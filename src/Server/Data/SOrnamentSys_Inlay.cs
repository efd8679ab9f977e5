/*
 * Requests placing the ornament with the given long database ID into a role's hole index.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SOrnamentSys_Inlay
    {
        [ProtoMember(1)]
        public int nHoleIndex;
        [ProtoMember(2)]
        public long nOrnmentDBID;
        [ProtoMember(3)]
        public int nRoleID;
    }
}
