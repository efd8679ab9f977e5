namespace GCloud
{
    /// <summary>
    /// 主动通知路由发生改变
    /// </summary>
    /// <param name="serverId">当前路由serverId</param>
    public delegate void RouteChangedEventHandler(ulong serverId);
}
