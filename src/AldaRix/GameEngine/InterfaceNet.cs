/*
 * Defines the network contract: connecting to an address, sending a command as text or as raw
 * bytes, disconnecting, releasing, clearing queued messages and returning the current Session.
 */
using AldaRix.GameEngine.Network;

namespace AldaRix.GameEngine
{
    public interface InterfaceNet
    {
        //发送数据包
        bool SendMessage(TCPGameServerCmds iMsgID, string strcmd);
        bool SendMessage(TCPGameServerCmds iMsgID, byte[] data);

        //连接
        bool Connect(string ip, int port, bool setEvent = true);

        //断开
        bool DisConnect();

        //释放
        bool Release();

        //清空消息队列
        void ClearMsgBuffer();

        //返回当前session
        Session GetCurrentSession();
    }

}
