namespace AldaRix.GameEngine.Data
{
    /// <summary>
    /// 地图格子上出现的各类精灵的数量
    /// </summary>
    public class MapGridSpriteNum
    {
        /// <summary>
        /// TotalNum is stored on its own and not summed from the per-type counts, so callers must
        /// update it alongside them; nothing here stops a count going negative.
        /// </summary>
        public MapGridSpriteNum()
        {
        }
        /// <summary>
        /// 获取或设置所有精灵的总数
        /// </summary>
        public int TotalNum
        {
            get;
            set;
        }
        /// <summary>
        /// 获取或设置角色精灵的数量
        /// </summary>
        public int RoleNum
        {
            get;
            set;
        }
        /// <summary>
        /// 获取或设置怪兽精灵的数量
        /// </summary>
        public int MonsterNum
        {
            get;
            set;
        }
        /// <summary>
        /// 获取或设置NPC精灵的数量
        /// </summary>
        public int NPCNum
        {
            get;
            set;
        }
        /// <summary>
        /// 获取或设置镖车精灵的数量
        /// </summary>
        public int BiaoCheNum
        {
            get;
            set;
        }
        /// <summary>
        /// 获取或设置军旗精灵的数量
        /// </summary>
        public int JunQiNum
        {
            get;
            set;
        }
        /// <summary>
        /// 获取或设置物品包精灵的数量
        /// </summary>
        public int GoodsPackNum
        {
            get;
            set;
        }
        /// <summary>
        /// 获取或设置装饰物精灵的数量
        /// </summary>
        public int DecoNum
        {
            get;
            set;
        }
    }
}
