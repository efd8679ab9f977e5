using System.Collections.Generic;
using AldaRix.Drawing;

namespace AldaRix.GameEngine.Data
{
    /// <summary>
    /// Which objects stand on which cell of the map.
    /// </summary>
    public class MapGrid
    {
        private readonly GMapData mMapData;
        private readonly Dictionary<long, List<object>> mCells = new Dictionary<long, List<object>>();

        public MapGrid(int mapCode, int mapWidth, int mapHeight, int gridSizeX, int gridSizeY, GMapData mapData)
        {
            mMapData = mapData;
            MapGridWidth = gridSizeX;
            MapGridHeight = gridSizeY;
        }

        /// <summary>
        /// The size of a cell in centimetres.
        /// </summary>
        public int MapGridWidth { get; private set; }

        public int MapGridHeight { get; private set; }

        private static long Key(int x, int y)
        {
            return ((long)x << 32) + y;
        }

        /// <summary>
        /// Moves an object from one cell to another (a negative old cell: it was on none); true once
        /// it stands on the new cell.
        /// </summary>
        public bool MoveObjectEx(int oldX, int oldY, int newX, int newY, object obj)
        {
            List<object> list;
            if (oldX >= 0 && oldY >= 0 && mCells.TryGetValue(Key(oldX, oldY), out list))
            {
                list.Remove(obj);
            }
            if (!mCells.TryGetValue(Key(newX, newY), out list))
            {
                list = new List<object>();
                mCells[Key(newX, newY)] = list;
            }
            if (!list.Contains(obj))
            {
                list.Add(obj);
            }
            return true;
        }

        /// <summary>
        /// Whether a cell can be stepped on: it is on the map and not blocked.
        /// </summary>
        public bool CanMove(int objType, int x, int y, int holdBits, int ignoreID)
        {
            return !mMapData.OnObstructionByGrid(new Point(x, y));
        }
    }
}
