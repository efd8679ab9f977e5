// Stand-in for the GCloud SDK: the extension service that IPayService.GetExtendService hands back.
namespace GCloud
{
    public interface IExtendPayServiceBase
    {
    }
}
