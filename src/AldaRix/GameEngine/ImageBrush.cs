namespace AldaRix.GameEngine
{
    /// <summary>
    /// A brush that paints with an image.
    /// </summary>
    public class ImageBrush : Brush
    {
        public ImageBrush(BitmapData imageSource)
        {
            ImageSource = imageSource;
        }

        public BitmapData ImageSource { get; private set; }
    }
}
