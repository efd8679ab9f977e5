/*
 * Declares the GCloud namespace's public callback delegates, which hand a Result plus account,
 * action or connection data to handlers. It also declares internal delegates whose calls name a
 * target object id and a function string, and enums for business, channel and client types. In the
 * internal delegates the function name is marshalled as LPStr, a null-terminated ANSI string.
 * Payloads arrive as an IntPtr with an int size, so reading them means copying size bytes from the
 * pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace GCloud
{
    public delegate void AccountInitializeHandle(Result result, ApolloBufferBase initInfo);        // 账号初始化句柄
    public delegate void AccountLoginHandle(Result result, AccountInfo accountInfo);                // 账号登录句柄
    public delegate void AccountLogoutHandle(Result result);                                        // 账号登出句柄
    public delegate void AccountResetHandle(Result result);                                         // 账号重置句柄
    public delegate void ActionDelegate(Result result, ActionBufferBase action);                    // 执行动作的委托

    /// <summary>
    /// The receiver reads exactly size bytes starting at buffer, because the pointer carries no
    /// length of its own.
    /// </summary>
    internal delegate void ApolloSendBufferDelegate(ulong objectId, [MarshalAs(UnmanagedType.LPStr)] string function, IntPtr buffer, int size);
    internal delegate void ApolloSendMessageDelegate(ulong objectId, [MarshalAs(UnmanagedType.LPStr)] string function, [MarshalAs(UnmanagedType.LPStr)] string param);
    internal delegate void ApolloSendResultBufferDelegate(ulong objectId, [MarshalAs(UnmanagedType.LPStr)] string function, int result, IntPtr buffer, int size);
    /// <summary>
    /// Carries the outcome as a plain int, unlike the public delegates, which receive a Result.
    /// </summary>
    internal delegate void ApolloSendResultDelegate(ulong objectId, [MarshalAs(UnmanagedType.LPStr)] string function, int result);
    /// <summary>
    /// Takes two pointer-and-size pairs, result first and then data; both pairs are IntPtr and int,
    /// so the compiler cannot catch them being swapped.
    /// </summary>
    internal delegate void ApolloSendResultStructBufferDelegate(ulong objectId, [MarshalAs(UnmanagedType.LPStr)] string function, IntPtr resultBuffer, int resultSize, IntPtr buffer, int size);
    internal delegate void ApolloSendResultStructDelegate(ulong objectId, [MarshalAs(UnmanagedType.LPStr)] string function, IntPtr resultBuffer, int size);
    internal delegate void ApolloSendStructDelegate(ulong objectId, [MarshalAs(UnmanagedType.LPStr)] string function, IntPtr param);

    /// <summary>
    /// 业务类型
    /// </summary>
    public enum BusinessType
    {
        Voice = 0,
        Video = 1,
    }

    /// <summary>
    /// 渠道类型
    /// </summary>
    public enum ChannelType
    {
        None = 0,
        Wechat = 1,
        QQ = 2,
        WTLogin = 3,
        /// <summary>
        /// Values are explicit and 4 is skipped, so casting 4 yields an unnamed ChannelType.
        /// </summary>
        Guest = 5,
        AutoLogin = 6,
        QQByQR = 7,
        WechatByQR = 8,
    }

    /// <summary>
    /// 终端类型
    /// </summary>
    public enum ClientType
    {
        None = 0,
        Android = 1,
        IOS = 2,
        PC = 3,
    }

    public delegate void ConnectEventHandler(Result result, ConnectedInfo loginInfo);               // 连接成功触发的事件
    public delegate void ConnectorErrorEventHandler(Result result);                                 // 错误触发的事件
    public delegate void DisconnectEventHandler(Result result);                                     // 断开触发的事件
}
