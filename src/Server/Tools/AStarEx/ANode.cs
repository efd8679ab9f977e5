namespace Server.Tools.AStarEx
{
    /// <summary>
    /// One grid cell of a walking path.
    /// </summary>
    public class ANode
    {
        public int x;
        public int y;

        public ANode(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
