/*
 * Carries a magic code used by an attacking role at a target position, with the map code and a
 * roleID.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SpriteMagicCodeData
    {
        [ProtoMember(1)]
        public int attackRoleID;
        [ProtoMember(2)]
        public int magicCode;
        [ProtoMember(3)]
        public int mapCode;
        [ProtoMember(4)]
        public int roleID;
        [ProtoMember(5)]
        public int targetPosX;
        [ProtoMember(6)]
        public int targetPosY;
    }
}
