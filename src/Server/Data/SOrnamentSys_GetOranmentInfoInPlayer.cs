/*
 * Asks for one role's hole information, identified only by role ID.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SOrnamentSys_GetOranmentInfoInPlayer
    {
        [ProtoMember(1)]
        public int nRoleID;
    }
}
