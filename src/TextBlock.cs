/*
 * A UILabel that maps text-block names onto the label's own members. Text, FontSize and Width pass
 * straight through. Foreground sets the color only from a SolidColorBrush. ActualWidth and
 * ActualHeight read the printed size.
 */
using AldaRix.GameEngine;

/// <summary>
/// A label with the text-block members the ported controls set.
/// </summary>
public class TextBlock : UILabel
{
    public string Text
    {
        get { return text; }
        set { text = value; }
    }

    public Brush Foreground
    {
        set
        {
            // Any other brush type, or null, leaves the color unchanged; there is no getter.
            SolidColorBrush brush = value as SolidColorBrush;
            if (brush != null)
            {
                color = ColorSL.ParseArgb(brush.Color);
            }
        }
    }

    public double Width
    {
        get { return width; }
        // The cast drops the fraction, e.g. 120.7 sets a width of 120.
        set { width = (int)value; }
    }

    public bool TextWrapping
    {
        // Reads true only for ResizeHeight, so other overflow modes read as false; setting false
        // always picks ResizeFreely.
        get { return overflowMethod == UILabel.Overflow.ResizeHeight; }
        set { overflowMethod = value ? UILabel.Overflow.ResizeHeight : UILabel.Overflow.ResizeFreely; }
    }

    public bool TextFontWrapping
    {
        get { return TextWrapping; }
        set { TextWrapping = value; }
    }

    public int FontSize
    {
        get { return fontSize; }
        set { fontSize = value; }
    }

    public double ActualWidth
    {
        get { return printedSize.x; }
    }

    public double ActualHeight
    {
        get { return printedSize.y; }
    }
}
