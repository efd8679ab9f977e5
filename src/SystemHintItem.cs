/*
 * Hint item control made of a wrapping text block over a background panel that takes no clicks.
 * The background and container are resized to fit the text each time ShowHintText runs.
 * DelayingTicks is only stored here, for callers to read and write.
 */
using System;
using AldaRix.GameEngine;


public class SystemHintItem : UserControl
{
    private int _DelayingTicks = 0;

    SpriteSL BakPanel = new SpriteSL();
    TextBlock Hint = new TextBlock();

    public SystemHintItem()
    {

    }

    protected override void InitializeComponent()
    {
        this.Container.Add(BakPanel);
        BakPanel.Visibility = true;
        BakPanel.IsHitTestVisible = false;
        Container.Add(Hint);
        Hint.TextFontWrapping = TextWrapping.Wrap;
    }

    public double BodyWidth
    {
        get
        {
            return this.Container.Width;
        }
    }

    public double BodyHeight
    {
        get
        {
            return this.Container.Height;
        }
    }

    public int DelayingTicks
    {
        get
        {
            return _DelayingTicks;
        }

        set
        {
            _DelayingTicks = value;
        }
    }

    /// <summary>
    /// Sizes come from the text's measured size after it is set. The background gets 5 extra width
    /// and 2 extra height, and the container gets 2 of each. fontSize is truncated to an int.
    /// </summary>
    public void ShowHintText(uint color, String text, double maxWidth, double fontSize = 20)
    {
        Hint.Foreground = new SolidColorBrush(color);
        Hint.Width = maxWidth;
        Hint.TextWrapping = true;
        Hint.FontSize = (Int32)fontSize;
        Hint.Text = text;

        BakPanel.Width = Hint.ActualWidth + 5;
        BakPanel.Height = Hint.ActualHeight + 2;

        this.Container.Width = Hint.ActualWidth + 2;
        this.Container.Height = Hint.ActualHeight + 2;
    }
}
