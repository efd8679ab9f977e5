/*
 * Reports the outcome of one hit from an actor on a target: bool flags for what happened, such as
 * dodge, lucky, fatal or element effects, and int amounts for life change, element life change,
 * absorption and thorn values. Fields left false or zero are not written, so a result with few
 * flags stays small.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SpriteAttackResultData
    {
        [ProtoMember(1)]
        public bool Absorb;
        [ProtoMember(2)]
        public int AbsorbLifeV;
        /// <summary>
        /// ActorID, RootRoleID and TargetID are three separate IDs; nothing here keeps any two of
        /// them equal.
        /// </summary>
        [ProtoMember(3)]
        public int ActorID;
        [ProtoMember(4)]
        public bool Cure;
        [ProtoMember(5)]
        public bool Damage;
        [ProtoMember(6)]
        public bool DestoryDefense;
        [ProtoMember(7)]
        public bool DingShen;
        [ProtoMember(8)]
        public bool Dodge;
        [ProtoMember(9)]
        public bool DoubleAttack;
        /// <summary>
        /// A zero amount encodes the same as an unset one, so a receiver cannot tell them apart.
        /// </summary>
        [ProtoMember(10)]
        public int EffectLifeV;
        [ProtoMember(11)]
        public bool ElementDamage;
        [ProtoMember(12)]
        public bool ElementDamageDestoryDefense;
        [ProtoMember(13)]
        public bool ElementDamageLucky;
        [ProtoMember(14)]
        public bool ElementDamageMianyi;
        [ProtoMember(15)]
        public bool ElementDamageZhonghe;
        [ProtoMember(16)]
        public int ElementEffectLifeV;
        [ProtoMember(17)]
        public bool Fatal;
        [ProtoMember(18)]
        public bool Goods;
        [ProtoMember(19)]
        public int HolyShieldAbsorption;
        [ProtoMember(20)]
        public bool JianSu;
        [ProtoMember(21)]
        public bool Lucky;
        [ProtoMember(22)]
        public bool MianShang;
        [ProtoMember(23)]
        public bool MianYi;
        /// <summary>
        /// Pet and PetAttackSpecial are independent flags; nothing here ties one to the other.
        /// </summary>
        [ProtoMember(24)]
        public bool Pet;
        [ProtoMember(25)]
        public bool PetAttackSpecial;
        [ProtoMember(26)]
        public bool Recover;
        [ProtoMember(27)]
        public int RootRoleID;
        [ProtoMember(28)]
        public bool StealLife;
        [ProtoMember(29)]
        public int TargetID;
        [ProtoMember(30)]
        public int ThronHolyShieldAbsorption;
        [ProtoMember(31)]
        public bool ThronLife;
        /// <summary>
        /// Carries the amount that goes with the ThronLife flag; the two are set separately.
        /// </summary>
        [ProtoMember(32)]
        public int ThronLifeV;
        [ProtoMember(33)]
        public bool Vertigo;
    }
}
