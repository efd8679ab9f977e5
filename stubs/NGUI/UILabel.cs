// Stands in for the UI widget library: a label keeps its text, font, colour, size and effect; a label that resizes itself takes the size of its text.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }

    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public enum Crispness { Never, OnDesktop, Always }

    public enum RenderStyle { None, Outline, Outline2x, Parsed }

    private string mText = string.Empty;
    private int mFontSize = 16;
    private Overflow mOverflow = Overflow.ShrinkContent;
    private int mSpacingY;
    public UIFont bitmapFont;
    public Font dynamicFont;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public Vector2 effectDistance = Vector2.one;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
    public RenderStyle renderStyle = RenderStyle.None;
    public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
    public int spacingX;
    public int maxLineCount;
    public bool isUpdateValid = true;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? string.Empty;
            UpdateNGUIText();
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            mFontSize = value;
            UpdateNGUIText();
        }
    }

    public int spacingY
    {
        get { return mSpacingY; }
        set
        {
            mSpacingY = value;
            UpdateNGUIText();
        }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            mOverflow = value;
            UpdateNGUIText();
        }
    }

    public Object ambigiousFont
    {
        get { return bitmapFont != null ? (Object)bitmapFont : dynamicFont; }
        set
        {
            bitmapFont = value as UIFont;
            dynamicFont = value as Font;
        }
    }

    public int lineWidth { get { return width; } set { width = value; } }

    public Vector2 printedSize { get { return NGUIText.CalculatePrintedSize(this, mText); } }

    public void UpdateNGUIText()
    {
        // NGUI's UpdateNGUIText copies the label's settings into the shared NGUIText state and
        // never changes the label's size; this stub skips that and instead resizes the label to
        // its printed text when overflow is ResizeFreely (width and height) or ResizeHeight
        // (height only).
        if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
        Vector2 size = printedSize;
        if (mOverflow == Overflow.ResizeFreely) mWidth = Mathf.CeilToInt(size.x);
        mHeight = Mathf.CeilToInt(size.y);
    }

    public override void MakePixelPerfect()
    {
        Vector2 size = printedSize;
        if (mOverflow == Overflow.ResizeFreely) mWidth = Mathf.CeilToInt(size.x);
        if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) mHeight = Mathf.CeilToInt(size.y);
    }

    public string GetUrlAtPosition(Vector3 worldPos)
    {
        Vector3 local = transform.InverseTransformPoint(worldPos);
        Vector2 po = pivotOffset;
        float x = local.x + po.x * width;
        float y = (1f - po.y) * height - local.y;
        float lineHeight = fontSize + spacingY;
        Vector2 size;
        int lines;
        foreach (NGUIText.Glyph g in NGUIText.Layout(this, mText, out size, out lines))
        {
            if (x < g.x || x > g.x + g.w || y < g.y || y > g.y + lineHeight) continue;
            foreach (Match m in Regex.Matches(mText, @"\[url=([^\]]*)\](.*?)\[/url\]", RegexOptions.Singleline))
            {
                if (g.index > m.Index && g.index < m.Index + m.Length) return m.Groups[1].Value;
            }
            return null;
        }
        return null;
    }
}
