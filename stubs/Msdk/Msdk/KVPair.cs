// Stand-in for the MSDK: one key and value of a wakeup's extra information.
namespace Msdk
{
    public class KVPair
    {
        public string key;

        public string value;
    }
}
