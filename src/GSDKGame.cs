using com.tencent.gsdk;
using UnityEngine;

#pragma warning disable 0169
/// <summary>
/// Every hook below has an empty body, so all calls are no-ops and their arguments, including
/// updateState and errorCode, are ignored. Callers can invoke them in any order without checks.
/// </summary>
public class GSDKGame
{
    /// <summary>
    /// SDK功能是否启动
    /// </summary>
    public const bool IS_ENABLE = false;
    /// <summary>
    /// log是否开启
    /// </summary>
    public const bool IS_ENABLE_LOG = false;

    /// <summary>
    /// 不更新
    /// </summary>
    public const byte UPDATE_STATE_NO_UPDATE = 0;
    /// <summary>
    /// 资源更新
    /// </summary>
    public const byte UPDATE_STATE_RESOURCES_UPDATE = 1;
    /// <summary>
    /// 整包更新
    /// </summary>
    public const byte UPDATE_STATE_PACKAGE_UPDATE = 2;
    /// <summary>
    /// 应用宝更新
    /// </summary>
    public const byte UPDATE_STATE_YING_YONG_BAO_UPDATE = 3;
    /// <summary>
    /// 其他
    /// </summary>
    public const byte UPDATE_STATE_OTHER = 4;

    /// <summary>
    /// Never read or written in this class; the 0169 warning is disabled around the class so this
    /// unused field compiles quietly.
    /// </summary>
    private static bool isRunStart;

    /// <summary>
    /// Left empty, so neither Start nor End sets isRunStart or calls into the performance service,
    /// even though IS_ENABLE is false.
    /// </summary>
    public static void Start()
    {
    }

    public static void End()
    {
    }

    /// <summary>
    /// 检查更新事件
    /// </summary>
    /// <param name="isSuccess">是否成功，成功填true；失败填false，errorCode填写错误码</param>
    /// <param name="errorCode">错误码</param>
    public static void CheckUpdateEvent(bool isSuccess, byte updateState, int errorCode = -1)
    {
    }

    /// <summary>
    /// 更新事件，同步资源或资源更新包
    /// </summary>
    /// <param name="isSuccess">是否成功，成功填true；失败填false，errorCode填写错误码</param>
    /// <param name="updateState">更新子状态</param>
    /// <param name="errorCode">错误码</param>
    public static void UpdateEvent(bool isSuccess, byte updateState, int errorCode = -1)
    {
    }


    /// <summary>
    /// 游戏选区页面请求服务器列表触发。发送一次
    /// </summary>
    /// <param name="isSuccess">是否成功，成功填true；失败填false，errorCode填写错误码</param>
    /// <param name="errorCode">错误码</param>
    public static void GetServerListEvent(bool isSuccess, int errorCode = -1)
    {
    }

    /// <summary>
    /// 【游戏选区】点击“进入游戏”时触发
    /// </summary>
    public static void ClickEnterGameEvent()
    {
    }

    /// <summary>
    /// “游戏首次进入游戏”时发送，比如首次创角完毕之后，进入主场景
    /// </summary>
    public static void FirstEnterGameEvent(bool isSuccess, int errorCode = -1)
    {
    }

    /// <summary>
    /// 用户是否切换角色，如切换服，供应链需要根据此做数据统计
    /// </summary>
    public static void Clear()
    {
    }

    /// <summary>
    /// Does nothing, regardless of IS_ENABLE_LOG; it does not forward to GSDKUtils.Logger.
    /// </summary>
    public static void Log(string message)
    {
    }
}
#pragma warning restore
