/*
 * Protobuf record of attack, defense, dodge and life additions in tags 1 to 4, and the same four
 * with a Pre prefix in tags 5 to 8.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class YiBoYunTianData
    {
        [ProtoMember(1)]
        public int AttackAdd;
        [ProtoMember(2)]
        public int DefenseAdd;
        [ProtoMember(3)]
        public int DodgeAdd;
        [ProtoMember(4)]
        public int LifeAdd;
        [ProtoMember(5)]
        public int PreAttackAdd;
        [ProtoMember(6)]
        public int PreDefenseAdd;
        [ProtoMember(7)]
        public int PreDodgeAdd;
        [ProtoMember(8)]
        public int PreLifeAdd;
    }
}
