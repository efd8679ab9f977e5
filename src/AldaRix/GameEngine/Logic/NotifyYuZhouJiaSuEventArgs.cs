using System;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// A heartbeat whose client clock runs ahead of the server's by AvgTicks on average over
    /// LastClientServerSubNum samples, against the AllowTicks the server allows.
    /// </summary>
    public class NotifyYuZhouJiaSuEventArgs : EventArgs
    {
        public long CorrectLocalTime;

        public double ServerTicks;

        public int AvgTicks;

        public long LastClientServerSubNum;

        public int AllowTicks;
    }
}
