using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class QWSendList
    {
        [ProtoMember(1)]
        public int nRequestRoleID;
        [ProtoMember(2)]
        public string nRequestUserID;
    }
}
