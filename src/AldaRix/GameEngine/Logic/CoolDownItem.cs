namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// One cooldown entry. The class applies no checks to its tick values.
    /// </summary>
    public class CoolDownItem
    {
        /// <summary>
        /// CD编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 起始TICK
        /// </summary>
        public long StartTicks { get; set; }

        /// <summary>
        /// 冷却TICK
        /// </summary>
        public long CDTicks { get; set; }
    }
}
