/*
 * Declares a provider of update stage text that can also set a downloading flag by reference.
 */
namespace GCloud.Dolphin
{
	public interface IDolphinInfoStringInterface
	{
		string GetUpdateInfoString(IIPSMobile.IIPSMobileVersionCallBack.VERSIONSTAGE curVersionStage, UpdateType updatetype, ref bool isDownloading);
	}
}
