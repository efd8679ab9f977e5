/*
 * Protobuf event record: create time as a string, the role's name and another role's name, the
 * role's ZhiWu, the ShiJianType, and three int sub values.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ZhanMengShiJianData
    {
        [ProtoMember(1)]
        public string CreateTime;
        [ProtoMember(2)]
        public string OtherRoleName;
        [ProtoMember(3)]
        public string RoleName;
        [ProtoMember(4)]
        public int RoleZhiWu;
        [ProtoMember(5)]
        public int ShiJianType;
        [ProtoMember(6)]
        public int SubValue1;
        [ProtoMember(7)]
        public int SubValue2;
        [ProtoMember(8)]
        public int SubValue3;
    }
}
