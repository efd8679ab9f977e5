using System.Collections.Generic;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// 副本地图明细
    /// </summary>
    public class FuBenMapItem
    {
        /// <summary>
        /// 副本编号
        /// </summary>
        public int FuBenID;

        /// <summary>
        /// 地图编号
        /// </summary>
        public int MapCode;

        /// <summary>
        /// 地图副本的最大时间
        /// </summary>
        public int MaxTime = -1;

        /// <summary>
        /// 怪物掉落的物品
        /// </summary>
        public List<Server.Data.GoodsData> GoodsDataList;

        /// <summary>
        /// 绑金
        /// </summary>
        public int Money1;

        /// <summary>
        /// 怪物掉落的经验
        /// </summary>
        public int Experience;

        /// <summary>
        /// 最小扫荡时间
        /// </summary>
        public int MinSaoDangTimer = -1;
    }
}
