using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SCtos_CreateRolePreCheck
    {
        [ProtoMember(1)]
        public int strOpenID;
        [ProtoMember(2)]
        public int zoneId;
    }
}
