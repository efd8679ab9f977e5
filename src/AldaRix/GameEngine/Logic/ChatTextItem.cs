/*
 * A chat message serialized with protobuf. Each field is written under its ProtoMember tag, so the
 * tags must stay fixed while the names may change.
 */
using ProtoBuf;

namespace AldaRix.GameEngine.Logic
{
    [ProtoContract]
    public class ChatTextItem
    {
        [ProtoMember(1)]
        public AldaRix.GameEngine.ENUM_ChatChannel ChatIndex;
        [ProtoMember(2)]
        public AldaRix.GameEngine.Logic.ChatType ChatType;
        [ProtoMember(3)]
        public int FromRoleID;
        [ProtoMember(4)]
        public string FromRoleName;
        [ProtoMember(5)]
        public int IsRead;
        [ProtoMember(6)]
        public int ListenZoneID;
        [ProtoMember(7)]
        public int SpeakIdentity;
        [ProtoMember(8)]
        public int SpeakZoneID;
        [ProtoMember(9)]
        public int Status;
        [ProtoMember(10)]
        public string TextMsg;
        [ProtoMember(11)]
        public long Ticks;
        [ProtoMember(12)]
        public string ToRoleName;
        [ProtoMember(13)]
        public int occupation;
        [ProtoMember(14)]
        public int roleSex;
    }
}
