namespace GCloud
{
    /**
     *	网络数据加密类型
     */
    public enum EncryptMethod
    {
        /// <summary>
        /// None is zero, so a default-initialized EncryptMethod means no encryption.
        /// </summary>
        None = 0,	// 不加密
        Tea = 1,	// 腾讯安全中心TeaCrypt
        QQ = 2,		// QQ加密算法
        Aes = 3,	// AES算法
		/// <summary>
		/// Values are explicit numbers; add new methods after 4 rather than renumbering.
		/// </summary>
		Aes2 = 4	// GMCE算法封装的AES
    }
}
