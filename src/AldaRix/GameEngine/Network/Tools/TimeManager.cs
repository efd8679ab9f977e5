using System;

namespace AldaRix.GameEngine.Network.Tools
{
    /// <summary>
    /// The server's clock as the client sees it, after the login time check sets how far the local
    /// clock runs ahead of the server's.
    /// </summary>
    public static class TimeManager
    {
        /// <summary>
        /// Local minus server time, in DateTime ticks.
        /// </summary>
        public static long LocalTimeSubServerTime = 0;

        public static DateTime GetCorrectDateTime()
        {
            return new DateTime(MyDateTime.Now().Ticks - LocalTimeSubServerTime);
        }

        /// <summary>
        /// Milliseconds on the corrected clock, its DateTime ticks / 10000 (from year 1), as the game's readers and the
        /// server's times take it.
        /// </summary>
        public static long GetCorrectLocalTime()
        {
            return GetCorrectDateTime().Ticks / 10000;
        }

        /// <summary>
        /// Whole seconds since 1970 on the corrected clock.
        /// </summary>
        public static long GetTimeStamp()
        {
            return (GetCorrectDateTime().Ticks - MyDateTime.Before1970Ticks) / 10000000;
        }
    }
}
