// Stand-in for the GCloud SDK: reads back what ApolloBufferWriter wrote, field by field in the same order.
using System.IO;
using System.Text;

namespace GCloud
{
    public class ApolloBufferReader
    {
        private byte[] m_buffer;

        private int m_position;

        public ApolloBufferReader(byte[] buffer)
        {
            m_buffer = buffer;
        }

        public void Read(ref int value)
        {
            value = (int)Read(4);
        }

        public void Read(ref long value)
        {
            value = Read(8);
        }

        public void Read(ref string value)
        {
            int length = 0;
            Read(ref length);
            if (length < 0 || m_position + length > m_buffer.Length)
            {
                throw new EndOfStreamException();
            }
            value = Encoding.UTF8.GetString(m_buffer, m_position, length);
            m_position += length;
        }

        private long Read(int size)
        {
            if (m_position + size > m_buffer.Length)
            {
                throw new EndOfStreamException();
            }
            long value = 0;
            for (int i = 0; i < size; i++)
            {
                value = (value << 8) | m_buffer[m_position++];
            }
            return value;
        }
    }
}
