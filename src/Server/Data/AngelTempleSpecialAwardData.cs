/*
 * Protobuf entry naming one role, an integer type code and its gold and bind-diamond award amounts
 * as longs.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class AngelTempleSpecialAwardData
    {
        [ProtoMember(1)]
        public int m_RoleId;
        [ProtoMember(2)]
        public string m_RoleName;
        [ProtoMember(3)]
        public int m_Type;
        [ProtoMember(4)]
        public long m_AwardGolds;
        [ProtoMember(5)]
        public long m_AwardBindDiamond;
    }
}
