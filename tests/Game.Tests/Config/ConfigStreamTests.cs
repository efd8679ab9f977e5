/*
 * Checks the exact bytes ConfigStreamWriter lays out and that ConfigStreamReader reads them back.
 * It covers a null string, an empty array and a string length that runs past the buffer.
 */
using Xunit;

namespace Game.Tests.Config
{
    // The binary config tables every table class reads its rows from: big-endian ints, strings after
    // a 2-byte length, int arrays after a 1-byte count.
    public class ConfigStreamTests
    {
        [Fact]
        public void ReaderReadsBackWhatTheWriterLaysOut()
        {
            ConfigStreamWriter writer = new ConfigStreamWriter();
            writer.WriteInt(0x01020304);
            writer.WriteString("é");
            writer.WriteString(null);
            writer.WriteIntArray(new int[] { 7 });
            writer.WriteIntArray(new int[0]);
            byte[] bytes = writer.ToByteArray();
            // The int is 01 02 03 04, then 00 02 and the two UTF-8 bytes of é, then 00 00 for
            // null, then a count of 1 with 00 00 00 07, and finally a lone 00 for the empty array.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 0, 2, 0xC3, 0xA9, 0, 0, 1, 0, 0, 0, 7, 0 }, bytes);

            ConfigStreamReader reader = new ConfigStreamReader(bytes);
            Assert.Equal(0x01020304, reader.ReadInt());
            Assert.Equal("é", reader.ReadString(true));
            // A null written as length 0 comes back as the empty string, and a zero-count array
            // comes back as null rather than empty.
            Assert.Equal(string.Empty, reader.ReadString(true));
            Assert.Equal(new int[] { 7 }, reader.ReadIntArray());
            Assert.Null(reader.ReadIntArray());
        }

        [Fact]
        public void StringLengthPastTheEndIsCutToTheBytesThatRemain()
        {
            ConfigStreamReader reader = new ConfigStreamReader(new byte[] { 0, 10, (byte)'a', (byte)'b' });
            // The length 10 asks for more than the two bytes that remain, so the read stops at the
            // end and gives "ab".
            Assert.Equal("ab", reader.ReadString(false));
        }
    }
}
