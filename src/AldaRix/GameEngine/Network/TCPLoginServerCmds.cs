/*
 * Login-server command codes, and a delegate type for decoding a byte range into an object.
 */
namespace AldaRix.GameEngine.Network
{

    /// <summary>
    /// 登录服务器指令
    /// </summary>
    public enum TCPLoginServerCmds
    {
        CMD_LOGIN_ON1 = 1,
        CMD_LOGIN_ON2 = 28,
    };

    public delegate object UnmarshalFun(byte[] bytes, int offset, int count);
}
