// Stand-in for the game engine's old Network class: the address of this machine.
using System.Net;
using System.Net.Sockets;

namespace UnityEngine
{
    public class Network
    {
        public static NetworkPlayer player
        {
            get { return new NetworkPlayer(); }
        }
    }

    public struct NetworkPlayer
    {
        public string ipAddress
        {
            get
            {
                foreach (IPAddress a in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    if (a.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return a.ToString();
                    }
                }
                return IPAddress.Loopback.ToString();
            }
        }
    }
}
