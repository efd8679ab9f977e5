/*
 * Protobuf message of AreaId, PtId and ServerIds strings, a long lTime, and strMD5 and strUID
 * strings; all ids are strings.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ClientServerListData
    {
        [ProtoMember(1)]
        public string AreaId;
        [ProtoMember(2)]
        public string PtId;
        [ProtoMember(3)]
        public string ServerIds;
        [ProtoMember(4)]
        public long lTime;
        [ProtoMember(5)]
        public string strMD5;
        [ProtoMember(6)]
        public string strUID;
    }
}
