using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Logic;

/// <summary>
/// The system parameters of Config/SystemParams.xml: Param rows with a Name and a Value. The
/// typed readers that ConfigGuardOtherParam shares read this file too.
/// </summary>
public class ConfigSystemParam
{
    public const string GAME_CONFIG_SYSTEMPARAMS_FILE = "Config/SystemParams.xml";

    static XmlNodeData s_xnd = null;
    static Dictionary<string, string> _CacheStr = new Dictionary<string, string>();

    public static void SetDataDirty()
    {
        s_xnd = null;
        _CacheStr.Clear();
    }

    /// <summary>
    /// The Value of the parameter, or an empty string when it is missing or the file does not
    /// load. With isCache false the value is read from the file again and not kept.
    /// </summary>
    public static string GetSystemParamByName(string name, bool isCache = true)
    {
        string str;
        if (_CacheStr.TryGetValue(name, out str))
        {
            return str;
        }
        try
        {
            if (s_xnd == null)
            {
                s_xnd = XmlDataManager.GetXmlData(GAME_CONFIG_SYSTEMPARAMS_FILE);
            }
            if (s_xnd == null)
            {
                return string.Empty;
            }
            str = s_xnd.GetSystemParamStr(name);
            if (isCache)
            {
                _CacheStr[name] = str;
            }
            return str;
        }
        catch (Exception ex)
        {
            MUDebug.LogError(ex.Message);
        }
        return string.Empty;
    }

    public static string[] GetStringArray(string name, params char[] splits)
    {
        return ConfigGuardOtherParam.GetStringArray(name, splits);
    }

    /// <summary>
    /// -1 when the parameter is missing or not a number.
    /// </summary>
    public static long GetSystemParamIntByName(string name)
    {
        return ConfigGuardOtherParam.GetSystemParamIntByName(name);
    }

    public static int GetSystemParamIntNumByName(string name)
    {
        return ConfigGuardOtherParam.GetSystemParamIntNumByName(name);
    }

    public static double GetSystemParamDoubleByName(string name)
    {
        return ConfigGuardOtherParam.GetSystemParamDoubleByName(name);
    }

    public static float GetSystemParamFloatByName(string name)
    {
        return ConfigGuardOtherParam.GetSystemParamFloatByName(name);
    }

    public static HashSet<int> GetSystemParamIntSetByName(string name, char splitChar = ',')
    {
        return ConfigGuardOtherParam.GetSystemParamIntSetByName(name, splitChar);
    }

    public static double[] GetSystemParamDoubleArrayByName(string name)
    {
        return ConfigGuardOtherParam.GetSystemParamDoubleArrayByName(name);
    }

    /// <summary>
    /// The numbers of the parameter; null when it is missing or empty.
    /// </summary>
    public static int[] GetSystemParamIntArrayByName(string name, char splitChar = ',')
    {
        string str = GetSystemParamByName(name);
        if (string.IsNullOrEmpty(str))
        {
            return null;
        }
        return ToIntArray(str.Trim(), splitChar);
    }

    private static int[] ToIntArray(string str, char splitChar)
    {
        string[] parts = str.Split(splitChar);
        int[] result = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            result[i] = Global.SafeConvertToInt32(parts[i]);
        }
        return result;
    }

    /// <summary>
    /// "a,b|c,d,e": each group's numbers keyed by the group's place, 0 for the first. Empty, not
    /// null, when the parameter is missing.
    /// </summary>
    public static Dictionary<int, int[]> GetSystemParamIntDictByName(string name, char splitChar1 = '|', char splitChar2 = ',')
    {
        Dictionary<int, int[]> dict = new Dictionary<int, int[]>();
        string[] groups = GetStringArray(name, splitChar1);
        for (int i = 0; i < groups.Length; i++)
        {
            dict[i] = ToIntArray(groups[i].Trim(), splitChar2);
        }
        return dict;
    }

    /// <summary>
    /// "a,b|c,d,e": each group's numbers, the first one included, keyed by the group's first
    /// number; a later group with the same key wins.
    /// </summary>
    public static Dictionary<int, int[]> GetSystemParamIntDict1ByName(string name, char splitChar1 = '|', char splitChar2 = ',')
    {
        Dictionary<int, int[]> dict = new Dictionary<int, int[]>();
        string[] groups = GetStringArray(name, splitChar1);
        for (int i = 0; i < groups.Length; i++)
        {
            if (groups[i].Trim().Length == 0)
            {
                continue;
            }
            int[] numbers = ToIntArray(groups[i].Trim(), splitChar2);
            dict[numbers[0]] = numbers;
        }
        return dict;
    }

    /// <summary>
    /// "id,value|id,value": the value of each id; a group without a value gives 0.
    /// </summary>
    public static Dictionary<int, double> GetSystemParamIntDoubleDictByName(string name, char splitChar1 = '|', char splitChar2 = ',')
    {
        Dictionary<int, double> dict = new Dictionary<int, double>();
        string[] groups = GetStringArray(name, splitChar1);
        for (int i = 0; i < groups.Length; i++)
        {
            string[] pair = groups[i].Trim().Split(splitChar2);
            if (pair[0].Length == 0)
            {
                continue;
            }
            dict[Global.SafeConvertToInt32(pair[0])] = pair.Length > 1 ? pair[1].SafeConvertToDouble() : 0;
        }
        return dict;
    }
}
