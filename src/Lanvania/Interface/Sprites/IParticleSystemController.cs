/*
 * A sprite controller that plays and stops, and reports its actual size and whether it is playing.
 */
namespace Lanvania.Interface.Sprites
{
    public interface IParticleSystemController : ISpriteController
    {
        double ActualWidth { get; }
        double ActualHeight { get; }
        bool IsPlaying { get; }
        void Play();
        void Stop();
    }
}
