/*
 * Protobuf message for a single ranked entry used by ActivityJieSuanData: RoleID, RoleName,
 * BangHuiName and Rank, plus two DParam and two IParam fields, all four of these declared as int.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ActivityJieSuanRoleData
    {
        [ProtoMember(1)]
        public string BangHuiName;
        [ProtoMember(2)]
        public int DParam01;
        [ProtoMember(3)]
        public int DParam02;
        [ProtoMember(4)]
        public int IParam01;
        [ProtoMember(5)]
        public int IParam02;
        [ProtoMember(6)]
        public int Rank;
        [ProtoMember(7)]
        public int RoleID;
        [ProtoMember(8)]
        public string RoleName;
    }
}
