/*
 * One pick entry: an int IsBest flag, the int amount and a RoleData.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RedPacketPickBaseData
    {
        [ProtoMember(1)]
        public int IsBest;
        [ProtoMember(2)]
        public int PickMoneyCount;
        [ProtoMember(3)]
        public RoleData RoleData;
    }
}
