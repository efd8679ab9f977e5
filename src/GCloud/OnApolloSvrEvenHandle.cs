namespace GCloud
{
    /**
     *	支付事件回调
     */
    public delegate void OnApolloPaySvrEvenHandle(ApolloBufferBase payResponseInfo);
}
