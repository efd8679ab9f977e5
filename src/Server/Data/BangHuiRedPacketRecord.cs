/*
 * Protobuf record nesting a whole RoleData plus integer Time, Type and ZuanShi fields; Time is an
 * int, not a long.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiRedPacketRecord
    {
        [ProtoMember(1)]
        public RoleData Role;
        [ProtoMember(2)]
        public int Time;
        [ProtoMember(3)]
        public int Type;
        [ProtoMember(4)]
        public int ZuanShi;
    }
}
