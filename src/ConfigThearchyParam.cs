/*
 * Serves named system parameters from the Config/ZhongShenConfig.Xml table, either as raw strings
 * or parsed into numbers, arrays, sets and dictionaries. GetSystemParamByName supplies the raw
 * strings. It checks a string cache, which InitData can fill in bulk, and otherwise loads the XML
 * data once and reads the named parameter. The typed getters call it with caching off and store
 * their parsed result in a second cache keyed by the same name, so each name is parsed once.
 * SetDataDirty clears both caches and the loaded data. All state is static and shared by every
 * caller.
 */
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Logic;
using Mellalia.Xml;
using UnityEngine;

public class ConfigThearchyParam
{
    /// <summary>
    /// GetStringArray returns this one shared instance for a missing or empty value, and never puts
    /// it in the cache.
    /// </summary>
    public static string[] StringArrayEmpty = new string[0];

    /// <summary>
    /// 整型数组为空的时候的共享变量，请注意如果判断是否存在，不然会误判
    /// </summary>
    public static int[] IntArrayEmpty = new int[0];
    /// <summary>
    /// 浮点数组为空的时候的共享变量，请注意如果判断是否存在，不然会误判
    /// </summary>
    public static double[] DoubleArrayEmpty = new double[0];

    /// <summary>
    /// 长整型数组为空的时候的共享变量，请注意如果判断是否存在，不然会误判
    /// </summary>
    public static long[] LongArrayEmpty = new long[0];

    /// <summary>
    /// Holds parsed values by parameter name, boxed as object; each getter casts the cached object
    /// back to its own type, so a given name must always be read through the same getter. A getter
    /// caches only after it has parsed the whole value. Empty values and failures are therefore
    /// looked up again on every call.
    /// </summary>
    private static Dictionary<string, object> _CachingSystemParams = new Dictionary<string, object>(); //这里加入缓存的系统参数

    /// <summary>
    /// Loaded on the first cache miss in GetSystemParamByName or on the first GetKeyValueDict call,
    /// then reused until SetDataDirty resets it.
    /// </summary>
    private static XmlNodeData s_xnd = null;

    /// <summary>
    /// Raw value strings by name, filled by InitData or by GetSystemParamByName when isCache is
    /// true.
    /// </summary>
    private static Dictionary<string, string> _CacheStr = new Dictionary<string, string>();

    /// <summary>
    /// Reloads nothing itself; the next getter call reloads the table and parses values again.
    /// </summary>
    public static void SetDataDirty()
    {
        s_xnd = null;
        _CacheStr.Clear();
        _CachingSystemParams.Clear();
    }

    /// <summary>
    /// Splits val on the given chars; an exception, such as from a null val, is logged and null is
    /// returned.
    /// </summary>
    static string[] ParseToStringArray(string val, params char[] split)
    {
        try
        {
            string[] strArr = val.Split(split);
            return strArr;
        }
        catch (Exception e)
        {
            MUDebug.LogError(e.ToString());
        }
        return null;
    }

    /// <summary>
    /// Every piece goes through int.Parse, so a single bad or empty piece, as in "1,,2", logs the
    /// error and makes the whole result null.
    /// </summary>
    static int[] ParseToIntArray(string val, params char[] split)
    {
        try
        {
            string[] strArr = val.Split(split);
            int[] intArr = new int[strArr.Length];
            for (int i = 0; i < strArr.Length; i++)
            {
                intArr[i] = int.Parse(strArr[i]);
            }
            return intArr;
        }
        catch (Exception e)
        {
            MUDebug.LogError(e.ToString());
        }
        return null;
    }

    /// <summary>
    /// Unlike the array parsers, it returns the set on failure, holding the pieces parsed before
    /// the bad one: "1,x,3" gives {1}. Repeated numbers collapse into one entry.
    /// </summary>
    static System.Collections.Generic.HashSet<int> ParseToIntSet(string val, params char[] split)
    {
        System.Collections.Generic.HashSet<int> setInt = new System.Collections.Generic.HashSet<int>();
        try
        {
            string[] strArr = val.Split(split);
            for (int i = 0; i < strArr.Length; i++)
            {
                setInt.Add(int.Parse(strArr[i]));
            }
        }
        catch (Exception e)
        {
            MUDebug.LogError(e.ToString());
        }
        return setInt;
    }

