/*
 * Protobuf application entry that describes the applicant by role id, name, level, occupation and
 * fight value, with apply_datetime as a long.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class FriendapplyProperty
    {
        [ProtoMember(1)]
        public int applicant_fight;
        [ProtoMember(2)]
        public int applicant_level;
        [ProtoMember(3)]
        public int applicant_occ;
        [ProtoMember(4)]
        public int applicant_roleid;
        [ProtoMember(5)]
        public string applicant_rolename;
        [ProtoMember(6)]
        public long apply_datetime;
    }
}
