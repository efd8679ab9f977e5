// Stand-in for the GCloud SDK: the base of every service interface (account, pay, connector, network).
namespace GCloud
{
    public interface IServiceBase
    {
    }
}
