namespace GCloud
{
    /**
     *	连接路由
     */
    public enum RouteType
    {
        /// <summary>
        /// None is zero, so a default RouteType selects no routing.
        /// </summary>
        None = 0,		// 无路由方式
        Zone = 1,		// 指定区服
        Server = 2,		// 指定服务器
        LoginPosition = 3, // 按就近接入点接入
        Name = 4,		// 租户自维护服务名接入
    }
}
