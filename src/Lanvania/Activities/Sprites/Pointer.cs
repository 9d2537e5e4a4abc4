using Lanvania.Activities.Media;
using Lanvania.Activities.Primitives;
using Lanvania.Common;
using Lanvania.Interface.Event;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;
using Lanvania.Interface.Sprites;
using System.Collections.Generic;
using System.Linq;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites {
	/// <summary>
	/// Graphic that animates along sequences of path segments, tracking which sequence ran last and
	/// which one should run next.
	/// </summary>
	public class Pointer : Graphic, IPointer {
		private readonly IPointerController _pointerController;

		// List of list of points containing the sequences which the pointer can move through
		protected readonly List<PathInfo[]> _pathSequence;

		/// <summary>
		/// Index of the sequence PlayNextSequence will run; it equals the sequence count once every
		/// sequence has played.
		/// </summary>
		private int _nextIndexToPlay;

		public Pointer(IMediaSet mediaSet, string mediaName, IPointerController pointerController, ISprite parentSprite, ILayoutManager layoutManager, BlinkManager blinkManager, FlashManager flashManager, MediaElementLoaderFactory mediaElementLoaderFactory, TweenFactory tweenFactory, StateManager stateManager)
			: base(mediaSet, mediaName, pointerController, false, parentSprite, layoutManager, blinkManager, flashManager, mediaElementLoaderFactory, tweenFactory, stateManager) {
			_pointerController = pointerController;
			_pathSequence = new List<PathInfo[]>();
		}

		public bool AllSequencesPlayed {
			get { return _nextIndexToPlay == _pathSequence.Count; }
		}

		public int CurrentIndex {
			get;
			private set;
		}

		/// <summary>
		/// True when the next sequence begins exactly where the last played one ended, so they can
		/// be chained without a jump; false once there is no next sequence.
		/// </summary>
		public bool IsNextPathConnected {
			get {
				if (_nextIndexToPlay >= _pathSequence.Count) {
					return false;
				}
				return _pathSequence[CurrentIndex].Last().EndPoint == _pathSequence[_nextIndexToPlay].First().StartPoint;
			}
		}

		public PathInfo[] LastPathRan {
			get {
				return GetOriginalPath(CurrentIndex);
			}
		}

		/// <summary>
		/// Returns copies of the stored segments shifted back into parent-relative coordinates,
		/// undoing the offset added in SetPathSequence, so callers can change the result without
		/// touching the stored paths.
		/// </summary>
		private PathInfo[] GetOriginalPath(int index) {
			List<PathInfo> path = new List<PathInfo>();

			foreach (PathInfo pathInfo in _pathSequence[index]) {
				path.Add(pathInfo.Clone());
			}

			if (ParentSprite != null) {
				foreach (PathInfo pathInfo in path) {
					pathInfo.StartPoint -= ParentSprite.Location;
					pathInfo.EndPoint -= ParentSprite.Location;
					pathInfo.MidPoint1 -= ParentSprite.Location;
					pathInfo.MidPoint2 -= ParentSprite.Location;
				}
			}

			return path.ToArray();
		}

		#region IPointer Members

		public void InitializeTrail(Common.Color color, int startWidth, int endWidth, float secondsBeforeTrailFadesOut, bool resetAfterEachPath = true) {
			_pointerController.InitializeTrail(color, startWidth, endWidth, secondsBeforeTrailFadesOut, resetAfterEachPath);
		}

		/// <summary>
		/// Appends to the existing sequences and never clears them. Segments are stored in absolute
		/// coordinates using the parent location at the time of this call; later parent moves do
		/// not update them.
		/// </summary>
		public void SetPathSequence(params PathInfo[] pathsInfo) {
			// Keep track of the current sequence of points
			// Sequences are a list of the points which should connect to eachother
			// Because multiple sequences can exist, break the points up into separate groups
			List<PathInfo> pointList = new List<PathInfo>();
			foreach (PathInfo pathInfo in pathsInfo) {

				var currentPathInfo = pathInfo.Clone();

				if (ParentSprite != null) {
					currentPathInfo.StartPoint += ParentSprite.Location;
					currentPathInfo.EndPoint += ParentSprite.Location;
					currentPathInfo.MidPoint1 += ParentSprite.Location;
					currentPathInfo.MidPoint2 += ParentSprite.Location;
				}


				// If this point is the first point of a new sequence...
				if (currentPathInfo.Group == -1) {
					// Add the the list of the points of the current connected sequence
					if (pointList.Count > 0) {
						_pathSequence.Add(pointList.ToArray());
						pointList.Clear();
					}
					// Add this new point so when add to the connected sequence list  - it already contains the first point for the
					// new sequence. This makes it easier when grouping, so groups know which point in the sequence list they are connected to.
					_pathSequence.Add(new PathInfo[] { currentPathInfo });
				} else {
					// Consecutive segments with the same Group form one sequence; a different
					// Group from the first collected segment closes it and starts another.
					if (pointList.Count > 0 && pointList[0].Group != currentPathInfo.Group) { // New Sequence needs to start since this path segment is connected to a different path
						_pathSequence.Add(pointList.ToArray());
						pointList.Clear();

						// Add the point which was supposed to be the first point of this sequence
						pointList.Add(currentPathInfo);
					} else {
						// Adding points in between the two end points
						pointList.Add(currentPathInfo);
					}
				}
			}
			// Add back remaining points to _pathSequence (the last sequence)
			if (pointList.Count > 0) {
				_pathSequence.Add(pointList.ToArray());
			}
		}

		public void Stop() {
			_pointerController.Stop();
		}

		public void ResetToFirstSequence() {
			_nextIndexToPlay = CurrentIndex = 0;
		}

		public float GetDistanceToClosestPoint(Point currentPosition) {
			return _pointerController.GetDistanceToClosestPoint(currentPosition);
		}

		public PointerWaitEvent PlayFirstSequence() {
			return PlaySequenceAtIndex(0);
		}

		public PointerWaitEvent PlayNextSequence() {
			return PlaySequenceAtIndex(_nextIndexToPlay);
		}

		public PointerWaitEvent ReplayLastSequence() {
			return PlaySequenceAtIndex(CurrentIndex);
		}

		/// <summary>
		/// An index at or past the count plays nothing and leaves CurrentIndex and the next index
		/// unchanged, but a wait event is still returned. Negative indices are not checked.
		/// </summary>
		public PointerWaitEvent PlaySequenceAtIndex(int index) {
			// Reset flag
			HasStartBeenCalled = false;

			var waitEvent = new PointerWaitEvent(this);
			if (index < _pathSequence.Count) {
				// Stopped before loading the new path so the previous animation does not carry on.
				_pointerController.Stop();

				Logger.Debug("Playing pointer: '" + MediaName + "' sequence: '" + index + "'");
				_pointerController.InitializePathSequence(_pathSequence[index]);
				this._internal_Start();
				// Updated only after starting, so replay and next refer to the sequence just
				// started.
				CurrentIndex = index;
				_nextIndexToPlay = index + 1;
			}
			return waitEvent;
		}

		#endregion

		#region IPausable Members

		public bool HasStartBeenCalled {
			get;
			set;
		}

		public bool HasOnStartedBeenCalled {
			get;
			set;
		}

		public int PauseCount {
			get;
			set;
		}

		public bool IsPaused {
			get {
				return PauseCount > 0;
			}
		}

		/// <summary>
		/// Needs all three: start called, not paused, and the controller actually playing.
		/// </summary>
		public bool IsPlaying {
			get { return HasStartBeenCalled && !IsPaused && _pointerController.IsPlaying; }
		}

		public void OnStart() {
			_pointerController.Start();
		}


		public void OnStop() {
			_pointerController.Stop();
		}

		public void OnPause() {
			_pointerController.Pause();
		}

		public void OnResume() {
			_pointerController.Resume();
		}

		#endregion
	}
}
