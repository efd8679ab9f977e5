/*
 * Protobuf message with three integers: Point, AwardTaked and RolePoint, tagged in that order.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BinFenHuiKuiData
    {
        [ProtoMember(1)]
        public int Point;
        [ProtoMember(2)]
        public int AwardTaked;
        [ProtoMember(3)]
        public int RolePoint;
    }
}
