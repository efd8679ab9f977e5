/*
 * Protobuf record of a role's display data: name, openid, avatar URL, occupation, RoleDuanWei,
 * ZhuanZhiLv and ZhanMengName.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class PlayDatas
    {
        [ProtoMember(1)]
        public string headIconURL;
        [ProtoMember(2)]
        public int Occupation;
        [ProtoMember(3)]
        public string openid;
        [ProtoMember(4)]
        public string PlayerName;
        /// <summary>
        /// PlayerZhanLi is carried as a string, not a number.
        /// </summary>
        [ProtoMember(5)]
        public string PlayerZhanLi;
        [ProtoMember(6)]
        public int RoleDuanWei;
        [ProtoMember(7)]
        public int RoleID;
        [ProtoMember(8)]
        public string ZhanMengName;
        [ProtoMember(9)]
        public int ZhuanZhiLv;
    }
}
