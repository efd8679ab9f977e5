namespace GCloud
{
    /**
     *	支付系统初始化回调
     */
    public delegate void OnApolloPayInitHandle(Result result);
}
