/*
 * Protobuf record wrapping a RoleData with double X, Y and Direction values and a NotifySever
 * flag.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class OtherRoleItem
    {
        [ProtoMember(1)]
        public double Direction;
        [ProtoMember(2)]
        public bool NotifySever;
        [ProtoMember(3)]
        public RoleData RoleData;
        [ProtoMember(4)]
        public double X;
        [ProtoMember(5)]
        public double Y;
    }
}
