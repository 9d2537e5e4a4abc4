/*
 * Lets the user paint strokes onto a rectangle sprite through a drawing controller, optionally
 * held to a guided path. Press events drive everything. OnPressBegan converts the press to image
 * coordinates and decides whether a guided stroke may start. OnPressMoved asks CanDraw before
 * painting each segment, and OnPressEnded either accepts the stroke or reverts it.
 * ForceDrawingBetweenLocalPoints sets up guided mode and saves a controller checkpoint that
 * RestartDrawing later reverts to. PointsConnected turns true once a stroke reaches the stop point
 * after passing every extra cross point, and only WaitForCorrectDrawing clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvania.Common.Extensions;
using Lanvania.Common.MVC;
using Lanvania.Interface.Event;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.Tween;
using Lanvania.Common;
using Uniject;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites
{
    public class DrawableRectangle : RectangleSprite, IDrawableRectangle
    {
        /// <summary>
        /// Guide start and stop points in image coordinates, set by ForceDrawingBetweenLocalPoints.
        /// A guided stroke must begin within StartAndEndTolerance of the start and counts as
        /// arriving within the same distance of the stop.
        /// </summary>
        private Point _forceStartPoint;
        private Point _forceStopPoint;
        private readonly IRectangleDrawingController _rectangleDrawingController;
        /// <summary>
        /// Image point of the last press or move, updated on every move even when nothing was
        /// painted. Each painted segment runs from here to the new point.
        /// </summary>
        private Point _previousPointCrossed;
        /// <summary>
        /// True while the current guided stroke may paint. It is set by a press near the start
        /// point. RestartDrawing, a release, or a non-continuous stroke reaching the stop point
        /// clears it. In unguided mode CanDraw forces it true.
        /// </summary>
        private bool _drawingAllowed;
        private Point _firstPointClicked;
        /// <summary>
        /// When true, a connected stroke keeps painting past the stop point instead of being
        /// clamped to it.
        /// </summary>
        private bool _allowContinuousDrawing;

        public event EventHandler DrawingError;
        public event EventHandler DrawingStarted;

        /// <summary>
        /// Intermediate points a guided stroke must pass near before arrival at the stop point
        /// counts. Their flags are cleared at the start of each guided press.
        /// </summary>
        private readonly List<CrossPoint> _additionalCrossPoints = new List<CrossPoint>();

        public DrawableRectangle(ISprite parent,
            IRectangleDrawingController rectangleDrawingController,
            ILayoutManager layoutManager,
            TweenFactory tweenFactory,StateManager stateManager)
            : this(typeof (DrawableRectangle).Name, parent, rectangleDrawingController,  layoutManager, tweenFactory, stateManager)
        {
        }

        internal DrawableRectangle(string mediaName, ISprite parent,
            IRectangleDrawingController rectangleDrawingController,
            ILayoutManager layoutManager,
            TweenFactory tweenFactory,
            StateManager stateManager)
            : base(mediaName, parent, rectangleDrawingController, layoutManager, tweenFactory, stateManager)
        {
            _rectangleDrawingController = rectangleDrawingController;

            PressBegan += OnPressBegan;
            PressMoved += OnPressMoved;
            PressEnded += OnPressEnded;

            // With these defaults, a stroke starts or ends within 30 units of the guide points,
            // and cross points count within 60. The distance function may report up to 60 before
            // the stroke is reset.
            IsDrawable = true;
            BrushRadius = 15;
            BrushColor = Colors.Black;

            StartAndEndTolerance = 30;
            DistanceTolerance = 60;
        }

        public Color BrushColor { get; set; }
        public bool IsDrawable { get; set; }
        public int BrushRadius { get; set; }

        public int DrawingTextureHeight
        {
            get { return _rectangleDrawingController.Height; }
        }

        public int DrawingTextureWidth
        {
            get { return _rectangleDrawingController.Width; }
        }

        public bool GuidedDrawing { get; set; }
        public bool PointsConnected { get; private set; }

        public Func<Point, float> DistanceFunction { get; set; }
        public int StartAndEndTolerance { get; set; }
        public int DistanceTolerance { get; set; }

        /// <summary>
        /// With the default StartAndEndTolerance of 30, a cross point is flagged once the stroke
        /// passes within 60.
        /// </summary>
        private int CrossPointTolerance
        {
            get { return StartAndEndTolerance*2; }
        }

        public void ForceDrawingBetweenLocalPoints(Point start,
                                                   Point end,
                                                   bool allowContinuousDrawing,
                                                   params Point[] additionalCrossPoints)
        {
            GuidedDrawing = true;
            // The checkpoint is taken before any guided stroke, so RestartDrawing undoes only what
            // was painted after this call.
            _rectangleDrawingController.SaveCheckpoint();

            _allowContinuousDrawing = allowContinuousDrawing;
            _forceStartPoint = start;
            _forceStopPoint = end;
            // The list is rebuilt, so cross points from an earlier guide are discarded.
            _additionalCrossPoints.Clear();
            foreach (var point in additionalCrossPoints)
            {
                _additionalCrossPoints.Add(new CrossPoint(point));
            }
        }

        /// <summary>
        /// Abandons the current guided stroke: painting stops until the next press near the start,
        /// and the texture returns to the last checkpoint. DrawingError is raised only when current
        /// lies more than StartAndEndTolerance from the start. A stroke that fails close to the
        /// start is reverted without an error.
        /// </summary>
        private void RestartDrawing(Point current)
        {
            _drawingAllowed = false;
            _rectangleDrawingController.RevertToCheckPoint();

            if (current.DistanceFrom(_forceStartPoint) > StartAndEndTolerance)
            {
                DrawingError.RaiseEvent(this, new EventArgs());
            }
        }

        public void SaveCheckpoint()
        {
            _rectangleDrawingController.SaveCheckpoint();
        }

        class CrossPoint
        {
            public bool HasBeenCrossed { get; set; }
            public Point Point { get; private set; }

            public CrossPoint(Point point)
            {
                Point = point;
                HasBeenCrossed = false;
            }
        }

        #region mouse events

        private void OnPressBegan(object sender,
                                  PressEventArgs e)
        {
            if (GuidedDrawing)
            {
                // Each guided press is a fresh attempt, so flags set by an earlier stroke must not
                // count.
                ResetCrossPoints();
            }

            // The press position is converted, relative to the sprite's screen position, into the
            // image coordinates that the guide points and controller use.
            _previousPointCrossed =
                _firstPointClicked =
                Translator.GlobalPointToImagePoint(e.Point, new Point(ScreenX, ScreenY));

            double radius = _previousPointCrossed.DistanceFrom(_forceStartPoint);

            Logger.DebugFormat(@"Start Point: {0} -- Activate Point: {1} -- Distance from start point: {2} and Tolerance: {3}",
                           _forceStartPoint,
                           _firstPointClicked,
                           radius,
                           StartAndEndTolerance);

            // For example, with tolerance 30, a press 25 units from the start enables drawing. A
            // press 42 units away leaves the guided stroke disabled for this whole press.
            if (_previousPointCrossed.DistanceFrom(_forceStartPoint) <= StartAndEndTolerance)
            {
                // we crossed the line, allow drawing
                _drawingAllowed = true;
            }

            // this is used to restart counting when start line is crossed
            // such that we don't start counting time before we're on the start face
            // and can start the component there if we need to
            if (!GuidedDrawing || _drawingAllowed)
            {
                // Raised for every unguided press, but for a guided press only when it lands near
                // the start point.
                DrawingStarted.RaiseEvent(this, new PressEventArgs
                    {
                        Point = _firstPointClicked
                    });
            }
        }

        private void OnPressMoved(object sender,
                                  PressEventArgs e)
        {
            // Each move paints at most one segment, from the previous point to this one. CanDraw
            // may instead paint the final segment itself or revert the stroke.
            Point imagePoint = Translator.GlobalPointToImagePoint(e.Point, new Point(ScreenX, ScreenY));

            if (CanDraw(imagePoint, e.Point))
            {
                Draw(_previousPointCrossed, imagePoint);
            }

            // Updated even when painting was refused, so once drawing resumes the next segment
            // starts from the latest position.
            _previousPointCrossed = imagePoint;
        }

        private void OnPressEnded(object sender,
                                  PressEventArgs e)
        {
            var lastPoint = Translator.GlobalPointToImagePoint(e.Point, new Point(ScreenX, ScreenY));

            if (GuidedDrawing)
            {
                // this is used in case user only draws 1 point, from a press begun on the start point
                if (_drawingAllowed && _forceStartPoint == _forceStopPoint
                 && _firstPointClicked.DistanceFrom(lastPoint) < StartAndEndTolerance)
                {
                    // This is a guide whose start equals its stop, released within
                    // StartAndEndTolerance of the first press. The stroke counts as connected, and
                    // a one-unit segment marks the spot so something is painted.
                    PointsConnected = true;
                    Draw(lastPoint, lastPoint + new Point(1, 0));
                }
                else if (_drawingAllowed && !PointsConnected)
                {
                    // A stroke that was allowed but never connected is reverted to the checkpoint.
                    // DrawingError follows only if the release point is far from the start.
                    RestartDrawing(lastPoint);
                }

                // Every release ends the guided stroke, so the next one must again begin near the
                // start point.
                _drawingAllowed = false;
            }
        }

        /// <summary>
        /// Decides whether the segment ending at point may be painted. In guided mode it flags
        /// cross points that were passed and checks whether the stroke has arrived at the stop
        /// point. It also applies DistanceFunction to the unconverted global press point, reverting
        /// the stroke when the result exceeds DistanceTolerance. In unguided mode it always allows
        /// painting.
        /// </summary>
        private bool CanDraw(Point point, Point worldClickPoint)
        {

            if (GuidedDrawing && _drawingAllowed)
            {
                // check what we crossed
                foreach (var crossPoint in _additionalCrossPoints.Where(x => !x.HasBeenCrossed))
                {
                    // With StartAndEndTolerance 30, a move 50 units from an uncrossed point marks
                    // it crossed. The flag stays set until the next guided press.
                    if (point.DistanceFrom(crossPoint.Point) <= CrossPointTolerance)
                    {
                        crossPoint.HasBeenCrossed = true;
                    }
                }

                // hit the stop point
                if (point.DistanceFrom(_forceStopPoint) <= StartAndEndTolerance)
                {
                    // TrueForAll is true for an empty list, so with no extra cross points,
                    // reaching the stop point alone connects. If any remain uncrossed, the stroke
                    // falls through to the distance check.
                    if (_additionalCrossPoints.TrueForAll(x => x.HasBeenCrossed))
                    {
                        Logger.Debug("points are connected");
                        PointsConnected = true;

                        // if they are not allowed to continue drawing then we stop their drawing
                        if (!_allowContinuousDrawing)
                        {
                            // Clamps the stroke by painting the last segment to the exact stop
                            // point. Drawing is then disabled, so the caller does not paint the
                            // segment to the current point.
                            Draw(_previousPointCrossed, _forceStopPoint);
                            _drawingAllowed = false;
                        }

                        // Returns false after clamping, or true when continuous drawing lets the
                        // stroke carry on. The distance check is skipped either way.
                        return _drawingAllowed;
                    }
                }

                if (DistanceFunction != null)
                {
                    float distance = DistanceFunction(worldClickPoint);
                    if (distance > DistanceTolerance)
                    {
                        // Reverting disables drawing, so this call returns false and the segment
                        // is not painted.
                        RestartDrawing(point);
                    }
                }
            }

            if (!GuidedDrawing)
            {
                _drawingAllowed = true;
            }

            return _drawingAllowed;
        }

        #endregion mouse events

        private void Draw(Point begin, Point end)
        {
            // With IsDrawable false nothing is painted, but the guided checks and PointsConnected
            // still update.
            if (IsDrawable)
            {
                _rectangleDrawingController.Draw(begin, end, BrushColor, BrushRadius);
            }
        }

        public void PrepareForDrawing(int width, int height)
        {
            // The sprite size is set first, then the controller prepares its drawing surface at
            // the same size.
            Width = width;
            Height = height;

            _rectangleDrawingController.PrepareForDrawing(width, height);
        }

        #region delegate members

        public void Erase()
        {
            _rectangleDrawingController.ResetToOriginal();
        }

        public override void Resize(double newWidth, double newHeight)
        {
            base.Resize(newWidth, newHeight);

            // The controller takes whole numbers, so fractional sizes are truncated; for example,
            // 120.9 becomes 120.
            _rectangleDrawingController.Resize((int)newWidth, (int)newHeight);
        }

        #endregion

        private void ResetCrossPoints()
        {
            if (!GuidedDrawing || _additionalCrossPoints.Count <= 0) return;

            foreach (var crossPoint in _additionalCrossPoints)
            {
                crossPoint.HasBeenCrossed = false;
            }
        }

        public DrawingWaitEvent WaitForCorrectDrawing()
        {
            // Cleared first so that only a stroke finished after this call counts. Then a new
            // DrawingWaitEvent is built around this rectangle.
            PointsConnected = false;
            return new DrawingWaitEvent(this);
        }
    }
}
