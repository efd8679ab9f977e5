namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// 延迟装饰对象条目
    /// </summary>
    public class DelayDecoration {
        #region 属性
        /// <summary>
        /// 角色ID
        /// </summary>
        public int RoleID { get; set; }

        /// <summary>
        /// 颜色是否已更改
        /// </summary>
        public bool ColorChanged { get; set; }

        /// <summary>
        /// 装饰是否已添加
        /// </summary>
        public bool DecoAdded { get; set; }

        /// <summary>
        /// 增加时的系统TICK
        /// </summary>
        public long AddedTicks { get; set; }
        #endregion
    }
}
