/*
 * Purchase request message. Every field is an int except the long nStartTime and the string
 * strRoleName, and the tags follow the names' alphabetical order, so a new field must take tag 9
 * rather than be slotted in by name.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class RequestBuyGood
    {
        [ProtoMember(1)]
        public int nCurNumBuy;
        [ProtoMember(2)]
        public int nDBID;
        [ProtoMember(3)]
        public int nGoodID;
        [ProtoMember(4)]
        public int nNumBuy;
        [ProtoMember(5)]
        public int nPricePerUnit;
        [ProtoMember(6)]
        public long nStartTime;
        [ProtoMember(7)]
        public int nTime;
        [ProtoMember(8)]
        public string strRoleName;
    }
}
