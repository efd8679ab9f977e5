/*
 * Text types. FontFamilySL holds a font name fixed at construction, TextFormat carries font,
 * color, size, underline and bold fields, and TextFieldType names the dynamic and input field
 * kinds.
 */
using UnityEngine;

namespace AldaRix.GameEngine
{
    public class FontFamilySL
    {
        string _fontName = string.Empty;
        public FontFamilySL(string value)
        {
            // The name can only be set here; FontName has no setter, so it stays fixed for the
            // object's life.
            _fontName = value;
        }

        public string FontName
        {
            get { return _fontName; }
        }
    }

    public class TextFormat
    {
        public string font;
        public uint color;
        public int size;
        public bool underline;
        public bool bold;
    }

    public class TextFieldType
    {
        public TextFieldType()
        {
        }
        public static string DYNAMIC = "dynamic";
        public static string INPUT = "input";
    }

}
