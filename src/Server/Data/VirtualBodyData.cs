/*
 * Protobuf record of a body cast by a role: the caster's ID, its own and its target position, an
 * int parameter, and its maximum and remaining life in milliseconds.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class VirtualBodyData
    {
        [ProtoMember(1)]
        public int CastRoleID;
        [ProtoMember(2)]
        public int MaxLiveMills;
        [ProtoMember(3)]
        public int Param1;
        [ProtoMember(4)]
        public int PosX;
        [ProtoMember(5)]
        public int PosY;
        [ProtoMember(6)]
        public int RestMills;
        [ProtoMember(7)]
        public int TargetPosX;
        [ProtoMember(8)]
        public int TargetPosY;
    }
}
