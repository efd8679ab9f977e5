/*
 * Throttles login connection attempts by counting consecutive connect failures in a seven-step
 * state. The state is saved in PlayerPrefs together with the time of the last failure. Socket
 * events are handled on the main thread, where a failed connect moves the state up a step and a
 * success resets it. Each save recomputes the wait, and Update counts it down in unscaled seconds.
 * On creation the saved state and time are read back, so a wait carries over across restarts, and
 * callers read it through GetConnectLeftTime.
 */
using System;
using AldaRix.GameEngine.Logic;
using UnityEngine;
using AldaRix.GameEngine.Network;

/// <summary>
/// 请求连接限制
/// </summary>
public class ConnectStrategy : MonoBehaviour
{
    public const string CONNECTSTATE_STR = "ConnectState";  // 当前失败状态key
    public const string FAIL_TIME = "FailTime";             // 失败状态时间key
    TCPClient tcpClient; // 登录Ｓｏｃｋｅｔ
    public delegate void MethodDelegate();
    public MethodDelegate connectMethod;           // 当前连接方法
    SocketConnectEventHandler SocketConnect = null;

    static private ConnectStrategy _Instance;                                 // 唯一实例
    /// <summary>
    /// Order matters because the ordinal values 0 to 6 are compared and incremented. The first
    /// three failures give no wait, the next three give NORMAL_DELTA, and any later one gives
    /// STRICT_DELTA.
    /// </summary>
    enum ConnectState { None0, None1, None, Normal0, Normal1, Normal, Strict }; // 连接失败状态
    ConnectState curState;                                                    // 当前连接失败状态  
    public int NORMAL_DELTA = 10;                   // 常规限制时间
    public int STRICT_DELTA = 300;                  // 严格限制时间
    /// <summary>
    /// Seconds left before another connect is allowed. It can start negative after a restart, which
    /// GetConnectLeftTime reports as 0.
    /// </summary>
    float curLeftTime = -1;                // 当前限制剩余时间
    
    // 获取实例
    public static ConnectStrategy Instance
    {
        get
        {
            MUDebug.Log("获取连接限制");
            // Created lazily on first access, as a component on its own new GameObject.
            if (null == _Instance)
            {
                MUDebug.Log("创建登录连接限制");
                CreateConnectStrategy();
            }
            return _Instance;
        }
    }

    // 初始化
    public void InitConnectStrategy(TCPClient tcpClient)
    {
        this.tcpClient = tcpClient;
    }

    // 创建实例
    static public void CreateConnectStrategy()
    {
        GameObject go = new GameObject("ConnectStrategy");
        _Instance = go.AddComponent<ConnectStrategy>();

        int failTime = 0;
        _Instance.curState = _Instance.GetFailState(ref failTime);

        int currentTime = (int)(Global.GetCorrectLocalTime() / 1000);
        // Subtracts the seconds already passed since the saved failure from the wait for that
        // step. For example, Strict saved at 1000 and read at 1100 gives 300 - 100 = 200.
        _Instance.curLeftTime = _Instance.ProcessLeftTime() - (currentTime - failTime);
    }

    // 处理剩余时间
    int ProcessLeftTime() {
        if (curState <= ConnectState.None)
        {
            return 0;
        }
        else if (curState <= ConnectState.Normal)
        {
            return NORMAL_DELTA;
        }
        else if (curState >= ConnectState.Strict)
        {
            return STRICT_DELTA;
        }
        return 0;
    }
    
    // Socket回调
    public void ProcessSockect(object sender, MUSocketConnectEventArgs e)
    {
        // The work is queued to the main thread, so the state change and the PlayerPrefs writes
        // happen there and not on the calling thread.
        MainGame.QueueOnMainThread(delegate() 
        { 
            switch (e.NetSocketType)
            {
                case (int)SocketConnectEventType.eCONNECT:
                    {
                        // 如果连接请求服务端错误
                        if (e.Error == "Success")
                        {
                            // A connect that reports no error leaves the failure count unchanged;
                            // only eSUCCESS resets it.
                            return;
                        }
                        else
                        {
                            ProcessFailState(); 
                        }
                    }
                    break;
                case (int)SocketConnectEventType.eDISCONNECT:
                    break;

                case (int)SocketConnectEventType.eNET:
                    break;

                case (int)SocketConnectEventType.eRECONNECT:
                    break;

                case (int)SocketConnectEventType.eSUCCESS:
                    {
                        // A successful connection resets the count, so the next failure again
                        // starts with no wait.
                        curState = ConnectState.None0;
                        SaveFailState(curState);
                    }
                    break;

                default:
                    // Thrown inside the queued delegate, so it surfaces on the main thread.
                    throw new Exception("错误的Socket操作类型");
            }
        });
    }

    // 处理失败状态
    void ProcessFailState()
    {
        int addState = (int) curState;
        addState++;
        // Clamps at Strict, so repeated failures keep the longest wait. For example, Normal (5) +
        // 1 gives Strict (6), and Strict + 1 stays Strict.
        curState = (ConnectState)(addState < (int)ConnectState.Strict ? addState : (int)ConnectState.Strict);
        SaveFailState(curState);
    }
    
    // 获得连接限制剩余时间
    public float GetConnectLeftTime()
    {
        return _Instance.curLeftTime >= 0 ? _Instance.curLeftTime : 0;
    }
    
    // 保存失败状态
	void SaveFailState(ConnectState state)
    {
        PlayerPrefs.SetInt(CONNECTSTATE_STR, (int)state);
        if (state == ConnectState.None0)
        {
            // For None0 the wait is 0, so a stored fail time of 0 does not change the restored
            // wait.
            PlayerPrefs.SetInt(FAIL_TIME, 0);
        }
        else
        {
            // 当前运行秒数
            PlayerPrefs.SetInt(FAIL_TIME, (int)(Global.GetCorrectLocalTime() / 1000));
        }
        // Restarts the countdown from the full wait of the new step.
        curLeftTime = ProcessLeftTime();
    }

    // 获取失败状态
	ConnectState GetFailState(ref int failTime)
    {
        int intState = PlayerPrefs.GetInt(CONNECTSTATE_STR, 0);
        failTime = PlayerPrefs.GetInt(FAIL_TIME, 0);
        return (ConnectState)intState;
    }
	
    // 刷新限制状态
	void Update ()
    {
        // States up to None never count down, and the countdown stops once it reaches 0 or less.
        if (curLeftTime > 0 && ConnectState.None < curState)
        {
            //使用不受timeScale影响的delt
            curLeftTime -= Time.unscaledDeltaTime;
        }
    }
}
