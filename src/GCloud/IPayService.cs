using System;

namespace GCloud
{
    /**
     *	支付服务
     */
    public interface IPayService : IServiceBase
    {
        /// <summary>
        /// PayEvent delivers the response as an ApolloBufferBase; ClearPayEvent removes its
        /// handlers.
        /// </summary>
        event OnApolloPaySvrEvenHandle PayEvent;	// 支付事件
        event OnApolloPayInitHandle InitializeEvent; // 初始完成支付系统化事件

        /**
         *	账户支付系统初始化
         *	
         *	@return 初化始结果
         */
        bool Initialize(ApolloBufferBase initInfo);

        /**
         *	付款
         *	
         *	@return 支付结果
         */
        bool Pay(ActionBufferBase payInfo);

        /**
         *	付款动作
         */
        void Action(ActionBufferBase info,ActionDelegate callback);

        /**
         *	移除支付事件
         */
        void ClearPayEvent();

        /**
         *	析构支付系统化
         *	
         *	@return 析构结果
         */
        bool Dipose();

        /// <summary>
        /// 获取支付扩展服务
        /// </summary>
        /// <returns>扩展服务接口</returns>
        IExtendPayServiceBase GetExtendService();
    }
}
