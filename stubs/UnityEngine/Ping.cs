// Stand-in for the game engine's Ping: an ICMP echo to an address, done in the background; time is the round trip in ms, -1 on failure.
namespace UnityEngine
{
    public sealed class Ping
    {
        private volatile bool m_Done;
        private int m_Time = -1;

        public Ping(string address)
        {
            ip = address;
            try
            {
                new System.Net.NetworkInformation.Ping().SendPingAsync(address, 4000).ContinueWith(t =>
                {
                    if (!t.IsFaulted && !t.IsCanceled && t.Result.Status == System.Net.NetworkInformation.IPStatus.Success)
                    {
                        m_Time = (int)t.Result.RoundtripTime;
                    }
                    m_Done = true;
                });
            }
            catch (System.Exception)
            {
                m_Done = true;
            }
        }

        public string ip { get; private set; }

        public bool isDone
        {
            get { return m_Done; }
        }

        public int time
        {
            get { return m_Time; }
        }

        public void DestroyPing()
        {
        }
    }
}
