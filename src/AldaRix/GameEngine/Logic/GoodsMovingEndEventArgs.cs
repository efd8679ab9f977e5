using Server.Data;
using System;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// 物品拖动结束事件参数
    /// </summary>
    public class GoodsMovingEndEventArgs : EventArgs
    {
        /// <summary>
        /// 容器类型
        /// </summary>
        public int ListBoxType { get; set; }

        /// <summary>
        /// 物品对象
        /// </summary>
        public GoodsData GoodsDataItem { get; set; }

        /// <summary>
        /// 鼠标事件参数
        /// </summary>
        public object ClickMouseButtonEventArgs { get; set; }

        /// <summary>
        /// 是否处理事件
        /// </summary>
        public bool Handled { get; set; }
    }
}
