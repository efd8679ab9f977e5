namespace GCloud
{
    /**
     *	收到数据通知
     */
    public delegate void RecvedDataHandler();
}
