namespace AldaRix.GameEngine.Logic {
    /// <summary>
    /// 游戏配置类
    /// </summary>
    public class Context {
        /// <summary>
        /// 主EXE的版本号
        /// </summary>
        public static string MainExeVer = "20151212";

        /// <summary>
        /// 资源版本号
        /// </summary>
        public static string ResSwfVer = "20151212";

        /// <summary>
        /// 隔离资源ID
        /// </summary>
        public static string IsolateResID = "1";

        /// <summary>
        /// 游戏语言
        /// </summary>
        public static int GameLang = 0;

        /// <summary>
        /// 平台名称（用于屏蔽平台特定的GM功能，比如检测线上的平台名）
        /// </summary>
        public static string PingTaiName = "local";

        /// <summary>
        /// 代码版本信息，客户端上传提供这个参数
        /// </summary>
        public static int CodeRevision = 2;

        public static bool IsAPPVerify = false;

        /// <summary>
        /// Xap文件相对于浏览器网页的绝对路径
        /// </summary>
        public static string XapAbsoluteWebPath = string.Empty;

        /// <summary>
        /// 统计数据上传的URL
        /// </summary>
        public static string ReportStatURL = string.Empty;

        public static bool IsHaiwai = true;

        /// <summary>
        /// Stored as a float, so 1.1 is only approximate. Compare it with a tolerance rather than
        /// exact equality.
        /// </summary>
        public static float VersionCode = 1.1f;

        /// <summary>
        /// 是否开启微信语音
        /// </summary>
        public static bool IsOpenVoice = true;

        /// <summary>
        /// 金币名称是否是台版金币
        /// </summary>
        private static bool isTaiWan = true;
        /// <summary>
        /// Computed fresh on every read from PlatSDKMgr.PlatName. It is true only when that name
        /// contains "HERO", matched case-sensitively.
        /// </summary>
        public static bool IsTaiWan
        {
            get
            {
                if (PlatSDKMgr.PlatName.Contains("HERO"))
                {
                    return true;
                }
                return false;
            }
        }
    }
}
