/*
 * Holds the fields for one item and has no logic of its own. It pairs configured ranges such as
 * MinLevel/MaxLevel and MinZhuanSheng/MaxZhuanSheng, and caps such as MaxEnterNum and
 * MaxFinishNum, with current values such as EnterNum and FinishNum, the Allow flags, and the
 * top-time fields.
 */
namespace AldaRix.GameEngine.Logic
{
    public class RiChangFuBenItemData
    {
        public string ItemName;
        public string Level;
        /// <summary>
        /// Only the two reward strings start out empty; the other strings stay null until they are
        /// assigned.
        /// </summary>
        public string RewardExplains = string.Empty;
        public string RewardGoods = string.Empty;
        public string CopyType;
        public int FuBenType;
        //不区分难度的tabid
        public int CopyID;
        public int TabID;
        public int MapCode;
        public int DisplayID;
        public int MinLevel;
        public int MaxLevel;
        public int MinZhuanSheng;
        public int MaxZhuanSheng;
        public int MaxEnterNum;
        public int MaxFinishNum;
        public int EnterGoods;
        public int GoodsNumber;
        public int MinSaoDangTime;
        public int NeedYuanBao;
        public int ZhanLi;
        public int EnterNum;
        public int FinishNum;
        public bool LevelAllow;
        public bool SaoDangAllow;
        public bool NumberAllow;
        public bool ZhanLiAllow;
        public int Remind;
        //查询完毕
        public bool PreQuery;
        public int MyTopTime;
        public string TopName;
        public int TopTime;
        public int SequenceTab;
        public int SequenceCopyID;
    }
}
