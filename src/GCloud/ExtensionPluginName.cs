namespace GCloud
{
    /**
     *	扩展插件类别
     */
    public enum ExtensionPluginName
    {
        Voice = 1,		// 语音插件
        Connector = 2,	// 自建连接

		/// <summary>
		/// Numbering starts at 1, so a default zero value matches no plugin.
		/// </summary>
		Video = 3,		// 视频
    }
}
