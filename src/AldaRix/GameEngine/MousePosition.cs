/*
 * Wraps a MouseEvent, but GetPosition returns the point (0, 0) whatever argument it gets.
 */
using AldaRix.Drawing;

namespace AldaRix.GameEngine
{
    public class MousePosition
    {
        private MouseEvent _e;

        public MousePosition(MouseEvent e)
        {
            _e = e;
        }

        public Point GetPosition(object value)
        {
            return new Point(0, 0);
        }
    }
}
