/*
 * A rectangle sprite with a drawing surface. It offers brush color and radius, guided drawing with
 * a distance function and start, end and distance tolerances, checkpoints, erasing, and a wait
 * event for a correct drawing.
 */
using System;
using Lanvania.Common;
using Lanvania.Interface.Event;

namespace Lanvania.Interface.Sprites
{
    public interface IDrawableRectangle : IRectangleSprite
    {
        event EventHandler DrawingError;
        event EventHandler DrawingStarted;
        Color BrushColor { get; set; }
        bool IsDrawable { get; set; }
        int BrushRadius { get; set; }
        int DrawingTextureHeight { get; }
        int DrawingTextureWidth { get; }
        bool GuidedDrawing { get; set; }
        bool PointsConnected { get; }
        /// <summary>
        /// Maps a point to a float distance.
        /// </summary>
        Func<Point, float> DistanceFunction { get; set; }
        int StartAndEndTolerance { get; set; }
        int DistanceTolerance { get; set; }
        void ForceDrawingBetweenLocalPoints(Point start, Point end, bool allowContinuousDrawing, params Point[] additionalCrossPoints);
        void SaveCheckpoint();
        void PrepareForDrawing(int width, int height);
        void Erase();
        DrawingWaitEvent WaitForCorrectDrawing();
    }
}
