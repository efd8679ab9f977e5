using System.Collections.Generic;
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class GoodsData
    {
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
        [ProtoMember(8)]
        public string Endtime;
        [ProtoMember(9)]
        public Dictionary<long, double> Epigraph_BaseProps;
        [ProtoMember(10)]
        public Dictionary<long, double> Epigraph_RandomProps;
        [ProtoMember(11)]
        public Dictionary<long, int> Epigraph_RandomProps_LevelUp;
        [ProtoMember(12)]
        public int Epigraph_SuitId;
        [ProtoMember(13)]
        public int EquipAwakeLevel;
        [ProtoMember(14)]
        public Dictionary<long, double> ExcellenceDic;
        [ProtoMember(15)]
        public int ExcellenceInfo;
        [ProtoMember(16)]
        public long Forge_Exp;
        [ProtoMember(17)]
        public int Forge_Star;
        [ProtoMember(18)]
        public int Forge_level;
        [ProtoMember(19)]
        public int FuMoGoodsID;
        [ProtoMember(20)]
        public int FuMoType;
        [ProtoMember(21)]
        public int FuMoTypeID;
        [ProtoMember(22)]
        public double FuMoTypeValue;
        [ProtoMember(23)]
        public int GCount;
        [ProtoMember(24)]
        public string GainTime;
        [ProtoMember(25)]
        public int GoodsID;
        [ProtoMember(26)]
        public long Id;
        [ProtoMember(27)]
        public int InsureCount;
        [ProtoMember(28)]
        public string Jewellist;
        [ProtoMember(29)]
        public int Lucky;
        [ProtoMember(30)]
        public int NeedCount;
        [ProtoMember(31)]
        public string Props;
        [ProtoMember(32)]
        public int Quality;
        [ProtoMember(33)]
        public Dictionary<long, double> Refining_NoSave_Props;
        [ProtoMember(34)]
        public Dictionary<long, double> Refining_Props;
        [ProtoMember(35)]
        public int RongLianLevel;
        [ProtoMember(36)]
        public double RongLianValue;
        [ProtoMember(37)]
        public int SaleMoney1;
        [ProtoMember(38)]
        public int SaleYinPiao;
        [ProtoMember(39)]
        public int SaleYuanBao;
        [ProtoMember(40)]
        public int Site;
        [ProtoMember(41)]
        public List<ExtPropData> Star_WashProps;
        [ProtoMember(42)]
        public List<ExtPropData> Star_Wash_NotSaveProps;
        [ProtoMember(43)]
        public string Starttime;
        [ProtoMember(44)]
        public int Strong;
        [ProtoMember(45)]
        public List<int> SurfaceFuLing;
        [ProtoMember(46)]
        public int UnSealNum;
        [ProtoMember(47)]
        public int Using;
        [ProtoMember(48)]
        public List<long> WashProps;
        [ProtoMember(49)]
        public int flagType;
        [ProtoMember(50)]
        public int nForeLuckyValue;
        [ProtoMember(51)]
        public int nIdentified;
        [ProtoMember(52)]
        public int nIsPick;
        [ProtoMember(53)]
        public Dictionary<int, double> propDir;
    }
}
