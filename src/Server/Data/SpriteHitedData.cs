/*
 * Names an attacker, an enemy with its X/Y position and the magic code of a hit.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SpriteHitedData
    {
        [ProtoMember(1)]
        public int attacker;
        [ProtoMember(2)]
        public int enemy;
        [ProtoMember(3)]
        public int enemyX;
        [ProtoMember(4)]
        public int enemyY;
        [ProtoMember(5)]
        public int magicCode;
    }
}