    /// <summary>
    /// Same rule as ParseToIntArray, using double.Parse: any piece that fails to parse makes the
    /// result null.
    /// </summary>
    static double[] ParseToDoubleArray(string val, params char[] split)
    {
        try
        {
            string[] strArr = val.Split(split);
            double[] intArr = new double[strArr.Length];
            for (int i = 0; i < strArr.Length; i++)
            {
                intArr[i] = double.Parse(strArr[i]);
            }
            return intArr;
        }
        catch (Exception e)
        {
            MUDebug.LogError(e.ToString());
        }
        return null;
    }

    /// <summary>
    /// Same rule as ParseToIntArray, using long.Parse: any piece that fails to parse makes the
    /// result null.
    /// </summary>
    static long[] ParseToLongArray(string val, params char[] split)
    {
        try
        {
            string[] strArr = val.Split(split);
            long[] strLong = new long[strArr.Length];
            for (int i = 0; i < strArr.Length; i++)
            {
                strLong[i] = long.Parse(strArr[i]);
            }
            return strLong;
        }
        catch (Exception e)
        {
            MUDebug.LogError(e.ToString());
        }
        return null;
    }

    /// <summary>
    /// Reads every Param element of the table from the GameRes asset bundle in one pass; if the
    /// load returns null, the string cache is left as it was.
    /// </summary>
    public static void InitData()
    {
        var xXmlSystemParams = TableUtil.LoadXElementFromAssetBundle("Config/ZhongShenConfig.Xml", "GameRes");
        if (null == xXmlSystemParams)
        {
            return;
        }

        // Stores the raw Value string under each Name, as GetSystemParamByName caches it. Dictionary.Add
        // throws on a duplicate Name or on a name already cached, which stops the load.
        List<XElement> lParams = xXmlSystemParams.ElementsList("Param");
        for (int i = 0; i < lParams.Count; i++)
        {
            var temData = lParams[i];
            String key = temData.GetAttributeStr("Name");
            String value = temData.GetAttributeStr("Value");
            _CacheStr.Add(key, value);
        }
    }

    public static void PreLoad()
    {
        // InitData runs only while the string cache is empty, so after any getter has cached a string
        // this does nothing.
        if (_CacheStr.Count == 0)
        {
            InitData();
        }
    }

    /// <summary>
    /// Returns the raw string for a name, first from _CacheStr, even when isCache is false, and
    /// otherwise from the loaded XML data. Any exception, including one thrown while loading, is
    /// logged and gives string.Empty, which every typed getter treats as a missing value.
    /// </summary>
    public static string GetSystemParamByName(string name, bool isCache = true)
    {
        try
        {
            string paramStr;
            //读取缓存中的参数
            if (_CacheStr.TryGetValue(name, out paramStr))
            {
            }
            else
            {
                // Loaded once and shared with GetKeyValueDict until SetDataDirty sets it back to
                // null.
                if (s_xnd == null)
                {
                    s_xnd = XmlDataManager.GetXmlData("Config/ZhongShenConfig.Xml");
                }
                paramStr = s_xnd.GetSystemParamStr(name);
                // The typed getters pass false because they cache the parsed form in
                // _CachingSystemParams instead of the string.
                if (isCache)
                {
                    //添加到缓存中
                    _CacheStr.Add(name, paramStr);
                }
            }
            return paramStr;
        }
        catch (Exception ex)
        {
            MUDebug.LogError(ex.Message);
        }
        return string.Empty;
    }

    /// <summary>
    /// Skips both caches, so every call goes to ParseAttr on the loaded data.
    /// </summary>
    public static Dictionary<string, string> GetKeyValueDict(string name)
    {
        if (s_xnd == null)
        {
            s_xnd = XmlDataManager.GetXmlData("Config/ZhongShenConfig.Xml");
        }
        return s_xnd.ParseAttr(name);
    }

