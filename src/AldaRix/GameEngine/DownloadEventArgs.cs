/*
 * Download event data that adds a COMPLETE code of 1 to BaseEventArgs.
 */
using AldaRix.GameEngine;

namespace AldaRix.GameEngine
{
    public class DownloadEventArgs : BaseEventArgs
    {
        public static readonly DownloadEventArgs Empty;

        public static readonly int COMPLETE = 1;
    }
}
