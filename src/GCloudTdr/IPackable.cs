namespace GCloudTdr
{
    /**
     *  可打包的类
     */
    public interface IPackable
    {
        /**
         * 	TLV打包
         * 
         */
        TdrError.ErrorType packTLV(ref byte[] buffer, int size, ref int used, bool useVarInt);
    }
}
