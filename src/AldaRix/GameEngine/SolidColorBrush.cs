namespace AldaRix.GameEngine
{
    /// <summary>
    /// A brush of one colour, packed as ARGB in a uint.
    /// </summary>
    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(uint color)
        {
            Color = color;
        }

        public uint Color { get; private set; }
    }
}
