/*
 * Describes a string together with a slice of a byte buffer. The slice is compared either by the
 * string or byte by byte.
 */
namespace com.valvanix.cn.ganga.thirdpart.coolpad.unity
{
    public struct ByteString
    {
        public string mStr;
        public byte[] mBuffer;
        public int mIndex;
        public int mLength;
        public int mNext;

        /// <summary>
        /// Compares only mStr, not the buffer contents.
        /// </summary>
        public bool IsEqual(ByteString other)
        {
            return this.mStr == other.mStr;
        }

        /// <summary>
        /// InitData resets mNext to -1 each time.
        /// </summary>
        public void InitData(string str, byte[] buffer, int index, int length)
        {
            this.mStr = str;
            this.mBuffer = buffer;
            this.mIndex = index;
            this.mLength = length;
            this.mNext = -1;
        }

        /// <summary>
        /// Returns false at once on a length mismatch. Otherwise it compares the length bytes
        /// starting at mIndex in mBuffer with those starting at index in buffer.
        /// </summary>
        public bool IsSameString(int index, int length, byte[] buffer)
        {
            if (this.mLength != length)
            {
                return false;
            }
            for (int i = 0; i < this.mLength; i++)
            {
                if (this.mBuffer[this.mIndex + i] != buffer[index + i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
