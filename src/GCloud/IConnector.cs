namespace GCloud
{
    /**
     *		连接器服务
     */ 
    public interface IConnector : IServiceBase
    {
        /// <summary>
        /// Connect and Reconnect return a Result at once; outcomes that arrive later are raised
        /// through these events.
        /// </summary>
        event ConnectEventHandler ConnectEvent;				//连接开始
        event ReconnectEventHandler ReconnectEvent;         //重连
        event DisconnectEventHandler DisconnectEvent;		//服务器断开连接
        /// <summary>
        /// This handler carries no data, so it must pull the bytes itself with ReadData, just as
        /// the UDP handler uses ReadUdpData.
        /// </summary>
        event RecvedDataHandler RecvedDataEvent;			//收到数据
        event RecvedUdpDataHandler RecvedUdpDataEvent;      //收到UDP数据
        event ConnectorErrorEventHandler ErrorEvent;		//连接过程中发生的错误
        event RouteChangedEventHandler RouteChangedEvent;   //路由改变事件

        /// <summary>
        /// Read-only here; WriteData's len defaults to -1, and ReadData has an out form and a form
        /// that reuses a ref buffer.
        /// </summary>
        ConnectedInfo ConnectedInfo { get; }//连接信息

        /**
         *	连接是否成功
         *  
         *	@return 是否连接成功
         */
        bool Connected { get; }

        /**
         *	连接器初始化
         * 
         * 	@return 是否操作成功
         */
        Result Initialize(ConnectorInitInfoBase initInfo);

        /**
         *	连接服务器
         *	
         *	@return 是否操作成功
         */
        Result Connect(uint timeout=10);

        /**
        *	连接服务器
        *	
        *	@return 是否操作成功
        */
        Result Reconnect(uint timeout = 10);

        /**
         *	复位连接器
         */ 
        Result Disconnect();

        /**
         *	数据写入
         *	
         *	@return 是否操作成功
         */
        Result WriteData(byte[] data, RouteInfoBase routeInfo, int len = -1);

        /**
         *  数据读取
         *  
         *  @param buffer 缓冲区
         * 
         *  @return 是否操作成功
         */
        Result ReadData(out byte[] buffer);

        /**
         *  数据读取
         *  
         *  @param buffer 缓冲区
         *  @param realLength 实际读取长度
         * 
         *  @return 是否操作成功
         */
        Result ReadData(ref byte[] buffer, ref int realLength);

        /// <summary>
        /// 读取UDP数据
        /// </summary>
        /// <param name="buffer">读取到缓存区</param>
        Result ReadUdpData(out byte[] buffer);

        /**
         *  获取GAME最后停止的原因
         * 
         *  @return   result  停止原因
         *  @return   reason  停止原因的详细分类
         *  @return   excode  具体原因码
         */
        Result GetSessionStopReason(ref int result, ref int reason, ref int excode);

        /// <summary>
        /// ReportAccessToken操作
        /// </summary>
        Result ReportAccessToken(string accessToken, ulong expire);
    }
}
