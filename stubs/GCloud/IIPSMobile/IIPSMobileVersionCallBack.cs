// Stand-in for the IIPS resource-update library: the stages an update passes through.
namespace IIPSMobile
{
    public class IIPSMobileVersionCallBack
    {
        public enum VERSIONSTAGE
        {
        }
    }
}
