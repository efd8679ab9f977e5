namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// 寻路条目
    /// </summary>
    public class RoadItem
    {
        /// <summary>
        /// 地图编号
        /// </summary>
        public int MapID { get; set; }

        /// <summary>
        /// 终点位置
        /// </summary>
        public Drawing.Point ToPos { get; set; }

        /// <summary>
        /// 传送门编号
        /// </summary>
        public int TeleportKey { get; set; }
    }

    /// <summary>
    /// 摆摊条目
    /// </summary>
    public class MapStallItem
    {
        /// <summary>
        /// 地图编号
        /// </summary>
        public int MapID { get; set; }

        /// <summary>
        /// 终点位置
        /// </summary>
        public Drawing.Point ToPos { get; set; }
        /// <summary>
        /// 摆摊半径
        /// </summary>
        public int Radius { get; set; }
    }
}
