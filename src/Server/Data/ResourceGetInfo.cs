/*
 * Message of resource amounts. Most are int, but needGolds and needZuanShi are long and
 * strGoodsList is text, so any arithmetic moving values into or out of them must use the matching
 * width.
 */
using ProtoBuf;

namespace Server.Data
{
    [ProtoContract]
    public class ResourceGetInfo
    {
        [ProtoMember(1)]
        public int bindDiamond;
        [ProtoMember(2)]
        public int bindGold;
        [ProtoMember(3)]
        public int chengjiu;
        [ProtoMember(4)]
        public int exp;
        [ProtoMember(5)]
        public int gemCount;
        [ProtoMember(6)]
        public int gemID;
        [ProtoMember(7)]
        public int leftCount;
        [ProtoMember(8)]
        public int lingLi;
        [ProtoMember(9)]
        public long needGolds;
        [ProtoMember(10)]
        public long needZuanShi;
        [ProtoMember(11)]
        public int shengwang;
        /// <summary>
        /// Goods arrive as a single string rather than a list of GoodsData, and nothing here parses
        /// it.
        /// </summary>
        [ProtoMember(12)]
        public string strGoodsList;
        [ProtoMember(13)]
        public int type;
        [ProtoMember(14)]
        public int yuanSuFenMo;
        [ProtoMember(15)]
        public int zhangong;
    }
}
