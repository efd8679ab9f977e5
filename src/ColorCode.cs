/// <summary>
/// Colour codes of the label markup.
/// </summary>
public static class ColorCode
{
    /// <summary>
    /// The text in the colour given as six hex digits ("ff9d08").
    /// </summary>
    public static string EncodingText(string text, string color)
    {
        return "[" + color + "]" + text + "[-]";
    }
}
