namespace AldaRix.GameEngine.Network
{
    public static class ProtoHelper
    {
        /// <summary>
        /// An UnmarshalFun reading a T from count bytes of bytes at offset.
        /// </summary>
        public static object Unmarshal<T>(byte[] bytes, int offset, int count)
        {
            return DataHelperEx.BytesToObject<T>(bytes, offset, count);
        }
    }
}
