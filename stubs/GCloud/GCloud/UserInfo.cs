// Stand-in for the GCloud SDK: the user that IGCloud.SetUserInfo is given.
namespace GCloud
{
    public class UserInfo
    {
    }
}
