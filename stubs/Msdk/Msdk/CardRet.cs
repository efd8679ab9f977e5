// Stand-in for the MSDK: the answer to adding a WeChat card (flag 0 is success).
namespace Msdk
{
    public class CardRet
    {
        public int flag;
    }
}
