using System;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// 动作改变事件参数
    /// </summary>
    public class SpriteChangeActionEventArgs : EventArgs
    {
        /// <summary>
        /// 旧动作
        /// </summary>
        public int OldAction { get; set; }

        /// <summary>
        /// 新动作
        /// </summary>
        public int Action { get; set; }
    }
}
