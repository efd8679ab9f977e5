/*
 * Reports where a role's move ended: map, facing, X/Y and client ticks as a long, plus an integer
 * NeedBroadcast field.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SCMoveEnd
    {
        [ProtoMember(1)]
        public int MapCode;
        [ProtoMember(2)]
        public int NeedBroadcast;
        [ProtoMember(3)]
        public int RoleID;
        [ProtoMember(4)]
        public int ToDiection;
        [ProtoMember(5)]
        public int ToMapX;
        [ProtoMember(6)]
        public int ToMapY;
        [ProtoMember(7)]
        public long clientTicks;
    }
}
