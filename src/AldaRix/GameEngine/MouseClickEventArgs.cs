/*
 * Mouse click event data: cancel and handled flags, the sender, the clicked thing's database ID
 * and type, and a next-click flag.
 */
using System;

namespace AldaRix.GameEngine
{
    public class MouseClickEventArgs : EventArgs
    {
        public bool Cancel;
        public Object sender;
        public int ClickGetThingDbID;
        public int ClickGetThingType;
        public Object e;
        public bool Handled;
        public bool NextClick;
        public bool Cancelue = false;
    }
}
