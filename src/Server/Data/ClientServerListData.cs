using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ClientServerListData
    {
        [ProtoMember(1)]
        public int AreaId;
        [ProtoMember(2)]
        public int PtId;
        [ProtoMember(3)]
        public string ServerIds;
        [ProtoMember(4)]
        public string lTime;
        [ProtoMember(5)]
        public string strMD5;
        [ProtoMember(6)]
        public string strUID;
    }
}
