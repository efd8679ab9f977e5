// Stand-in for the GCloud SDK: writes an ApolloBufferBase's fields in order, numbers big-endian, a string as its
// UTF-8 byte count (int) then the bytes.
using System.IO;
using System.Text;

namespace GCloud
{
    public class ApolloBufferWriter
    {
        private MemoryStream m_stream = new MemoryStream();

        public void Write(int value)
        {
            Write((long)value, 4);
        }

        public void Write(long value)
        {
            Write(value, 8);
        }

        public void Write(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            Write(bytes.Length);
            m_stream.Write(bytes, 0, bytes.Length);
        }

        public byte[] GetBufferData()
        {
            return m_stream.ToArray();
        }

        private void Write(long value, int size)
        {
            for (int i = size - 1; i >= 0; i--)
            {
                m_stream.WriteByte((byte)(value >> (8 * i)));
            }
        }
    }
}
