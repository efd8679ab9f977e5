namespace AldaRix.GameEngine.Network.Protocol
{
    /// <summary>
    /// TCP通信协议的版本
    /// </summary>
    public enum TCPCmdProtocolVer
    {
        /// <summary>
        /// An opaque constant; any change means a different protocol version.
        /// </summary>
        VerSign = 20140624,                 //版本签名
    };
}
