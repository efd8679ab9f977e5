using System;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// Tells the UI which skill's cooldown to draw and from which tick.
    /// </summary>
    public class CoolDownEventArgs : EventArgs
    {
        /// <summary>
        /// 开始绘制冷却
        /// </summary>
        public long ToDrawTicks { get; set; }
        /// <summary>
        /// 技能ID
        /// </summary>
        public int SkillID { get; set; }

    }
}
