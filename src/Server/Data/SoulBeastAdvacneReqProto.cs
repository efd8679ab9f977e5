/*
 * Asks to advance the soul beast with this ID.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SoulBeastAdvacneReqProto
    {
        [ProtoMember(1)]
        public int SoulBeastID;
    }
}
