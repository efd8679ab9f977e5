/*
 * Reports damage to a role: attacker and injured IDs, attacker level, burst, the amount as a long,
 * the injured role's life as a double, the hit grid X/Y and the element.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SpriteInjuredData
    {
        [ProtoMember(1)]
        public int attackerRoleID;
        [ProtoMember(2)]
        public int injuredRoleID;
        [ProtoMember(3)]
        public int burst;
        [ProtoMember(4)]
        public long injure;
        [ProtoMember(5)]
        public double injuredRoleLife;
        [ProtoMember(6)]
        public int attackerLevel;
        [ProtoMember(7)]
        public int toHitGridX;
        [ProtoMember(8)]
        public int toHitGridY;
        [ProtoMember(9)]
        public int injureElement;
    }
}
