// Stand-in for the GCloud SDK: the settings a connector is initialised with.
namespace GCloud
{
    public class ConnectorInitInfoBase
    {
    }
}
