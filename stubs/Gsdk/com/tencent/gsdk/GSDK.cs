// Stand-in for the GSDK network-quality reporting SDK: takes the game's events and reports nothing.
namespace com.tencent.gsdk
{
    public class GSDK
    {
        public static void SetEvent(int tag, bool status, string msg)
        {
        }
    }
}
