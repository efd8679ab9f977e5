/*
 * Protobuf profile for toRoleId with its name, occupation, head URL, openId, and the meili and
 * qinmi integers.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FlowerRoleMinitInfo
    {
        [ProtoMember(1)]
        public string headUrl;
        [ProtoMember(2)]
        public int meili;
        [ProtoMember(3)]
        public int occupation;
        [ProtoMember(4)]
        public string openId;
        [ProtoMember(5)]
        public int qinmi;
        [ProtoMember(6)]
        public string roleName;
        [ProtoMember(7)]
        public int toRoleId;
    }
}
