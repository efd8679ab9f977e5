/*
 * Protobuf record with five integers: NpcID, MapCode, PosX, PosY and Dir.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class NPCRole
    {
        [ProtoMember(1)]
        public int Dir;
        [ProtoMember(2)]
        public int MapCode;
        [ProtoMember(3)]
        public int NpcID;
        [ProtoMember(4)]
        public int PosX;
        [ProtoMember(5)]
        public int PosY;
    }
}
