/*
 * An integer 2D point compared by value, with equality and hashing kept in step.
 */
namespace AldaRix.Drawing
{
    public struct Point
    {
        public static readonly Point Empty = new Point();

        public int X;
        public int Y;

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public Point(double x, double y)
        {
            // The cast truncates toward zero, so (2.7, -2.7) gives (2, -2).
            X = (int)x;
            Y = (int)y;
        }

        public static bool operator ==(Point left, Point right)
        {
            return left.X == right.X && left.Y == right.Y;
        }

        public static bool operator !=(Point left, Point right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is Point && this == (Point)obj;
        }

        public override int GetHashCode()
        {
            // Y is shifted into the high bits before the xor, so (1,0) and (0,1) hash apart as 1
            // and 65536.
            return X ^ (Y << 16);
        }
    }
}
