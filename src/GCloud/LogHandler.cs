using System;

namespace GCloud
{
    /**
     *	日志等级
     */
    public enum LogPriority
    {
        /// <summary>
        /// Levels rise with severity; a threshold of None, the highest, suppresses every level
        /// below it.
        /// </summary>
        Debug = 0,		// debug等级
        Info = 1,		// info等级
        Warning = 2,	// 警告
        Event = 3,		// 事件
        Error = 4,		// 错误
        None = 5,		// 屏蔽所有输出
    }

    /**
     *	日志输出回调
     */
    internal delegate void LogDelegate(LogPriority pri, IntPtr msg);

    /**
     *	日志输出重定向回调函数
     */
    public delegate void LogHandler(LogPriority pri, string msg);
}
