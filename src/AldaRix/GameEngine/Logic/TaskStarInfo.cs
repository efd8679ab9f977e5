namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// Settings for one star level: three reward coefficients plus Gailv, its probability. No range
    /// is checked here.
    /// </summary>
    public class TaskStarInfo
    {
        /// <summary>
        /// 星级
        /// </summary>
        public int StarLevel;

        /// <summary>
        /// 经验系数
        /// </summary>
        public float ExpModule;

        /// <summary>
        /// 绑定钻石系数
        /// </summary>
        public float BindZuanModule;

        /// <summary>
        /// 星魂系数
        /// </summary>
        public float XingHunXiShu;

        /// <summary>
        /// 概率
        /// </summary>
        public float Gailv;
    }
}
