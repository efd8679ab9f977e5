using System.Collections.Generic;

namespace AldaRix.GameEngine.Network
{
    /// <summary>
    /// Turns each received command into a socket event: commands listed in ProtoUnmarshalFuncs
    /// are unpacked into objectData, the others keep their bytes.
    /// </summary>
    public static class TCPCmdHandler
    {
        public static Dictionary<int, UnmarshalFun> ProtoUnmarshalFuncs;

        public static bool ProcessServerCmd(TCPClient client, int nID, byte[] data, int count)
        {
            return MUSocketConnectEventArgs.NotifyRecvDataStream(client, nID, data, count, false, client.Version);
        }
    }
}
