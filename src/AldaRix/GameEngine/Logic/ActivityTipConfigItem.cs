using System;
using AldaRix.Common;

namespace AldaRix.GameEngine.Logic {
    /// <summary>
    /// 活动时间段
    /// </summary>
    public class ActivityTime {
        /// <summary>
        /// Start and end of one open period. Nothing here checks that the left bound comes before
        /// the right one.
        /// </summary>
        public DateTime DateTimeLeft;

        public DateTime DateTimeRight;
    }

    /// <summary>
    /// 活动配置信息条目
    /// </summary>
    public class ActivityTipConfigItem {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID;

        /// <summary>
        /// 活动名称
        /// </summary>
        public string Name;

        /// <summary>
        /// 开放所需的帮派等级
        /// </summary>
        public int MinUnionLevel;

        /// <summary>
        /// 开放所需的任务等级
        /// </summary>
        public int MinMainTask;

        /// <summary>
        /// 开放时间段
        /// </summary>
        public ListView<ActivityTime> TimeList;
    }
}
