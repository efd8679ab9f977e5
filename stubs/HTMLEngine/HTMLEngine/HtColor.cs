// Stand-in for the HTMLEngine rich-text add-on: a colour read from "#RRGGBB" or "#RRGGBBAA".
using System.Globalization;

namespace HTMLEngine
{
    public struct HtColor
    {
        public byte R;

        public byte G;

        public byte B;

        public byte A;

        public static HtColor Parse(string text)
        {
            string hex = text.TrimStart('#');
            HtColor color = new HtColor();
            color.R = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            color.G = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            color.B = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            color.A = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
            return color;
        }
    }
}
