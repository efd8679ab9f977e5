/// <summary>
/// 调用功能方法封装函数
/// </summary>
public static class UtilityFunctions
{
    /// <summary>
    /// 显示报错日志
    /// </summary>
    public static void ShowErrorLog(string strMsg)
    {
        // Errors reach MUDebug.LogError only while MUDebug.IsOpenDebug is true; otherwise the
        // message is dropped.
        if (MUDebug.IsOpenDebug)
        {
            MUDebug.LogError(strMsg);
        }
    }

    /// <summary>
    /// SetObjActiveState
    /// </summary>
    public static void SetObjActiveState(UnityEngine.GameObject vObj, bool bActive)
    {
        // Unity's GameObject bool check rejects null and destroyed objects, and SetActive runs
        // only when the state actually changes.
        if (vObj && (vObj.activeSelf != bActive))
            vObj.SetActive(bActive);
    }


    /// <summary>
    /// 拼接字符串请最好不要使用copy系统中的方法
    /// 主要是需要减少事件有限的调用内存
    /// </summary>
    /// <param name="args">需要拼接的数组</param>
    public static string StringJoin(this string strValue, params string[] args)
    {
        System.Text.StringBuilder strFormat = new System.Text.StringBuilder();


        // strValue is a composite format string, so "{0}-{1}".StringJoin("a", "b") yields "a-b"; a
        // placeholder index past args throws FormatException.
        strFormat.AppendFormat(strValue, args);

        string s = strFormat.ToString();
        strFormat.Remove(0, strFormat.Length);
        strFormat = null;
        return s;

    }

}