    /// <summary>
    /// 取得系统参数字符串列表(以指定字符分隔)
    /// </summary>
    public static string[] GetStringArray(string name, params char[] splits)
    {
        // Splits the raw value without trimming, so " a,b" keeps its leading space. When no split
        // chars are given, string.Split splits on whitespace. The resulting array is cached, and
        // later callers get that same instance.
        object val = null;
        if (_CachingSystemParams.TryGetValue(name, out val) && val != null)
        {
            return (string[])val;
        }
        string str = GetSystemParamByName(name, false);
        // An empty or absent value returns the shared StringArrayEmpty and is not cached, so the
        // lookup repeats on the next call.
        if (string.IsNullOrEmpty(str))
        {
            return StringArrayEmpty;
        }
        try
        {
            string[] targetArr = str.Split(splits);
            _CachingSystemParams.Add(name, targetArr);
            return targetArr;
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为整型时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return StringArrayEmpty;
    }

    /// <summary>
    /// 取得系统参数长整形值
    /// </summary>
    public static long GetSystemParamIntByName(string name)
    {
        // Parses with SafeToInt64 and caches a boxed long. An empty value returns -1 and is not
        // cached, so callers see -1 both for a missing value and for a stored -1.
        object val = null;
        if (_CachingSystemParams.TryGetValue(name, out val) && val != null)
        {
            return (long)val;
        }
        string str = GetSystemParamByName(name, false);
        if (string.IsNullOrEmpty(str))
        {
            return -1;
        }
        try
        {
            long tem = str.SafeToInt64();
            _CachingSystemParams.Add(name, tem);
            return tem;
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为整型时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return -1;
    }

    /// <summary>
    /// 取得系统参数整形值
    /// </summary>
    public static int GetSystemParamIntNumByName(string name)
    {
        // Same flow as GetSystemParamIntByName, except that SafeConvertToInt32 does the parsing
        // and the cached value is a boxed int.
        object val = null;
        if (_CachingSystemParams.TryGetValue(name, out val) && val != null)
        {
            return (int)val;
        }
        string str = GetSystemParamByName(name, false);
        if (string.IsNullOrEmpty(str))
        {
            return -1;
        }
        try
        {
            int tem = str.SafeConvertToInt32();
            _CachingSystemParams.Add(name, tem);
            return tem;
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为整型时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return -1;
    }

    /// <summary>
    /// 取得系统参数双精度浮点值
    /// </summary>
    public static double GetSystemParamDoubleByName(string name)
    {
        // Returns 0 rather than -1 for an empty value; a parsed value is cached as a boxed double.
        object val = null;
        if (_CachingSystemParams.TryGetValue(name, out val) && val != null)
        {
            return (double)val;
        }
        string str = GetSystemParamByName(name, false);
        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }
        try
        {
            double tem = str.SafeConvertToDouble();
            _CachingSystemParams.Add(name, tem);
            return tem;
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为浮点型时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return 0;
    }

    /// <summary>
    /// 取得系统参数浮点值
    /// </summary>
    public static float GetSystemParamFloatByName(string name)
    {
        // Float counterpart of the double getter: SafeConvertToFloat is given 0, and an empty
        // value also returns 0.
        object val = null;
        if (_CachingSystemParams.TryGetValue(name, out val) && val != null)
        {
            return (float)val;
        }
        string str = GetSystemParamByName(name, false);
        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }
        try
        {
            float tem = str.SafeConvertToFloat(0);
            _CachingSystemParams.Add(name, tem);
            return tem;
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为浮点型时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return 0;
    }

    /// <summary>
    /// 取得系统参数整形数组
    /// </summary>
    public static int[] GetSystemParamIntArrayByName(string name, char splitChar = ',')
    {
        // Trims the whole string before splitting, so " 1,2 " gives [1, 2], though inner pieces
        // such as " 2" in "1, 2" reach Global.SafeConvertToInt32 untrimmed. An empty value returns
        // null rather than IntArrayEmpty, and nothing is cached.
        object val = null;
        //由于缓存中可能还有其他组合类型，这儿还是返回Object
        if (_CachingSystemParams.TryGetValue(name, out val) && val != null)
        {
            return (int[])val;
        }

        string str = string.Empty;
        try
        {
            int[] tem = null;
            str = GetSystemParamByName(name, false);
            if (!string.IsNullOrEmpty(str))
            {
                str = str.Trim();
                string[] strValue = str.Split(splitChar);
                tem = new int[strValue.Length];
                for (int i = 0; i < strValue.Length; i++)
                {
                    int itemVal = Global.SafeConvertToInt32(strValue[i]);
                    tem[i] = itemVal;
                }
                // Caching happens only after every piece is converted, so an exception inside the
                // loop leaves nothing cached and returns null.
                _CachingSystemParams.Add(name, tem);
            }
            return tem;
        }
        catch (Exception ex)
        {
            MUDebug.LogException(ex);
        }
        return null;
    }

    /// <summary>
    /// 取得系统参数整型集合
    /// </summary>
    public static System.Collections.Generic.HashSet<int> GetSystemParamIntSetByName(string name, char splitChar1 = ',')
    {
        // Always returns a set: a fresh empty set when the value is missing, or the partly filled
        // set if an exception occurs, and neither of these is cached. Repeated numbers collapse,
        // so "3,3,4" gives {3, 4}.
        object val = null;
        if (_CachingSystemParams.TryGetValue(name, out val) && val != null)
        {
            return (System.Collections.Generic.HashSet<int>)val;
        }
        System.Collections.Generic.HashSet<int> resultData = new System.Collections.Generic.HashSet<int>();
        string str = string.Empty;
        try
        {
            str = GetSystemParamByName(name, false);
            if (!string.IsNullOrEmpty(str))
            {
                str = str.Trim();
                string[] strValue = str.Split(splitChar1);
                for (int i = 0; i < strValue.Length; i++)
                {
                    resultData.Add(Global.SafeConvertToInt32(strValue[i]));
                }
                _CachingSystemParams.Add(name, resultData);
            }
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为HashSet<int>时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return resultData;
    }

    /// <summary>
    /// 取得格式为"1,2,3|4,5,6"的整型词组
    /// </summary>
    public static Dictionary<int, int[]> GetSystemParamIntDictByName(string name, char splitChar1 = '|', char splitChar2 = ',')
    {
        // Keys are group positions, not values taken from the string: "1,2,3|4,5,6" gives {0:
        // [1,2,3], 1: [4,5,6]}. Each key is resultData.Count just before the Add, so keys run
        // 0..n-1 in string order and never collide.
        object val = null;
        //由于缓存中可能还有其他组合类型，这儿还是返回Object
        if (_CachingSystemParams.TryGetValue(name, out val) && val != null)
        {
            return (Dictionary<int, int[]>)val;
        }
        Dictionary<int, int[]> resultData = new Dictionary<int, int[]>();
        string str = string.Empty;
        try
        {
            int[] tem = null;
            str = GetSystemParamByName(name, false);
            if (!string.IsNullOrEmpty(str))
            {
                str = str.Trim();
                string[] strs = str.Split(splitChar1);
                foreach (var strValue in strs)
                {
                    string[] attrValue = strValue.Split(splitChar2);
                    tem = new int[attrValue.Length];
                    for (int i = 0; i < attrValue.Length; i++)
                    {
                        int itemVal = Global.SafeConvertToInt32(attrValue[i]);
                        tem[i] = itemVal;
                    }

                    resultData.Add(resultData.Count, tem);
                }
                _CachingSystemParams.Add(name, resultData);
            }
            return resultData;
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为Dictionary<int, int[]>时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return resultData;
    }

    /// <summary>
    /// 取得格式为"1,2,3|4,5,6"的浮点词组
    /// </summary>
    public static Dictionary<int, double[]> GetSystemParamIntDoubleDictByName(string name, char splitChar1 = '|', char splitChar2 = ',')
    {
        // Keys each group by its first number, cast to int, and that number also stays as element
        // 0: "1.5,2|3,4" gives {1: [1.5, 2], 3: [3, 4]}. A missing value returns an empty
        // dictionary that is not cached.
        object val = null;
        //由于缓存中可能还有其他组合类型，这儿还是返回Object
        if (_CachingSystemParams.TryGetValue(name, out val) && val != null)
        {
            return (Dictionary<int, double[]>)val;
        }
        Dictionary<int, double[]> resultData = new Dictionary<int, double[]>();
        string str = string.Empty;
        try
        {
            double[] tem = null;
            str = GetSystemParamByName(name, false);
            if (!string.IsNullOrEmpty(str))
            {
                str = str.Trim();
                string[] strs = str.Split(splitChar1);
                foreach (var strValue in strs)
                {
                    string[] attrValue = strValue.Split(splitChar2);
                    tem = new double[attrValue.Length];
                    for (int i = 0; i < attrValue.Length; i++)
                    {
                        double itemVal = attrValue[i].SafeConvertToDouble();
                        tem[i] = itemVal;
                    }
                    // When two groups truncate to the same key, this Add throws. The outer catch
                    // logs it, and the partly filled dictionary is returned without being cached.
                    resultData.Add((int)tem[0], tem);
                }
                _CachingSystemParams.Add(name, resultData);
            }
            return resultData;
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为Dictionary<int, int[]>时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return resultData;
    }

    /// <summary>
    /// 取得格式为"1,2,3|4,5,6"的第一个值作为键整型词组
    /// </summary>
    public static Dictionary<int, int[]> GetSystemParamIntDict1ByName(string name, char splitChar1 = '|', char splitChar2 = ',')
    {
        // Keys each group by its first number, which also stays as element 0 of its array:
        // "5,1|6,2" gives {5: [5,1], 6: [6,2]}. A missing value returns an empty dictionary that
        // is not cached.
        object val = null;
        //由于缓存中可能还有其他组合类型，这儿还是返回Object
        if (_CachingSystemParams.TryGetValue(name, out val) && val != null)
        {
            return (Dictionary<int, int[]>)val;
        }
        Dictionary<int, int[]> resultData = new Dictionary<int, int[]>();
        string str = string.Empty;
        try
        {
            int[] tem = null;
            str = GetSystemParamByName(name, false);
            if (string.IsNullOrEmpty(str))
            {
                return resultData;
            }
            str = str.Trim();
            // This check is still needed after Trim, because a whitespace-only value becomes empty
            // here and is returned without caching.
            if (!string.IsNullOrEmpty(str))
            {
                string[] strs = str.Split(splitChar1);
                foreach (var strValue in strs)
                {
                    string[] attrValue = strValue.Split(splitChar2);
                    int key = Global.SafeConvertToInt32(attrValue[0]);
                    tem = new int[attrValue.Length];
                    for (int i = 0; i < attrValue.Length; i++)
                    {
                        int itemVal = Global.SafeConvertToInt32(attrValue[i]);
                        tem[i] = itemVal;
                    }

                    // A repeated key loses only its own group: the exception is logged and parsing
                    // goes on, so "5,1|5,2" gives {5: [5,1]}, and that result is still cached.
                    try
                    {
                        resultData.Add(key, tem);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }
                _CachingSystemParams.Add(name, resultData);
            }
            return resultData;
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为Dictionary<int, int[]>时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return resultData;
    }

    /// <summary>
    /// 取得系统参数浮点数组
    /// </summary>
    public static double[] GetSystemParamDoubleArrayByName(string name)
    {
        // Always splits on commas. A missing value gives null without caching, and a failure is
        // logged and also returns null.
        object val = null;
        //由于缓存中可能还有其他组合类型，这儿还是返回Object
        if (_CachingSystemParams.TryGetValue(name, out val) && val != null)
        {
            return (double[])val;
        }
        string str = null;
        try
        {
            double[] tem = null;
            str = GetSystemParamByName(name, false);
            if (!string.IsNullOrEmpty(str))
            {
                str = str.Trim();
                string[] strValue = str.Split(',');
                tem = new double[strValue.Length];
                for (int i = 0; i < strValue.Length; i++)
                {
                    double itemVal = strValue[i].SafeConvertToDouble();
                    tem[i] = itemVal;
                }
                _CachingSystemParams.Add(name, tem);
            }
            return tem;
        }
        catch (Exception ex)
        {
            GError.AddErrMsg(new Exception(string.Format(Global.GetLang("将系统配置参数转为整型时异常, {0}=>{1}"), name, str)));
            MUDebug.LogException(ex);
        }
        return null;
    }
}
