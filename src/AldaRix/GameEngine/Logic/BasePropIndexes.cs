namespace AldaRix.GameEngine.Logic
{
    public enum BasePropIndexes
    {
        /// <summary>
        /// Indexes start at 0 and run to Wisdom at 4.
        /// </summary>
        Power		= 0,    //力量
        Agile		= 1,    //敏捷
        Physique	= 2,    //体力
        InterForce	= 3,    //智力
        Wisdom		= 4,
    }
}
