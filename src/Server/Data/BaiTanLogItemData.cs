/*
 * Protobuf log row for one goods record: a BuyTime string, goods id, count and forge level, the
 * other and owner role names, integer money fields and status codes.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class BaiTanLogItemData
    {
        [ProtoMember(1)]
        public string BuyTime;
        /// <summary>
        /// protobuf-net writes the dictionary as repeated key/value entries; an empty one is
        /// written as no entries, so a receiver may see null instead of an empty map.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<long, double> ExcellenceDic;
        [ProtoMember(3)]
        public int Excellenceinfo;
        [ProtoMember(4)]
        public int ForgeLevel;
        [ProtoMember(5)]
        public int GoodsID;
        [ProtoMember(6)]
        public int GoodsNum;
        [ProtoMember(7)]
        public int IsFetched;
        [ProtoMember(8)]
        public string OtherRName;
        [ProtoMember(9)]
        public int OtherRoleID;
        [ProtoMember(10)]
        public string OwerRName;
        [ProtoMember(11)]
        public int Tax;
        [ProtoMember(12)]
        public int TotalPrice;
        [ProtoMember(13)]
        public int YinLiang;
        [ProtoMember(14)]
        public int record_type;
        [ProtoMember(15)]
        public int rid;
    }
}
