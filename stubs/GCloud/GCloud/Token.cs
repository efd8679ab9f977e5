// Stand-in for the GCloud SDK: one token of a refreshed access-token list.
namespace GCloud
{
    public class Token
    {
    }
}
