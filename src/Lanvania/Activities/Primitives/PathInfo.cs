using Lanvania.Common;

namespace Lanvania.Activities.Primitives
{
    /// <summary>
    /// One segment of a pointer path: a cubic curve from StartPoint to EndPoint through the two mid points. Group -1
    /// starts a new sequence; consecutive segments of one group form a sequence.
    /// </summary>
    public class PathInfo
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public Point MidPoint1 { get; set; }
        public Point MidPoint2 { get; set; }
        public int Group { get; set; }

        public PathInfo Clone()
        {
            return (PathInfo)MemberwiseClone();
        }

        /// <summary>The point of the curve at t from 0 to 1.</summary>
        public Point PointAt(double t)
        {
            var u = 1 - t;
            return new Point(
                u * u * u * StartPoint.X + 3 * u * u * t * MidPoint1.X + 3 * u * t * t * MidPoint2.X + t * t * t * EndPoint.X,
                u * u * u * StartPoint.Y + 3 * u * u * t * MidPoint1.Y + 3 * u * t * t * MidPoint2.Y + t * t * t * EndPoint.Y);
        }
    }
}
