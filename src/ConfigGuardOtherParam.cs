/*
 * Looks up named string parameters and turns them into numbers, string arrays, int arrays, int
 * sets or double arrays. GetSystemParamByName loads Config/GuardOther.Xml once into s_xnd and
 * remembers each looked-up value in _CacheStr, and SetDataDirty drops both so the next call
 * reloads. Every typed getter except GetSystemParamIntArrayByName reads its text through
 * ConfigSystemParam.GetSystemParamByName, while the int-array getter uses this class's own lookup.
 * Each getter catches conversion exceptions, logs them and returns a fallback: -1 for integers, 0
 * for floating values, null for int and double arrays, and an empty array or set otherwise.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Logic;

/// <summary>
/// 守护其他配置参数
/// </summary>
public class ConfigGuardOtherParam
{
    /// <summary>
    /// Shared zero-length results that GetStringArray hands back when a parameter is missing, so
    /// callers get a non-null array without a new allocation each time.
    /// </summary>
    public static string[] StringArrayEmpty = new string[0];
    public static int[] IntArrayEmpty = new int[0];
    public static double[] DoubleArrayEmpty = new double[0];
    public static long[] LongArrayEmpty = new long[0];

    //配置XML数据表根节点
    static XmlNodeData s_xnd = null;
    /// <summary>
    /// Maps a parameter name to its looked-up string. Entries stay until SetDataDirty runs, so the
    /// XML is not read again for a name that is already cached.
    /// </summary>
    static Dictionary<string, string> _CacheStr = new Dictionary<string, string>();

    /// <summary>
    /// 清除缓存
    /// </summary>
    public static void SetDataDirty()
    {
        // Both must be cleared together. Clearing only the cache would reload from the old s_xnd,
        // and clearing only s_xnd would keep serving stale cached strings.
        s_xnd = null;
        _CacheStr.Clear();
    }
    /// <summary>
    /// 根据名称获取对应的系统配置参数
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static string GetSystemParamByName(string name, bool isCache = true)
    {
        try
        {
            string str;
            // A cache hit returns the stored string as it is, including a value that was stored as
            // empty.
            if (_CacheStr.TryGetValue(name, out str))
            {

            }
            else
            {
                // The XML root is loaded on the first cache miss and reused for every later
                // lookup.
                if (s_xnd == null)
                {
                    s_xnd = XmlDataManager.GetXmlData("Config/GuardOther.Xml");
                }
                str = s_xnd.GetSystemParamStr(name);
                // With isCache false, the value is read from the XML on each call and the cache is
                // left unchanged; a later cached call still adds it. Add is only reached after a
                // failed TryGetValue, so the key is not already present.
                if (isCache)
                {
                    _CacheStr.Add(name, str);
                }
            }
            return str;
        }
        catch (Exception ex)
        {
            // A null name makes TryGetValue throw ArgumentNullException. That exception, and any
            // failure while loading or reading, ends up here and yields String.Empty.
            MUDebug.LogError(ex.Message);
        }
        return String.Empty;
    }


    /// <summary>
    /// 将配置中的字符串转为分割数组
    /// </summary>
    /// <param name="name"></param>
    /// <param name="splits"></param>
    /// <returns></returns>
    public static string[] GetStringArray(string name, params char[] splits)
    {
        string str = ConfigSystemParam.GetSystemParamByName(name);
        // A missing or empty value returns the shared empty array, not null.
        if (string.IsNullOrEmpty(str))
        {
            return StringArrayEmpty;
        }
        try
        {
            // When no separators are passed, String.Split splits on whitespace; with ',' the value
            // "a,b" yields ["a","b"].
            return str.Split(splits);
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为整型时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return ConfigGuardOtherParam.StringArrayEmpty;
    }

    /// <summary>
    ///  根据名称获取对应的系统配置参数（整型）
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static long GetSystemParamIntByName(string name)
    {
        string str = ConfigSystemParam.GetSystemParamByName(name);
        if (string.IsNullOrEmpty(str))
        {
            // -1 is both the missing result and the failure result, so a parameter set to -1
            // cannot be told apart from an absent one.
            return -1;
        }
        try
        {
            long val = str.SafeToInt64();
            return val;
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为整型时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return -1;
    }
    /// <summary>
    ///  根据名称获取对应的系统配置参数（整型）
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Int32 GetSystemParamIntNumByName(string name)
    {
        string str = ConfigSystemParam.GetSystemParamByName(name);
        if (string.IsNullOrEmpty(str))
        {
            return -1;
        }
        try
        {
            Int32 val = str.SafeConvertToInt32();
            return val;
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为整型时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return -1;
    }

    /// <summary>
    /// 根据名称获取对应的系统配置参数（浮点）
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static double GetSystemParamDoubleByName(string name)
    {
        string str = ConfigSystemParam.GetSystemParamByName(name);
        if (string.IsNullOrEmpty(str))
        {
            // 0 is returned both for a missing value and on conversion failure.
            return 0;
        }
        try
        {
            double val = str.SafeConvertToDouble();
            return val;
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为浮点型时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return 0;
    }
    /// <summary>
    /// 根据名称获取对应的系统配置参数（浮点）
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static float GetSystemParamFloatByName(string name)
    {
        string str = ConfigSystemParam.GetSystemParamByName(name);
        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }
        try
        {
            float val = str.SafeConvertToFloat();
            return val;
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为浮点型时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return 0;
    }


    //-------------------------------------------------------------------------------------------------------------------
    /// <summary>
    /// 根据名称获取对应的系统配置参数（整型数组）
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static int[] GetSystemParamIntArrayByName(string name,char splitChar = ',')
    {
        string str = string.Empty;
        try
        {
            int[] vecArray = null;
            str = GetSystemParamByName(name);
            if (!string.IsNullOrEmpty(str))
            {
                // Only the outer whitespace is trimmed, and each piece goes to
                // Global.SafeConvertToInt32 as split. For example, "1,2,3" gives [1,2,3], and
                // "1,2," gives three entries, the last one converted from an empty string.
                str = str.Trim();
                string[] vecStr = str.Split(splitChar);
                vecArray = new int[vecStr.Length];
                for (int i = 0; i < vecStr.Length; i++)
                {
                    int value = Global.SafeConvertToInt32(vecStr[i]);
                    vecArray[i] = value;
                }
            }
            // vecArray stays null when the parameter is missing or empty, so callers must handle
            // null rather than an empty array.
            return vecArray;
        }
        catch (Exception ex)
        {
            MUDebug.LogException(ex);
        }
        return null;
    }
    /// <summary>
    /// 根据名称获取对应的系统配置参数（整型HashSet）
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static HashSet<int> GetSystemParamIntSetByName(string name,char splitChar1 = ',')
    {
        // The set is created before the try, so a caller always gets a set. If a conversion throws
        // midway, the values added before the failure are kept.
        HashSet<int> hashSet = new HashSet<int>();
        string str = string.Empty;
        try
        {
            str = ConfigSystemParam.GetSystemParamByName(name);
            if (!string.IsNullOrEmpty(str))
            {
                str = str.Trim();
                string[] vecStr = str.Split(splitChar1);
                for (int idx = 0; idx < vecStr.Length; idx++)
                {
                    // Repeated values collapse into one, so "3,3,5" gives {3, 5}.
                    hashSet.Add(Global.SafeConvertToInt32(vecStr[idx]));
                }
            }
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为HashSet<int>时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return hashSet;
    }
    /// <summary>
    /// 根据名称获取对应的系统配置参数（浮点型数组）
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static double[] GetSystemParamDoubleArrayByName(string name)
    {
        string str = null;
        try
        {
            double[] vecArray = null;
            str = ConfigSystemParam.GetSystemParamByName(name);
            if (!string.IsNullOrEmpty(str))
            {
                str = str.Trim();
                // Unlike the int versions, this one always splits on ',' and takes no separator
                // argument.
                string[] vecStr = str.Split(',');
                vecArray = new double[vecStr.Length];
                for (int i = 0; i < vecStr.Length; i++)
                {
                    double value = vecStr[i].SafeConvertToDouble();
                    vecArray[i] = value;
                }
            }
            return vecArray;
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为整型时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return null;
    }
}
