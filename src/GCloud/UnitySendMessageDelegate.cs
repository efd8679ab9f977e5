using System;

namespace GCloud
{
    /**
     *	Unity数据下发回调函数
     */ 
    internal delegate void UnitySendMessageDelegate(IntPtr obj, IntPtr method, IntPtr msg);
}
