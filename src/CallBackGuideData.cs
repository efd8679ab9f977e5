/*
 * Holds static guide task data and the StartTime/EndTime ticks that LimitCallBack reads. Zero
 * times make it fall back to the tab's open flag.
 */
using Server.Data;
using System;
using Server;
using AldaRix.GameEngine.Network;
using AldaRix.GameEngine.Logic;

/// <summary>
/// 回归引导数据
/// </summary>
public class CallBackGuideData : IDisposable
{
    /// <summary>
    /// 任务Data
    /// </summary>
    public static TaskUiInfo taskData = null;
    public static long StartTime = 0;
    public static long EndTime = 0;
    public string bgStr = String.Empty;

    public CallBackGuideData()
    {

    }

    public void Dispose()
    {
        bgStr = String.Empty;
    }
}
