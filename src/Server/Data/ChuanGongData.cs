/*
 * Protobuf record linking FromRoleID to ToRoleID with a long EndTime.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ChuanGongData
    {
        [ProtoMember(1)]
        public int FromRoleID;
        [ProtoMember(2)]
        public int ToRoleID;
        [ProtoMember(3)]
        public long EndTime;
    }
}
