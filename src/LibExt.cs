using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Logic;
using UnityEngine;

public static class LibExt
{
    /// <summary>
    /// The number the text holds, or defaultValue when it holds none.
    /// </summary>
    public static int SafeToInt32(this string text, int defaultValue = 0)
    {
        int value;
        return int.TryParse(text, out value) ? value : defaultValue;
    }

    public static long SafeToInt64(this string text, long defaultValue = 0)
    {
        long value;
        return long.TryParse(text, out value) ? value : defaultValue;
    }

    public static int SafeConvertToInt32(this string str)
    {
        return ConvertExt.SafeConvertToInt32(str);
    }

    /// <summary>
    /// How many groups of size the count fills, the last one partly: 21 in pages of 10 gives 3.
    /// </summary>
    public static int RoundSize(this int count, int size)
    {
        return (count + size - 1) / size;
    }

    public static void LogException(this Exception exception)
    {
        MUDebug.LogException(exception);
    }

    /// <summary>
    /// Lets a table's enumerator be walked with foreach from where it stands.
    /// </summary>
    public static Dictionary<TKey, TValue>.Enumerator GetEnumerator<TKey, TValue>(this Dictionary<TKey, TValue>.Enumerator enumerator)
    {
        return enumerator;
    }

    public static long SafeConvertToInt64(this string str)
    {
        return ConvertExt.SafeConvertToInt64(str);
    }

    public static float SafeConvertToFloat(this string str, float defaultValue = 0)
    {
        return ConvertExt.SafeConvertToFloat(str, defaultValue);
    }

    public static double SafeConvertToDouble(this string str)
    {
        double value;
        return double.TryParse(str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    /// <summary>
    /// A date text ("2016-05-01 10:00:00") in milliseconds on the clock that
    /// Global.GetCorrectLocalTime reads (DateTime ticks / 10000); 0 when it is no date.
    /// </summary>
    public static long SafeConvertToTicks(this string str)
    {
        DateTime dt;
        return DateTime.TryParse(str, out dt) ? dt.Ticks / 10000 : 0;
    }

    public static int[] String2IntArray(this string str, char separator)
    {
        return ConvertExt.String2IntArray(str, separator);
    }

    /// <summary>
    /// "1,2,3" gives [1, 2, 3]; null or empty text gives null.
    /// </summary>
    public static List<int> String2IntList(this string str, char separator)
    {
        int[] values = ConvertExt.String2IntArray(str, separator);
        return values == null ? null : new List<int>(values);
    }

    /// <summary>
    /// Seconds as hours, minutes and seconds of two figures each, joined by separator.
    /// </summary>
    public static string FormatSecs(this int secs, string separator)
    {
        return string.Format("{0:00}{3}{1:00}{3}{2:00}", secs / 3600, secs % 3600 / 60, secs % 60, separator);
    }

    /// <summary>
    /// The value under key, or the type's default when there is none.
    /// </summary>
    public static TValue GetValue<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key)
    {
        TValue value;
        return dict != null && dict.TryGetValue(key, out value) ? value : default(TValue);
    }

    /// <summary>
    /// Makes the UI item of the prefab at path (under MU2Prefabs/UI) and returns its T.
    /// </summary>
    public static T NEW<T>(this string path, bool active = true) where T : class
    {
        return U3DUtils.NEW<T>(path, active);
    }

    public static T AS<T>(this GameObject go) where T : Component
    {
        return U3DUtils.AS<T>(go);
    }

    public static void SetObjActiveState(this GameObject go, bool active)
    {
        UtilityFunctions.SetObjActiveState(go, active);
    }

    public static void ReplaceLayerInChildren(this GameObject go, int layer, string[] ignoreList = null)
    {
        U3DUtils.ReplaceLayerInChildren(go, layer, ignoreList);
    }

    /// <summary>
    /// Destroys every child of t.
    /// </summary>
    public static void ClearAllChild(this Transform t)
    {
        for (int i = t.childCount - 1; i >= 0; --i)
        {
            UnityEngine.Object.Destroy(t.GetChild(i).gameObject);
        }
    }
}
