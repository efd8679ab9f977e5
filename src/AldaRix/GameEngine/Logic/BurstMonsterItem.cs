namespace AldaRix.GameEngine.Logic {
    /// <summary>
    /// 怪物爆炸记录条目
    /// </summary>
    public class BurstMonsterItem {
        /// <summary>
        /// 怪物ID
        /// </summary>
        public int RoleID;

        /// <summary>
        /// 朝向
        /// </summary>
        public int Direction;

        /// <summary>
        /// 横坐标
        /// </summary>
        public int X;

        /// <summary>
        /// 纵坐标
        /// </summary>
        public int Y;
    }
}
