/*
 * Copies count bytes with Buffer.BlockCopy. CopyBytes takes the destination first, but BlockCopy
 * takes it second, so the arguments are swapped on the way through.
 */
using System;

namespace Server.Tools
{
    public static class DataHelper
    {
        public static void CopyBytes(byte[] copyTo, int offsetTo, byte[] copyFrom, int offsetFrom, int count)
        {
            Buffer.BlockCopy(copyFrom, offsetFrom, copyTo, offsetTo, count);
        }
    }
}
