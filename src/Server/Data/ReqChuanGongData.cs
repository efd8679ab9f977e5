/*
 * Request naming a source role and a target role by int id and name, with an int Operation and an
 * int EndTime rather than a long time.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ReqChuanGongData
    {
        [ProtoMember(1)]
        public int FromRoleID;
        [ProtoMember(2)]
        public string FromRoleName;
        [ProtoMember(3)]
        public int Operation;
        [ProtoMember(4)]
        public int ToRoleID;
        [ProtoMember(5)]
        public string ToRoleName;
        [ProtoMember(6)]
        public int EndTime;
    }
}
