/*
 * Protobuf pair of a role name and its damage value.
 */
using ProtoBuf;

namespace Mellalia.Contract.Data
{
    [ProtoContract]
    public class DamageRankItemData
    {
        [ProtoMember(1)]
        public string RoleName;
        [ProtoMember(2)]
        public long DamageValue;
    }
}
