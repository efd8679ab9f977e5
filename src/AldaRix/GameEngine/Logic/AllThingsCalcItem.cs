/*
 * Holds running tallies of items by quality, forge level and jewel level, each starting at zero so
 * a fresh instance can be counted into.
 */
namespace AldaRix.GameEngine.Logic {
    public class AllThingsCalcItem {
        public int TotalPurpleQualityNum = 0;
        public int TotalGoldQualityNum = 0;
        /// <summary>
        /// Forge thresholds step by two, from 5 to 15.
        /// </summary>
        public int TotalForge5LevelNum = 0;
        public int TotalForge7LevelNum = 0;
        public int TotalForge9LevelNum = 0;
        public int TotalForge11LevelNum = 0;
        public int TotalForge13LevelNum = 0;
        public int TotalForge15LevelNum = 0;
        public int TotalJewel4LevelNum = 0;
        public int TotalJewel5LevelNum = 0;
        public int TotalJewel6LevelNum = 0;
        public int TotalJewel7LevelNum = 0;
        public int TotalJewel8LevelNum = 0;
    }
}
