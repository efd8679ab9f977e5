// Stand-in for the game engine's Font: a font by name; the stand-in rasterises no glyphs.
using System;

namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Material material;

        /// <summary>
        /// Never raised, since only Font could raise it and it does not.
        /// </summary>
        public static event Action<Font> textureRebuilt;

        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }

        public bool dynamic
        {
            get { return true; }
        }

        public int fontSize
        {
            get { return 0; }
        }

        public int lineHeight
        {
            get { return 0; }
        }

        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal)
        {
        }

        /// <summary>
        /// Always false with an empty CharacterInfo; RequestCharactersInTexture stores nothing for
        /// it.
        /// </summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            info = new CharacterInfo();
            return false;
        }
    }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public int advance;
        public int minX;
        public int maxX;
        public int minY;
        public int maxY;
        public Vector2 uvBottomLeft;
        public Vector2 uvBottomRight;
        public Vector2 uvTopLeft;
        public Vector2 uvTopRight;
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }
}
