namespace GCloud
{
	/// <summary>
	/// 视屏限制敏感
	/// </summary>
	public enum VideoRestrict
	{
		/// <summary>
		/// Values grow with restriction, from none at 0 to no video at 3.
		/// </summary>
		NoRestrit = 0,	   	// 无内容敏感限制
		OnlyLowPull = 1,   	// 仅能拉取或播放低画质编码过滤类型的视频
		OnlyMiddleWindow = 2,// 仅能直接高或中画质播放、或者只能低画质播放过滤类型，拉取由于敏感问题，没有
		NoVideo = 3		   	// 不能使用视频相关功能
	}
}
