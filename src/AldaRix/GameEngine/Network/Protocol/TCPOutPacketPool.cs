using System.Collections.Generic;

namespace AldaRix.GameEngine.Network.Protocol
{
    /// <summary>
    /// The packets of one TCPClient, taken by MakeTCPOutPacket and given back once sent.
    /// </summary>
    public class TCPOutPacketPool
    {
        private Stack<TCPOutPacket> m_Packets = new Stack<TCPOutPacket>();

        public TCPOutPacket Pop()
        {
            lock (m_Packets)
            {
                return m_Packets.Count > 0 ? m_Packets.Pop() : new TCPOutPacket();
            }
        }

        public void Push(TCPOutPacket packet)
        {
            lock (m_Packets)
            {
                m_Packets.Push(packet);
            }
        }
    }
}
