namespace AldaRix.GameFramework.Logic
{
    public partial class FrameworkData
    {
        /// <summary>
        /// The play zone of the running game, set when it starts.
        /// </summary>
        public PlayZone PlayZoneRoot;
    }
}
