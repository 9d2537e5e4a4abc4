/*
 * Adds, subtracts and compares points by their coordinates and measures the straight-line distance
 * between two.
 */
using System;

namespace Lanvania.Common
{
    /// <summary>
    /// A point in the 800x600 activity space (x to the right, y down).
    /// </summary>
    public struct Point
    {
        public Point(double x, double y) : this()
        {
            X = x;
            Y = y;
        }

        public static readonly Point Origin = new Point(0, 0);

        public double X { get; set; }
        public double Y { get; set; }

        public double DistanceFrom(Point other)
        {
            // Euclidean distance: from (0, 0) to (3, 4) it is sqrt(9 + 16) = 5.
            return Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y));
        }

        public static Point operator +(Point a, Point b)
        {
            return new Point(a.X + b.X, a.Y + b.Y);
        }

        public static Point operator -(Point a, Point b)
        {
            return new Point(a.X - b.X, a.Y - b.Y);
        }

        public static bool operator ==(Point a, Point b)
        {
            // Coordinates are compared exactly, so points that differ only by rounding are
            // unequal.
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(Point a, Point b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Point && (Point)obj == this;
        }

        public override int GetHashCode()
        {
            // Shifting Y's hash keeps (a, b) and (b, a) from always hashing alike, as a plain XOR
            // would.
            return X.GetHashCode() ^ (Y.GetHashCode() << 1);
        }

        public override string ToString()
        {
            return "(" + X + ", " + Y + ")";
        }
    }
}
