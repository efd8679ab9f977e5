/*
 * TextBlockTag marks a text range from startIndex to endIndex with a color, underline flag, key
 * and GMUTag. TextWrapping exposes two boolean wrap modes.
 */
using System;


namespace AldaRix.GameEngine
{
    public class TextBlockTag
    {
        public uint color;
        public bool underLine;
        public int startIndex;
        public int endIndex;
        public GMUTag tag;
        public int key;
    }
    public class GMUTag
    {
        /// <summary>
        /// 唯一ID
        /// </summary>
        public string MyId;

        /// <summary>
        /// 品质
        /// </summary>
        public string Quality;
    }
    public class TextWrapping
    {
        public static Boolean Wrap = true;
        /// <summary>
        /// Evaluated once at type initialization after Wrap, so NoWrap starts false and does not
        /// follow later changes to Wrap.
        /// </summary>
        public static Boolean NoWrap = !Wrap;
    }
}
