// Stand-in for the GCloud SDK: what a connector reports once connected.
namespace GCloud
{
    public class ConnectedInfo
    {
    }
}
