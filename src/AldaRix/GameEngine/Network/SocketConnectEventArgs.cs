using System;
using System.Net;

namespace AldaRix.GameEngine.Network
{
    /// <summary>
    /// What a TCPClient reports: a connect result, a send error, a disconnect, or a command
    /// received (CmdID with its text fields or bytes, or the object its unmarshal function made).
    /// </summary>
    public class SocketConnectEventArgs : EventArgs
    {
        public EndPoint RemoteEndPoint;
        public string Error;
        public int NetSocketType;
        public int CmdID;
        public object objectData;
        public string[] fields;
        public byte[] bytesData;
        public string ErrorMsg;
        public bool ReturnStartPage;
        public bool ShowMsgBox;
    }
}
