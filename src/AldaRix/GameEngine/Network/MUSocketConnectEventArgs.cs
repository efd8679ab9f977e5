/*
 * Wraps a received TCP command packet as event args and passes them to the client.
 * NotifyRecvDataStream does one of two things. If an unmarshal function is registered for the
 * command ID, it fills objectData with that function's result. Otherwise it copies the raw bytes,
 * and the fields property decodes them later as UTF-8 text split on ':', caching the result in the
 * base.
 */
namespace AldaRix.GameEngine.Network
{
    using System;
    using System.Text;
    using Server.Tools;

    public class MUSocketConnectEventArgs : SocketConnectEventArgs
    {
        /// <summary>
        /// Count of valid bytes in bytesData to decode. Only NotifyRecvDataStream sets it, through
        /// the object initializer.
        /// </summary>
        private int _bytecout = 0;
        public MUSocketConnectEventArgs()
        { }

        public new string[] fields
        {
            get
            {
                // The bytes are decoded only on the first read; after that base.fields is non-null
                // and the cached array is returned. For example, the bytes of "1:abc" with count 5
                // give ["1", "abc"].
                if (base.fields == null && this.bytesData != null)
                {
                    var str = new UTF8Encoding().GetString(this.bytesData, 0, this._bytecout);
                    base.fields = str.Split(':');
                }
                return base.fields;
            }
            set
            {
                base.fields = value;
            }
        }

        public new static bool NotifyRecvDataStream(TCPClient client, int nID, byte[] data, int count, bool isString = false, int version = 1)
        {
            byte[] bytes = null;
            string[] fields = null;

            UnmarshalFun ufun;
            // A registered unmarshal function takes precedence, and on that path bytesData stays
            // null, so fields yields null unless it is set.
            if (TCPCmdHandler.ProtoUnmarshalFuncs != null && TCPCmdHandler.ProtoUnmarshalFuncs.TryGetValue(nID, out ufun))
            {
                var e = new MUSocketConnectEventArgs()
                {
                    RemoteEndPoint = client.GetRemoteEndPoint(),
                    Error = "Success",
                    NetSocketType = (int)ENetSocketType.ENST_TCP,
                    CmdID = nID,
                    objectData = ufun(data, 0, count)
                };
                client.NotifyRecvData(e);

            }
            else
            {
                // Copying gives the args their own count bytes instead of referring to the
                // caller's data array.
                bytes = new byte[count];
                DataHelper.CopyBytes(bytes, 0, data, 0, count);

                var e = new MUSocketConnectEventArgs()
                            {
                                RemoteEndPoint = client.GetRemoteEndPoint(),
                                Error = "Success",
                                NetSocketType = (int)ENetSocketType.ENST_TCP,
                                CmdID = nID,
                                fields = fields,
                                bytesData = bytes,
                                _bytecout = count
                            };
                client.NotifyRecvData(e);
            }
            // Returns true on both paths.
            return true;
        }
    }
}
