/*
 * Asks to upgrade the soul beast with this ID, passing a long dbid.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SoulBeastUpgradeReqProto
    {
        [ProtoMember(1)]
        public int SoulBeastID;
        [ProtoMember(2)]
        public long dbid;
    }
}
