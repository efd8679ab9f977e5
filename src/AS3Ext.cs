using System;

/// <summary>
/// The ActionScript helpers the ported code still calls.
/// </summary>
public static class AS3Ext
{
    public static int IndexOf<T>(this T[] array, T value)
    {
        return array == null ? -1 : Array.IndexOf(array, value);
    }

    /// <summary>
    /// The character at index, or '\0' past either end of the text.
    /// </summary>
    public static char charAt(string text, int index)
    {
        return text != null && index >= 0 && index < text.Length ? text[index] : '\0';
    }

    public static string toString(DateTime time, string format)
    {
        return time.ToString(format);
    }
}
