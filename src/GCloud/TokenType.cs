namespace GCloud
{
    /**
     *	Token类型
     */
    public enum TokenType
    {
        /// <summary>
        /// None is zero and marks an invalid token type.
        /// </summary>
        None = 0,		// 无效类型
        Access = 1,		// ATK
        Refresh = 2,	// RTK
        Pay = 3,		// 支付
    }
}
