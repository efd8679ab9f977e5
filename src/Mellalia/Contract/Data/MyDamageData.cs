/*
 * Protobuf message of a damage ranking list plus the player's own damage value and rank.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Mellalia.Contract.Data
{
    [ProtoContract]
    public class MyDamageData
    {
        [ProtoMember(1)]
        public List<DamageRankItemData> DamageList;
        [ProtoMember(2)]
        public long DamageValue;
        [ProtoMember(3)]
        public int Rank;
    }
}
