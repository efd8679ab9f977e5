/*
 * Protobuf message with a long KaoHuoEndTicks, an experience rate and a role count.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BangHuiKaoHuoData
    {
        [ProtoMember(1)]
        public long KaoHuoEndTicks;
        [ProtoMember(2)]
        public int KaoHuoExpRate;
        [ProtoMember(3)]
        public int KaoHuoRoleCnt;
    }
}
