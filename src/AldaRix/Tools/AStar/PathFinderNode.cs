/*
 * Holds one pathfinding node's integer grid coordinates as a plain value type.
 */
namespace AldaRix.Tools.AStar
{
    public struct PathFinderNode
    {
        public int X;
        public int Y;

        public PathFinderNode(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
