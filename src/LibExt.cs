public static class LibExt
{
    /// <summary>
    /// The number the text holds, or defaultValue when it holds none.
    /// </summary>
    public static int SafeToInt32(string text, int defaultValue = 0)
    {
        int value;
        return int.TryParse(text, out value) ? value : defaultValue;
    }
}
