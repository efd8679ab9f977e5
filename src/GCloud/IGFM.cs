using System;

// GFM SDK 公共接口
namespace GCloud
{
    /// <summary>
    /// Install's doc limits pluginName to Voice; Poll drives the iOS voice layer and must keep
    /// being called for it to run.
    /// </summary>
    public interface IGFM
    {
        /**
         * 	安装插件
         * 
         *	@param pluginName 插件类型, 目前仅支持Voice类型
         *  @param pluginContext 上下文环境.
         */ 
        void Install(ExtensionPluginName pluginName, System.IntPtr pluginContext);

        /**
         * 	初始化
         * 
         *  @param initInfo 初始化信息
         */
        void Initialize(GFMInitInfo initInfo);

        /**
         * 	显示观播页面
         */ 
        void ShowLive();

        /**
         * 	关闭观播页面
         */ 
        void CloseLive();

        /**
         *	驱动IOS语音底层
         */ 
        void Poll();

        /**
         * 	设置进房间回调
         * 
         * 	@param handler 回调函数
         */ 
        void SetJoinRoomDelegate(JoinRoomCompleteHandler handler);


        /// <summary>
        /// 设置退出房间回调
        /// </summary>
        /// <param name="handler">回调函数</param>
        void SetQuitRoomDelegate(QuitRoomCompleteHandler handler);


        /**
         *  打开/关闭外放
         * 
         */ 
        void OpenSpeaker ();
        /// <summary>
        /// OpenSpeaker and CloseSpeaker take no state, so callers track which one was called last.
        /// </summary>
        void CloseSpeaker ();
    }
}
