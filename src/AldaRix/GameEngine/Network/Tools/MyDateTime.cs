using System;

namespace AldaRix.GameEngine.Network.Tools
{
    public static class MyDateTime
    {
        /// <summary>
        /// The ticks of 1970-01-01 on the game's clock (UTC+8); a region on another zone shifts it.
        /// </summary>
        public static long Before1970Ticks = new DateTime(1970, 1, 1, 8, 0, 0).Ticks;

        public static DateTime Now()
        {
            return DateTime.Now;
        }
    }
}
