/*
 * Protobuf message with a main database id, a roleid and two secondary database ids, all with
 * fixed tags.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class AdvanceReqPtoto
    {
        [ProtoMember(1)]
        public long main_dbid;
        [ProtoMember(2)]
        public int roleid;
        [ProtoMember(3)]
        public long second_dbid1;
        [ProtoMember(4)]
        public long second_dbid2;
    }
}
