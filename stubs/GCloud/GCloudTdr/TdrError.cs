// Stand-in for the GCloud TDR library: the error codes of its TLV pack and unpack.
namespace GCloudTdr
{
    public class TdrError
    {
        public enum ErrorType
        {
        }
    }
}
