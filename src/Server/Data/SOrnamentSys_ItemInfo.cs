/*
 * Describes the item held in a hole: database ID, goods ID, bind flag, grade, level and a
 * random-attribute string.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class SOrnamentSys_ItemInfo
    {
        [ProtoMember(1)]
        public int nBind;
        [ProtoMember(2)]
        public long nDBID;
        [ProtoMember(3)]
        public int nGoodsID;
        [ProtoMember(4)]
        public int nGrade;
        [ProtoMember(5)]
        public int nLevel;
        [ProtoMember(6)]
        public string strRandomAttInfo;
    }
}
