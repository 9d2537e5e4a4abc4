using System.Collections.Generic;
using System.Linq;
using Lanvania.Activities.Primitives;
using Lanvania.Common;
using Lanvania.Interface.Sprites;
using UnityEngine;
using Color = Lanvania.Common.Color;

namespace Uniject.Impl
{
    /// <summary>
    /// Moves the pointer image along its path at an even speed, one segment after another, keeping the trail of the
    /// points it passed.
    /// </summary>
    public class UnityPointerController : UnityImageController, IPointerController
    {
        /// <summary>Speed along a segment, in activity units a second.</summary>
        public const float Speed = 300f;
        private PathInfo[] _path = new PathInfo[0];
        private int _segment;
        private double _t;
        private bool _paused;
        private bool _resetTrailEachPath = true;
        public readonly List<Point> Trail = new List<Point>();

        public bool IsPlaying { get; private set; }
        public bool HasTrail { get; private set; }
        public Point Position { get; private set; }

        public void InitializeTrail(Color color, int startWidth, int endWidth, float secondsBeforeTrailFadesOut, bool resetAfterEachPath)
        {
            HasTrail = true;
            _resetTrailEachPath = resetAfterEachPath;
        }

        public void InitializePathSequence(PathInfo[] path)
        {
            _path = path;
            _segment = 0;
            _t = 0;
            if (_resetTrailEachPath) Trail.Clear();
        }

        /// <summary>The distance from the point to the nearest point of the path (sampled along each segment).</summary>
        public float GetDistanceToClosestPoint(Point point)
        {
            if (_path.Length == 0) return float.MaxValue;
            return (float)_path.SelectMany(p => Enumerable.Range(0, 51).Select(i => p.PointAt(i / 50.0)))
                .Min(p => p.DistanceFrom(point));
        }

        /// <summary>Explicit, so that the engine's Start message does not set the pointer off.</summary>
        void IPointerController.Start()
        {
            _segment = 0;
            _t = 0;
            _paused = false;
            IsPlaying = _path.Length > 0;
            if (IsPlaying) MoveTo(_path[0].StartPoint);
        }

        public void Stop()
        {
            IsPlaying = false;
        }

        public void Pause()
        {
            _paused = true;
        }

        public void Resume()
        {
            _paused = false;
        }

        public void Update()
        {
            if (!IsPlaying || _paused) return;
            var segment = _path[_segment];
            var length = segment.StartPoint.DistanceFrom(segment.EndPoint);
            _t += length <= 0 ? 1 : Speed * Time.deltaTime / length;
            MoveTo(segment.PointAt(System.Math.Min(1, _t)));
            if (_t < 1) return;
            _t = 0;
            if (++_segment >= _path.Length) IsPlaying = false;
        }

        private void MoveTo(Point point)
        {
            Position = point;
            transform.position = new Vector3((float)point.X, (float)point.Y, transform.position.z);
            if (HasTrail) Trail.Add(point);
        }
    }
}
