using Xunit;

namespace Game.Tests.Config
{
    // What every binary table class reads its rows with.
    public class ConfigStreamReaderTests
    {
        [Fact]
        public void ReaderReadsBackWhatTheWriterWrote()
        {
            ConfigStreamWriter writer = new ConfigStreamWriter();
            writer.WriteInt(-5);
            writer.WriteString("abc");
            writer.WriteString("");
            writer.WriteIntArray(new int[] { 7, 300 });
            writer.WriteIntArray(new int[0]);
            ConfigStreamReader reader = new ConfigStreamReader(writer.ToByteArray());
            Assert.Equal(-5, reader.ReadInt());
            Assert.Equal("abc", reader.ReadString(true));
            Assert.Equal(string.Empty, reader.ReadString(true));
            Assert.Equal(new int[] { 7, 300 }, reader.ReadIntArray());
            Assert.Null(reader.ReadIntArray());
        }

        [Fact]
        public void StringLengthPastTheEndIsCutToTheBytesThatRemain()
        {
            ConfigStreamReader reader = new ConfigStreamReader(new byte[] { 0, 10, (byte)'a', (byte)'b' });
            Assert.Equal("ab", reader.ReadString(false));
        }
    }
}
