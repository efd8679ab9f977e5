/*
 * Lets callers send with a plain command number. Each overload casts it to TCPGameServerCmds
 * without checking it and forwards to the typed SendMessage.
 */
namespace AldaRix.GameEngine
{
    public partial class TMLogicBase
    {
        /*发送数据包，命令号以数字给出*/
        public bool SendMessage(int iMsgID, string striMsgData)
        {
            return SendMessage((Network.TCPGameServerCmds)iMsgID, striMsgData);
        }

        public bool SendMessage(int iMsgID, byte[] byteData)
        {
            return SendMessage((Network.TCPGameServerCmds)iMsgID, byteData);
        }
    }
}
