/*
 * Describes one hole: its index, an integer unlocked flag and the item placed in it, which may be
 * absent.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SOrnamentSys_HoleInfo
    {
        [ProtoMember(1)]
        public SOrnamentSys_ItemInfo ItemInfo;
        [ProtoMember(2)]
        public int nIndex;
        [ProtoMember(3)]
        public int nIsUnLocked;
    }
}
