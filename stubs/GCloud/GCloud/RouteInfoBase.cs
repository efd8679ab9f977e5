// Stand-in for the GCloud SDK: the route a connector writes data along.
namespace GCloud
{
    public class RouteInfoBase
    {
    }
}
