using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class PersonInfo
    {
        [ProtoMember(1)]
        public string nickName;
        [ProtoMember(2)]
        public string openId;
        [ProtoMember(3)]
        public string pictureLarge;
    }
}
