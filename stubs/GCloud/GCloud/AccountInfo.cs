// Stand-in for the GCloud SDK: the account record that a login hands back.
namespace GCloud
{
    public class AccountInfo
    {
    }
}
