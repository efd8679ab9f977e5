/*
 * Drag-and-drop event data: a Cancel flag, the drag source, a payload, and the stage coordinates.
 */
using System;
using AldaRix.Drawing;

namespace AldaRix.GameEngine
{
    public class DragDropEventArgs : EventArgs
    {
        public Boolean Cancel { get; set; }

        public Object DragSource;

        public Object Data;                             //拖放简要信息

        public int stageX;

        public int stageY;
    }
}
