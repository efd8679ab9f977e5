/*
 * Declares a provider that turns an update error type into display text.
 */
namespace GCloud.Dolphin
{
	public interface IDolphinErrorStringInterface
	{
		string GetUpdateErrorString(IIPSMobile.IIPSMobileErrorCodeCheck.error_type errortype);
	}
}
