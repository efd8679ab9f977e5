// Stand-in for the GCloud SDK: which service IGCloud.GetService is asked for.
namespace GCloud
{
    public enum ServiceType
    {
    }
}
