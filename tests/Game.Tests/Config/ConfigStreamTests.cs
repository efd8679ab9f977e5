using Xunit;

namespace Game.Tests.Config
{
    // The binary config tables: big-endian ints, 2-byte string lengths, 1-byte array counts.
    public class ConfigStreamTests
    {
        [Fact]
        public void WriterPutsIntsHighByteFirstAndStringsAfterAByteLength()
        {
            ConfigStreamWriter writer = new ConfigStreamWriter();
            writer.WriteInt(0x01020304);
            writer.WriteString("é");
            writer.WriteString(null);
            writer.WriteIntArray(new int[0]);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 0, 2, 0xC3, 0xA9, 0, 0, 0 }, writer.ToByteArray());
        }
    }
}
