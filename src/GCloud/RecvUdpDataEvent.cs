namespace GCloud
{
    /// <summary>
    /// 收到UDP数据通知
    /// </summary>
    public delegate void RecvedUdpDataHandler();
}
