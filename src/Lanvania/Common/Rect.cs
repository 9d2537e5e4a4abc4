/*
 * Derives edges from corner and size and tests point containment.
 */
namespace Lanvania.Common
{
    /// <summary>
    /// A rectangle in the activity space: its top-left corner and size.
    /// </summary>
    public struct Rect
    {
        public Rect(double x, double y, double width, double height) : this()
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public double Left { get { return X; } }
        public double Top { get { return Y; } }
        public double XMax { get { return X + Width; } }
        public double YMax { get { return Y + Height; } }

        public bool Contains(Point point)
        {
            // Half-open: the left and top edges are inside, the right and bottom ones are not, so
            // Rect(0, 0, 10, 10) holds (0, 0) but not (10, 5); a zero or negative size holds
            // nothing.
            return point.X >= X && point.X < XMax && point.Y >= Y && point.Y < YMax;
        }
    }
}
