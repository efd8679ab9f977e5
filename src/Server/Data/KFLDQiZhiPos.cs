/*
 * Protobuf entry with Id, Type, WinBangHuiID, and X and Y coordinates.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class KFLDQiZhiPos
    {
        [ProtoMember(1)]
        public int Id;
        [ProtoMember(2)]
        public int Type;
        [ProtoMember(3)]
        public int WinBangHuiID;
        [ProtoMember(4)]
        public int X;
        [ProtoMember(5)]
        public int Y;
    }
}
