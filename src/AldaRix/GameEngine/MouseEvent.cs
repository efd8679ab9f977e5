using System;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// A click passed to a handler: its kind ("mouseUp", ...) and the values the sender puts in
    /// ID, X and Y.
    /// </summary>
    public class MouseEvent : EventArgs
    {
        public string Type;

        public int ID;

        public int X;

        public int Y;

        public MouseEvent(string type)
        {
            Type = type;
        }
    }
}
