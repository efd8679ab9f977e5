/*
 * Holds the details of an available version: its size, whether it is forced, its update type and
 * whether the current version is newest.
 */
namespace GCloud.Dolphin
{
	public struct NewVersionInfo
	{
		public string versionStr;
		public uint needDownloadSize;
		public bool isForce;
		public UpdateType updateType;
		public string userDefineStr;
		public bool isCurrentNewest;
	}
}
