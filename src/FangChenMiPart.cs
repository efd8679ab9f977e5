/*
 * Panel that sizes itself and its container, then adds a single button that navigates externally
 * to the URL from Super.GetFangChenMiURL when clicked. The constructor and the BodyBackground
 * setter do nothing.
 */
using System.Windows;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;


public class FangChenMiPart : UserControl
{
    public FangChenMiPart()
    {
    }
    protected override void InitializeComponent()
    {
    }
    public Brush BodyBackground
    {
        set
        {
        }
    }

    /// <summary>
    /// Inits the size of the part.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    public void InitPartSize(int width, int height)
    {
        // Each call creates and adds another button, so this is meant to be called once per panel.
        Width = width;
        Height = height;
        Container.Width = width;
        Container.Height = height;

        GIcon link = AldaRix.GameEngine.Logic.U3DUtils.NEW<GIcon>();
        link.Width = 81;
        link.Height = 21;
        // The normal and hover images go through the same grid conversion, so both button states
        // come out at the same size.
        link.BodySource = new ImageBrush(Super.ConvertBitmapDataByGrid9(Global.GetLoginResImage("Images/Plate/btn21_normal.png"), 80, 21, 3, 2));
        link.NewSource = new ImageBrush(Super.ConvertBitmapDataByGrid9(Global.GetLoginResImage("Images/Plate/btn21_hover.png"), 80, 21, 3, 2));
        link.Text = Localization.Get("STR_LIJIRENZHENG2609");
        link.TextColor = new SolidColorBrush(10551295);
        Container.Add(link);

        link.MouseLeftButtonUp = delegate(object s, MouseEvent e)
        {               
            Super.ExternalNavigateURL(Super.GetFangChenMiURL());
        };
    }
}
