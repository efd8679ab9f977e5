/*
 * Protobuf-net description of one mailed item: GoodsID and GCount, Binding, Forge_level,
 * AppendPropLev, Lucky, Quality, the identified and insure counts, a Jewellist string and an
 * ExcellenceDic.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class MailGoodsData
    {
        [ProtoMember(1)]
        public int AppendPropLev;
        [ProtoMember(2)]
        public int Binding;
        /// <summary>
        /// Sent as pairs of long keys and double values; an empty dictionary arrives as null.
        /// </summary>
        [ProtoMember(3)]
        public Dictionary<long, double> ExcellenceDic;
        [ProtoMember(4)]
        public int ExcellenceInfo;
        [ProtoMember(5)]
        public int Forge_level;
        [ProtoMember(6)]
        public int GCount;
        [ProtoMember(7)]
        public int GoodsID;
        [ProtoMember(8)]
        public int InsureCount;
        [ProtoMember(9)]
        public int IsIdentified;
        [ProtoMember(10)]
        public string Jewellist;
        [ProtoMember(11)]
        public int Lucky;
        [ProtoMember(12)]
        public int Quality;
    }
}
