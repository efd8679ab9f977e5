/*
 * Describes a change to one goods entry of a role: the change kind, the entry's long ID, goods ID,
 * use flag, site, count and bag slot.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SCModGoods
    {
        [ProtoMember(1)]
        public int RoleID;
        [ProtoMember(2)]
        public int ModType;
        [ProtoMember(3)]
        public long ID;
        [ProtoMember(4)]
        public int GoodsID;
        [ProtoMember(5)]
        public int IsUsing;
        [ProtoMember(6)]
        public int Site;
        [ProtoMember(7)]
        public int GCount;
        [ProtoMember(8)]
        public int BagIndex;
    }
}
