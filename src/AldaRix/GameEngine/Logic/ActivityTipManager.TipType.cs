namespace AldaRix.GameEngine.Logic
{
    public static partial class ActivityTipManager
    {
        /// <summary>
        /// ActivityTipType keeps the numbers of ActivityTipTypes.
        /// </summary>
        public static ActivityTipItem SetActivityTipItemActive(ActivityTipType type, bool active, bool notify = true)
        {
            return SetActivityTipItemActive((int)type, active, notify);
        }
    }
}
