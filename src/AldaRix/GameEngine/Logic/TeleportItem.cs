using System.Collections.Generic;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// 传送门条目
    /// </summary>
    public class TeleportItem
    {
        /// <summary>
        /// 传送门的编号
        /// </summary>
        public int TeleportKey { get; set; }

        /// <summary>
        /// 传送门的位置
        /// </summary>
        public Drawing.Point TeleportPos { get; set; }

        /// <summary>
        /// 传送目标地图的编号
        /// </summary>
        public int ToMapID { get; set; }

        /// <summary>
        /// 传送目标地图的位置
        /// </summary>
        public Drawing.Point ToMapPos { get; set; }
    }

    /// <summary>
    /// 地图传送门
    /// </summary>
    public class MapTeleports
    {
        /// <summary>
        /// 地图编号
        /// </summary>
        public int MapID { get; set; }

        /// <summary>
        /// 传送门列表
        /// </summary>
        public List<TeleportItem> TeleportsList { get; set; }
    }
}
