using System;
using AldaRix.GameEngine.Teleport;

namespace AldaRix.GameEngine.Logic
{
    #region StateManager
    /// <summary>
    /// 游戏状态通知参数
    /// </summary>
    public class StateNotifyEventArgs : EventArgs
    {
        /// <summary>
        /// 角色状态
        /// </summary>
        public int state { get; set; }
    }
    #endregion

    #region MapConversion
    /// <summary>
    /// 传送门事件参数
    /// </summary>
    public class MapConversionByTeleportCodeEventArgs : EventArgs
    {
        /// <summary>
        /// 传送门
        /// </summary>
        public GTeleport Teleport { get; set; }
    }
    #endregion
}
