/*
 * A pausable graphic that plays the paths given to SetPathSequence one at a time, with an optional
 * fading trail. Every play method returns a wait event.
 */
using Lanvania.Activities.Primitives;
using Lanvania.Common;
using Lanvania.Interface.Event;
using Lanvania.Interface.Framework;

namespace Lanvania.Interface.Sprites
{
    public interface IPointer : IGraphic, IPausable
    {
        bool AllSequencesPlayed { get; }
        int CurrentIndex { get; }
        bool IsNextPathConnected { get; }
        PathInfo[] LastPathRan { get; }
        /// <summary>
        /// resetAfterEachPath defaults to true.
        /// </summary>
        void InitializeTrail(Color color, int startWidth, int endWidth, float secondsBeforeTrailFadesOut, bool resetAfterEachPath = true);
        void SetPathSequence(params PathInfo[] pathsInfo);
        void Stop();
        void ResetToFirstSequence();
        /// <summary>
        /// Returns a float distance from the given position to the closest point.
        /// </summary>
        float GetDistanceToClosestPoint(Point currentPosition);
        PointerWaitEvent PlayFirstSequence();
        PointerWaitEvent PlayNextSequence();
        PointerWaitEvent ReplayLastSequence();
        PointerWaitEvent PlaySequenceAtIndex(int index);
    }
}
