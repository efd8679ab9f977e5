/*
 * Text event carrying a text string, with LINK as its event name constant.
 */
using System;

namespace AldaRix.GameEngine
{
    public class TextEvent : EventArgs
    {
        public TextEvent()
        {
        }

        public string text;

        public static readonly string LINK = "link";
    }
}
