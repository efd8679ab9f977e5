// Stand-in for the IIPS resource-update library: the error kinds an update reports.
namespace IIPSMobile
{
    public class IIPSMobileErrorCodeCheck
    {
        public enum error_type
        {
        }
    }
}
