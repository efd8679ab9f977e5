// Stand-in for the GCloud SDK: the settings IGFM.Initialize is given.
namespace GCloud
{
    public class GFMInitInfo
    {
    }
}
