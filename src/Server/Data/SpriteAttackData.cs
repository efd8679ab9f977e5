/*
 * Describes one attack: attacker role and position, the forward point, enemy ID and position, the
 * magic code used, and client ticks as a long.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SpriteAttackData
    {
        [ProtoMember(1)]
        public long clientTicks;
        [ProtoMember(2)]
        public int enemy;
        [ProtoMember(3)]
        public int enemyX;
        [ProtoMember(4)]
        public int enemyY;
        [ProtoMember(5)]
        public int forwardX;
        [ProtoMember(6)]
        public int forwardY;
        [ProtoMember(7)]
        public int magicCode;
        [ProtoMember(8)]
        public int roleID;
        [ProtoMember(9)]
        public int roleX;
        [ProtoMember(10)]
        public int roleY;
    }
}
