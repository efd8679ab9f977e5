// Stand-in for the MSDK: one picture of a notice.
namespace Msdk
{
    public class PicInfo
    {
        public string picPath;
    }
}
