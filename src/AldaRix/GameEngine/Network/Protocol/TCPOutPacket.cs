using System;
using System.Buffers.Binary;
using System.Text;

namespace AldaRix.GameEngine.Network.Protocol
{
    /// <summary>
    /// One packet as sent: a little-endian int32 with the length of what follows it, the int16
    /// command id, then the body (UTF-8 text of colon-joined fields, or protobuf bytes).
    /// </summary>
    public class TCPOutPacket
    {
        public const int HeaderSize = 6;

        private byte[] m_PacketBytes = new byte[HeaderSize];

        public short PacketCmdID { get; set; }

        /// <summary>
        /// Header and body, the bytes of GetPacketBytes that are sent.
        /// </summary>
        public int PacketDataSize { get; private set; }

        public byte[] GetPacketBytes()
        {
            return m_PacketBytes;
        }

        public void FinalWriteData(byte[] buffer, int offset, int count)
        {
            PacketDataSize = HeaderSize + count;
            if (m_PacketBytes.Length < PacketDataSize)
            {
                m_PacketBytes = new byte[PacketDataSize];
            }
            BinaryPrimitives.WriteInt32LittleEndian(m_PacketBytes.AsSpan(0), count + 2);
            BinaryPrimitives.WriteInt16LittleEndian(m_PacketBytes.AsSpan(4), PacketCmdID);
            Buffer.BlockCopy(buffer, offset, m_PacketBytes, HeaderSize, count);
        }

        public static TCPOutPacket MakeTCPOutPacket(TCPOutPacketPool pool, string data, int cmdID)
        {
            byte[] bytes = new UTF8Encoding().GetBytes(data);
            return MakeTCPOutPacket(pool, bytes, 0, bytes.Length, cmdID);
        }

        public static TCPOutPacket MakeTCPOutPacket(TCPOutPacketPool pool, byte[] data, int offset, int count, int cmdID)
        {
            TCPOutPacket packet = pool.Pop();
            packet.PacketCmdID = (short)cmdID;
            packet.FinalWriteData(data, offset, count);
            return packet;
        }
    }
}
