/*
 * Declares a service that raises an event when the network state changes.
 */
namespace GCloud
{
    /**
     *	网络监听服务
     */
    public interface INetworkService : IServiceBase
    {
        event NetworkStateChanged NetworkChangedEvent;  // 网络状态改变事件
    }
}
