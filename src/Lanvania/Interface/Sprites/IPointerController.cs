using Lanvania.Activities.Primitives;
using Lanvania.Common;

namespace Lanvania.Interface.Sprites
{
    /// <summary>
    /// Moves a pointer image along a sequence of path segments, optionally leaving a trail.
    /// </summary>
    public interface IPointerController : IImageController
    {
        bool IsPlaying { get; }
        void InitializeTrail(Color color, int startWidth, int endWidth, float secondsBeforeTrailFadesOut, bool resetAfterEachPath);
        void InitializePathSequence(PathInfo[] path);
        float GetDistanceToClosestPoint(Point point);
        void Start();
        void Stop();
        void Pause();
        void Resume();
    }
}
