/*
 * Protobuf item record: position and counts, timing strings, and many optional property
 * collections keyed by numeric IDs. Clone makes an independent copy through a protobuf-net
 * serialize and deserialize round trip, so only members carrying a ProtoMember tag are copied and
 * no list or dictionary is shared with the source.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GoodsData
    {
        /// <summary>
        /// Tags 1 to 55 follow the field names in ordinal order; a new field should take an unused
        /// tag rather than shift these, because peers match fields by tag, not by name.
        /// </summary>
        [ProtoMember(1)]
        public int AddPropIndex;
        [ProtoMember(2)]
        public int AppendPropLev;
        [ProtoMember(3)]
        public int BagIndex;
        [ProtoMember(4)]
        public int Binding;
        [ProtoMember(5)]
        public int BornIndex;
        [ProtoMember(6)]
        public int ChangeLifeLevForEquip;
        [ProtoMember(7)]
        public List<int> ElementhrtsProps;
        /// <summary>
        /// Endtime, GainTime and Starttime are strings; this class never parses their format.
        /// </summary>
        [ProtoMember(8)]
        public string Endtime;
        [ProtoMember(9)]
        public Dictionary<long, double> Epigraph_BaseProps;
        [ProtoMember(10)]
        public Dictionary<long, double> Epigraph_JinJieProps;
        [ProtoMember(11)]
        public Dictionary<long, double> Epigraph_RandomProps;
        /// <summary>
        /// Unlike the other Epigraph dictionaries, this one maps to int values, not double.
        /// </summary>
        [ProtoMember(12)]
        public Dictionary<long, int> Epigraph_RandomProps_LevelUp;
        [ProtoMember(13)]
        public int Epigraph_SuitId;
        [ProtoMember(14)]
        public int EquipAwakeLevel;
        [ProtoMember(15)]
        public Dictionary<long, double> ExcellenceDic;
        [ProtoMember(16)]
        public int ExcellenceInfo;
        [ProtoMember(17)]
        public long Forge_Exp;
        [ProtoMember(18)]
        public int Forge_Star;
        [ProtoMember(19)]
        public int Forge_level;
        [ProtoMember(20)]
        public int FuMoGoodsID;
        [ProtoMember(21)]
        public int FuMoType;
        [ProtoMember(22)]
        public int FuMoTypeID;
        [ProtoMember(23)]
        public double FuMoTypeValue;
        [ProtoMember(24)]
        public int GCount;
        [ProtoMember(25)]
        public string GainTime;
        [ProtoMember(26)]
        public int GoodsID;
        [ProtoMember(27)]
        public long Id;
        [ProtoMember(28)]
        public int InsureCount;
        [ProtoMember(29)]
        public string Jewellist;
        [ProtoMember(30)]
        public int Lucky;
        [ProtoMember(31)]
        public int NeedCount;
        [ProtoMember(32)]
        public string Props;
        [ProtoMember(33)]
        public int Quality;
        /// <summary>
        /// Like Refining_Props and propDir, this starts as an empty dictionary, so a new instance
        /// needs no null check before adding; the other collections start null.
        /// </summary>
        [ProtoMember(34)]
        public Dictionary<long, double> Refining_NoSave_Props = new Dictionary<long, double>();
        [ProtoMember(35)]
        public Dictionary<long, double> Refining_Props = new Dictionary<long, double>();
        [ProtoMember(36)]
        public int RongLianLevel;
        [ProtoMember(37)]
        public double RongLianValue;
        [ProtoMember(38)]
        public int SaleMoney1;
        [ProtoMember(39)]
        public int SaleYinPiao;
        [ProtoMember(40)]
        public int SaleYuanBao;
        [ProtoMember(41)]
        public int Site;
        [ProtoMember(42)]
        public List<ExtPropData> Star_WashProps;
        [ProtoMember(43)]
        public List<ExtPropData> Star_Wash_NotSaveProps;
        [ProtoMember(44)]
        public string Starttime;
        [ProtoMember(45)]
        public int Strong;
        [ProtoMember(46)]
        public List<RandomOutProp> SurfaceFuLing;
        [ProtoMember(47)]
        public int UnSealNum;
        [ProtoMember(48)]
        public int Using;
        [ProtoMember(49)]
        public List<long> WashProps;
        /// <summary>
        /// ZhuiJiaDic and propDir use int keys, while the Epigraph, Excellence and refining
        /// dictionaries use long keys.
        /// </summary>
        [ProtoMember(50)]
        public Dictionary<int, double> ZhuiJiaDic;
        [ProtoMember(51)]
        public int flagType;
        [ProtoMember(52)]
        public int nForeLuckyValue;
        [ProtoMember(53)]
        public int nIdentified;
        [ProtoMember(54)]
        public int nIsPick;
        [ProtoMember(55)]
        public Dictionary<int, double> propDir = new Dictionary<int, double>();
        /// <summary>
        /// A field without a ProtoMember attribute would come back at its default value in the
        /// copy.
        /// </summary>
        public GoodsData Clone()
        {
            return Serializer.DeepClone(this);
        }
    }
}
