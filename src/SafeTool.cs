/*
 * Routes field updates and reads to per-type log objects held in one static dictionary keyed by a
 * SafeLogType byte. Init must run first: it fills the dictionary from SafeLogRegister.RegisterAll,
 * and until then every accessor logs an error and returns an empty, zero or false result. Public
 * Set, Add, SetMax and SetMin calls go through the private _LogEvent overloads, which look up the
 * log object and pick its method by the SafeLogEvent value. Destroy tears each log object down and
 * nulls the dictionary, so Init must be called again before further use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;


public class SafeTool {
    //日志总是开关
    public const bool IS_ENABLE = true;
    //日志是否以debug形式覆盖
    public const bool LOG_FORMAT_IS_DEBUG = false;

    /// <summary>
    /// The records by what they count: level is a round's, kept in SafeSecRoundEndFlow.
    /// </summary>
    public enum SafeEventTypeEnum : byte
    {
        /// <summary>
        /// Casting SafeEventTypeEnum.level to byte gives 2, the same key as SafeSecRoundEndFlow, so
        /// it can be passed directly as a logType to the methods below.
        /// </summary>
        level = SafeLogType.SafeSecRoundEndFlow,
    }

    /// <summary>
    /// 保存所有日志对象
    /// </summary>
    private static Dictionary<byte, SafeLogBase> dictAllLogObj = null;

    /// <summary>
    /// 初始化，注册所有日志对象
    /// </summary>
    public static void Init() {
        // The guard makes Init idempotent: a second call keeps the existing log objects and their
        // recorded values rather than registering new ones.
        if (dictAllLogObj == null) {
            dictAllLogObj = SafeLogRegister.RegisterAll();
        }
    }
    /// <summary>
    /// 设置日志
    /// </summary>
    /// <param name="logType">Log type.</param>
    /// <param name="fieldName">Field name.</param>
    /// <param name="value">Value.</param>
    public static void SetEvent(byte logType, string fieldName, string value) {
        _LogEvent(logType, fieldName, value, SafeLogEvent.Set);
    }

    public static void SetEvent(byte logType, string fieldName, int value) {
        _LogEvent(logType, fieldName, value, SafeLogEvent.Set);
    }

    public static void SetEvent(byte logType, string fieldName, long value) {
        _LogEvent(logType, fieldName, value, SafeLogEvent.Set);
    }

    public static void AddEvent(byte logType, string fieldName, string value) {
        _LogEvent(logType, fieldName, value, SafeLogEvent.Add);
    }

    /// <summary>
    /// With the default value, AddEvent(type, "kills") adds 1, so a counter can be bumped without
    /// passing a number.
    /// </summary>
    public static void AddEvent(byte logType, string fieldName, int value = 1) {
        _LogEvent(logType, fieldName, value, SafeLogEvent.Add);
    }

    public static void AddEvent(byte logType, string fieldName, long value) {
        _LogEvent(logType, fieldName, value, SafeLogEvent.Add);
    }

    public static void SetMaxVal(byte logType, string fieldName, int value) {
        _LogEvent(logType, fieldName, value, SafeLogEvent.SetMax);
    }

    public static void SetMaxVal(byte logType, string fieldName, long value) {
        _LogEvent(logType, fieldName, value, SafeLogEvent.SetMax);
    }

    public static void SetMinVal(byte logType, string fieldName, int value) {
        _LogEvent(logType, fieldName, value, SafeLogEvent.SetMin);
    }

    public static void SetMinVal(byte logType, string fieldName, long value) {
        _LogEvent(logType, fieldName, value, SafeLogEvent.SetMin);
    }

    /// <summary>
    /// 获取日志字段值
    /// </summary>
    /// <returns>The event.</returns>
    /// <param name="logType">Log type.</param>
    /// <param name="fieldName">Field name.</param>
    public static string GetStringEvent(byte logType, string fieldName) {
        if (dictAllLogObj == null) {
            UnityEngine.Debug.LogError("未初始化，请调用SafeTool.Init ();");
            return string.Empty;
        }

        SafeLogBase logBase;
        // An unregistered logType is not reported: it returns the empty string silently, unlike
        // the missing-Init case, which logs an error.
        if (!dictAllLogObj.TryGetValue(logType, out logBase)) {
            return string.Empty;
        }

        return logBase.GetStringEvent(fieldName);
    }

    public static int GetIntEvent(byte logType, string fieldName) {
        if (dictAllLogObj == null) {
            UnityEngine.Debug.LogError("未初始化，请调用SafeTool.Init ();");
            return 0;
        }

        SafeLogBase logBase;
        if (!dictAllLogObj.TryGetValue(logType, out logBase)) {
            return 0;
        }

        return logBase.GetIntEvent(fieldName);
    }

    public static long GetLongEvent(byte logType, string fieldName) {
        if (dictAllLogObj == null) {
            UnityEngine.Debug.LogError("未初始化，请调用SafeTool.Init ();");
            return 0;
        }

        SafeLogBase logBase;
        if (!dictAllLogObj.TryGetValue(logType, out logBase)) {
            return 0;
        }

        return logBase.GetLongEvent(fieldName);
    }

    public static void SetFieldNameNull(byte logType, string fieldName) {
        if (dictAllLogObj == null) {
            UnityEngine.Debug.LogError("未初始化，请调用SafeTool.Init ();");
            return;
        }

        SafeLogBase logBase;
        if (!dictAllLogObj.TryGetValue(logType, out logBase)) {
            return;
        }

        logBase.SetFieldNameNull(fieldName);
    }

    /// <summary>
    /// 获取日志打印格式
    /// </summary>
    /// <returns>The string.</returns>
    /// <param name="logType">Log type.</param>
    public static string ToString(byte logType) {
        if (dictAllLogObj == null) {
            UnityEngine.Debug.LogError("未初始化，请调用SafeTool.Init ();");
            return string.Empty;
        }

        SafeLogBase logBase;
        if (!dictAllLogObj.TryGetValue(logType, out logBase)) {
            return string.Empty;
        }
        // The false argument is passed straight to the log object's ToString; this static
        // ToString(byte) is an overload taking a type key and does not override object.ToString.
        string logStr = logBase.ToString(false);
        return logStr;
    }

    /// <summary>
    /// 清除日志
    /// </summary>
    public static bool ClearLogEvent(byte logType) {
        if (dictAllLogObj == null) {
            UnityEngine.Debug.LogError("未初始化，请调用SafeTool.Init ();");
            return false;
        }

        SafeLogBase logBase;
        if (!dictAllLogObj.TryGetValue(logType, out logBase)) {
            return false;
        }

        // Returns whatever the log object's ClearEvent reports; false also comes back when Init
        // has not run or the type is not registered.
        return logBase.ClearEvent();
    }

    public static bool ClearLogEvent() {
        if (dictAllLogObj == null) {
            UnityEngine.Debug.LogError("未初始化，请调用SafeTool.Init ();");
            return false;
        }

        // The loop keeps going after a failure so every registered log is still cleared; ret can
        // only drop to false, so one failing ClearEvent makes the whole result false, while an
        // empty registry yields true.
        var ita = dictAllLogObj.GetEnumerator();
        bool ret = true;
        while (ita.MoveNext()) {
            var val = ita.Current.Value;
            bool retRet = val.ClearEvent();
            if (!retRet) {
                ret = retRet;
            }
        }

        return ret;
    }

    public static void Destroy() {
        if (dictAllLogObj == null) {
            UnityEngine.Debug.LogError("未初始化，请调用SafeTool.Init ();");
            return;
        }

        var ita = dictAllLogObj.GetEnumerator();
        while (ita.MoveNext()) {
            var val = ita.Current.Value;
            val.Destroy();
        }
        // After clearing and nulling, every accessor logs the not-initialised error until Init
        // builds a new registry, and a second Destroy in a row logs that error too.
        dictAllLogObj.Clear();
        dictAllLogObj = null;
    }

    #region --常用的日志管理

    /// <summary>
    /// 保存指定日志为字符串
    /// </summary>
    /// <param name="logType">Log type.</param>
    /// <param name="fieldName">Field name.</param>
    /// <param name="value">Value.</param>
    /// <param name="events">Events.</param>
    private static void _LogEvent(byte logType, string fieldName, string value, SafeLogEvent events) {
        // Both guards return before the events dispatch, so an update made before Init or aimed at
        // an unregistered type is dropped, not kept for later.
        if (dictAllLogObj == null) {
            UnityEngine.Debug.LogError("未初始化，请调用SafeTool.Init ();");
            return;
        }

        SafeLogBase logBase;
        if (!dictAllLogObj.TryGetValue(logType, out logBase)) {
            return;
        }

        // The string overload acts only on Add and Set; any other SafeLogEvent value passes
        // through without touching the log object.
        if (events == SafeLogEvent.Add) {
            logBase.AddEvent(fieldName, value);
        } else if (events == SafeLogEvent.Set) {
            logBase.SetEvent(fieldName, value);
        }
    }

    /// <summary>
    /// Maps Add, Set, SetMax and SetMin to the matching log object method; for example,
    /// SetMaxVal(type, "score", 50) arrives here with SetMax and calls SetMaxEvent("score", 50).
    /// </summary>
    private static void _LogEvent(byte logType, string fieldName, int value, SafeLogEvent events) {
        if (dictAllLogObj == null) {
            UnityEngine.Debug.LogError("未初始化，请调用SafeTool.Init ();");
            return;
        }

        SafeLogBase logBase;
        if (!dictAllLogObj.TryGetValue(logType, out logBase)) {
            return;
        }

        if (events == SafeLogEvent.Add) {
            logBase.AddEvent(fieldName, value);
        } else if (events == SafeLogEvent.Set) {
            logBase.SetEvent(fieldName, value);
        } else if (events == SafeLogEvent.SetMax) {
            logBase.SetMaxEvent(fieldName, value);            
        } else if (events == SafeLogEvent.SetMin) {
            logBase.SetMinEvent(fieldName, value);
        }
    }

    private static void _LogEvent(byte logType, string fieldName, long value, SafeLogEvent events) {
        if (dictAllLogObj == null) {
            UnityEngine.Debug.LogError("未初始化，请调用SafeTool.Init ();");
            return;
        }

        SafeLogBase logBase;
        if (!dictAllLogObj.TryGetValue(logType, out logBase)) {
            return;
        }

        if (events == SafeLogEvent.Add) {
            logBase.AddEvent(fieldName, value);
        } else if (events == SafeLogEvent.Set) {
            logBase.SetEvent(fieldName, value);
        }
    }

    #endregion
}
