namespace GCloud.Dolphin
{
	/// <summary>
	/// nowSize and totalSize are uint; compute progress in float, since 50/200 in integers is 0
	/// rather than 0.25, and guard against a totalSize of 0.
	/// </summary>
	public interface DolphinCallBackInterface
	{
		/// <summary>
		/// when there is a new version notice
		/// </summary>
		void OnNoticeNewVersionInfo(NewVersionInfo newVersionInfo);
		/// <summary>
		/// when update progress is running
		/// </summary>
		void OnUpdateProgressInfo(string msg, uint nowSize, uint totalSize, bool isDownloading);
		/// <summary>
		/// when some error ouucerd
		/// </summary>
		void OnUpdateMessageBoxInfo(string msg, MessageBoxType msgBoxType, bool isError, uint errorCode);
		/// <summary>
		/// notice install apk
		/// </summary>
		void OnNoticeInstallApk(string apkPath);
		/// <summary>
		/// when update is done
		/// </summary>
		void OnNoticeUpdateSuccess();
		/// <summary>
		/// notice that needs changing our inner version for source version
		/// </summary>
		void OnNoticeChangeSourceVersion(string newVersionStr);
		/// <summary>
		/// when the first install and unzip is done
		/// </summary>
		void OnNoticeFirstExtractSuccess();

	}
}
