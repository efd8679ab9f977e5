// Stands in for the UI widget library: colour parsing and a plain text layout (half an em for narrow characters, one em for wide ones).
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }

    internal struct Glyph
    {
        public int index;
        public float x;
        public float y;
        public float w;
    }

    private static readonly Regex sMarkup = new Regex(@"\G\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisuc]|/?sub|/?sup|/url|url=[^\]]*)\]");

    public static Color ParseColor(string text, int offset = 0)
    {
        return ParseColor24(text, offset);
    }

    public static Color ParseColor24(string text, int offset = 0)
    {
        return new Color(Hex(text, offset), Hex(text, offset + 2), Hex(text, offset + 4), 1f);
    }

    public static Color ParseColor32(string text, int offset = 0)
    {
        return new Color(Hex(text, offset), Hex(text, offset + 2), Hex(text, offset + 4), Hex(text, offset + 6));
    }

    private static float Hex(string text, int offset)
    {
        // Characters that are not hex digits make Convert.ToInt32 throw a FormatException in this
        // stub, unlike NGUI, whose colour parser reads such a character as F.
        return System.Convert.ToInt32(text.Substring(offset, 2), 16) / 255f;
    }


    internal static List<Glyph> Layout(UILabel lbl, string text, out Vector2 size, out int lines)
    {
        List<Glyph> glyphs = new List<Glyph>();
        float fs = lbl.fontSize;
        float lineHeight = fs + lbl.spacingY;
        float maxWidth = lbl.overflowMethod == UILabel.Overflow.ResizeFreely ? float.MaxValue : lbl.width;
        float x = 0f, y = 0f, widest = 0f;
        lines = 1;
        text = text ?? string.Empty;
        for (int i = 0; i < text.Length; ++i)
        {
            char c = text[i];
            if (c == '[')
            {
                Match m = sMarkup.Match(text, i);
                if (m.Success)
                {
                    i += m.Length - 1;
                    continue;
                }
            }
            if (c == '\n')
            {
                x = 0f;
                y += lineHeight;
                ++lines;
                continue;
            }
            float w = c < 0x2E80 ? fs * 0.5f : fs;
            if (x > 0f && x + w > maxWidth)
            {
                x = 0f;
                y += lineHeight;
                ++lines;
            }
            glyphs.Add(new Glyph { index = i, x = x, y = y, w = w });
            x += w + lbl.spacingX;
            widest = Mathf.Max(widest, x - lbl.spacingX);
        }
        size = new Vector2(widest, lines * lineHeight - lbl.spacingY);
        return glyphs;
    }

    public static Vector2 CalculatePrintedSize(UILabel lbl, string text)
    {
        Vector2 size;
        int lines;
        Layout(lbl, text, out size, out lines);
        return size;
    }

    public static int GetLineCount(UILabel lbl, string text)
    {
        Vector2 size;
        int lines;
        Layout(lbl, text, out size, out lines);
        return lines;
    }

    public static Vector2 CalculateSinglePosition(UILabel lbl, string text, int index)
    {
        Vector2 size;
        int lines;
        foreach (Glyph g in Layout(lbl, text, out size, out lines))
        {
            if (g.index >= index) return new Vector2(g.x, -g.y);
        }
        return new Vector2(size.x, -(lines - 1) * (lbl.fontSize + lbl.spacingY));
    }
}
