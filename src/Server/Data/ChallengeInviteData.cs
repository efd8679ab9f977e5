/*
 * Protobuf invite payload describing one role: occupation, ZhuanZhiLevel, combat value, an isKF
 * flag, id, level, name and sex.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ChallengeInviteData
    {
        [ProtoMember(1)]
        public int Occupation;
        [ProtoMember(2)]
        public int ZhuanZhiLevel;
        [ProtoMember(3)]
        public int combat;
        /// <summary>
        /// False is omitted on the wire.
        /// </summary>
        [ProtoMember(4)]
        public bool isKF;
        [ProtoMember(5)]
        public int roleId;
        [ProtoMember(6)]
        public int roleLevel;
        [ProtoMember(7)]
        public string roleName;
        [ProtoMember(8)]
        public int roleSex;
    }
}
