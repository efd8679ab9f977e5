using System.Collections.Generic;
using AldaRix.GameEngine.Network.Tools;

namespace AldaRix.GameEngine.Network
{
    /// <summary>
    /// The round trip of a command: the time from its last send to the reply under the same id.
    /// </summary>
    public static class TCPPing
    {
        private static Dictionary<int, long> m_SendTimes = new Dictionary<int, long>();

        /// <summary>
        /// The last round trip, in milliseconds.
        /// </summary>
        public static long PingMs { get; private set; }

        public static void RecordSendCmd(int cmdID)
        {
            m_SendTimes[cmdID] = TimeManager.GetCorrectLocalTime();
        }

        public static void RecordRecCmd(int cmdID)
        {
            long sendTime;
            if (m_SendTimes.TryGetValue(cmdID, out sendTime))
            {
                m_SendTimes.Remove(cmdID);
                PingMs = TimeManager.GetCorrectLocalTime() - sendTime;
            }
        }
    }
}
