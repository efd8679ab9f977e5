namespace GCloudTdr
{
    /**
     *  可解包的类
     */
    public interface IUnpackable
    {
        /**
         * 	TLV解包
         */
        TdrError.ErrorType unpackTLV(ref byte[] buffer, int size, ref int used);
    }
}
