/*
 * Protobuf chat message: index, content, sender name and zone, sender profile fields, state,
 * recipient id, name and zone, chat type, voice length and file id, and VIP level.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ChatMsgData
    {
        [ProtoMember(1)]
        public int ChatIndex;
        [ProtoMember(2)]
        public string Content;
        /// <summary>
        /// The sender is identified by name and zone only; the recipient also carries ToRoleID.
        /// </summary>
        [ProtoMember(3)]
        public string FromRoleName;
        [ProtoMember(4)]
        public int FromRoleZoneID;
        [ProtoMember(5)]
        public int Occupation;
        [ProtoMember(6)]
        public int QQVip;
        [ProtoMember(7)]
        public int RoleSex;
        [ProtoMember(8)]
        public int State;
        [ProtoMember(9)]
        public int ToRoleID;
        [ProtoMember(10)]
        public string ToRoleName;
        [ProtoMember(11)]
        public int ToRoleZoneID;
        [ProtoMember(12)]
        public int chatType;
        [ProtoMember(13)]
        public int nVoiceLength;
        [ProtoMember(14)]
        public string strVoiceFileID;
        [ProtoMember(15)]
        public int vipLevel;
    }
}
