/*
 * Names a role and the hole index whose ornament is to level up.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SOrnamentSys_LevelUp
    {
        [ProtoMember(1)]
        public int nHoleIndex;
        [ProtoMember(2)]
        public int nRoleID;
    }
}
