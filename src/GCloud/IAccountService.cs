namespace GCloud
{
    /**
     *	账户管理服务
     */
    public interface IAccountService : IServiceBase
    {
        /// <summary>
        /// Login, Logout and Reset return void, so their outcomes can reach callers only through
        /// these events; subscribe before calling them.
        /// </summary>
        event AccountInitializeHandle InitializeEvent;  //初始化回调事件
        event AccountLoginHandle LoginEvent;            //登录事件
        event AccountLogoutHandle LogoutEvent;          //登出事件
        event AccountResetHandle ResetEvent;            //重置事件
        /// <summary>
        /// The handler gets a Result and a list of tokens, each typed by TokenType.
        /// </summary>
        event RefreshAccessTokenHandler RefreshAtkEvent; // ATK刷新事件

        /**
         *	账户系统初始化
         *	
         *	@return 添加成功与否
         */
        bool Initialize(ApolloBufferBase initInfo);

        /**
         *	账户登陆
         *	
         *	@param 账户类型
         */
        void Login(ChannelType channel);

        /**
         *	账户登出
         */
        void Logout();

        /**
         *	用户信息数据获取
         *
         *  @param [out]账户信息存储
         *
         *	@return 函数是否执行成功
         */
        Result GetRecord(ref AccountInfo accountInfo);

		/**
		 * 	获取应用ID
		 * 
		 * 	@param 渠道
		 * 
		 *  @return 渠道包对应的APPID,若类型非法，则返回空
		 */
        string GetAppId(ChannelType platform);

		/**
		 * 	主动刷新ATK
		 */
        void RefreshAccessToken();

		/**
		 *	检查指定平台的客户端程序是否安装.
		 * 
		 *	@param 平台类别
		 * 
		 * 	@return 客户端程序安装情况
		 */
		bool IsPlatformInstalled(ChannelType platform);

		/**
		 * 	判断指定平台是否支持分享,收藏等API
		 * 
		 * 	@param 平台类别
		 * 
		 * 	@return 是否支持
		 */
		bool IsPlatformSupportApi(ChannelType platform);

		/**
		 *	清空登录状态. 
		 * 
		 * 	正常情况下，不需要调用该接口完成登录态清空.
		 * 	因为登录态错误时(如ATK过期), 会提示用户重新.
		 * 	如果玩家存在切换登录态的情况, 则需要重置.
		 */ 
        void Reset();
    }
}
