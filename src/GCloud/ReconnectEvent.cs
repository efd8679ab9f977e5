namespace GCloud
{
    /**
     *	断线重连回调函数
     */
    public delegate void ReconnectEventHandler(Result result);
}
