using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FlowerLogInfo
    {
        [ProtoMember(1)]
        public int roleId;
        [ProtoMember(2)]
        public string roleName;
        [ProtoMember(3)]
        public int toRoleId;
        [ProtoMember(4)]
        public string toRoleName;
        [ProtoMember(5)]
        public int flowerId;
        [ProtoMember(6)]
        public int flowerNum;
    }
}
